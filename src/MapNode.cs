/// <summary>
/// A node of a map graph that a scene object points at through MapNodeWrapper.
/// </summary>
public class MapNode
{
}
