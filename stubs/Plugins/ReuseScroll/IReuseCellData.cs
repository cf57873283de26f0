// Stand-in for the NGUI reuse-scroll add-on: the data one row of a UIReuseGrid shows.
public interface IReuseCellData
{
}
