/// <summary>
/// The channel to the server that runs the five-win server battle (the azit requests of
/// Server5WinBattleInfoWindow/Server5WinBattleMapWindow); it works as the home channel
/// PHPServerLayer does, with its own request in flight.
/// </summary>
public class PHPServer5WinBattle : PHPServerLayer
{
}
