/// <summary>
/// Shared handles reached as Vars.ins: AdBunch is the analytics tracker Main holds.
/// </summary>
public class Vars
{
	public static Vars ins = new Vars();

	public GoogleAnalyticsV3 AdBunch { get { return Main.st_googleAnalytics; } }
}
