/// <summary>
/// The channel to the server that runs the server battle (azit info, start, registration, end
/// and damage reports of ServerBattleInfoWindow/ServerBattleMapWindow and the server chat); it
/// works as the home channel PHPServerLayer does, with its own request in flight.
/// </summary>
public class PHPServerBattle : PHPServerLayer
{
}
