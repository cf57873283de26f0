/// <summary>
/// Holder for a hero's states other than its stats; Heron keeps one reference to it.
/// </summary>
public class OtherStateManager
{
}
