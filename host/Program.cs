// The start (the Unity player's part): `dotnet run --project host`, then typed commands, one a line:
// click N, press <where> Method [argument], type N text, key escape, tap, wait N, quit.
using System;

public static class Program
{
	public static int Main()
	{
		using (GameHost host = new GameHost(Console.WriteLine))
		{
			host.Start();
			string line;
			while ((line = Console.ReadLine()) != null)
			{
				if (!host.Command(line))
					break;
			}
		}
		return 0;
	}
}
