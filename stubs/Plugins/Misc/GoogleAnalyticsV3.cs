// Stand-in for Google Analytics for Unity (GoogleAnalyticsV3), with the game's currency counters added to it
// (AddGold, AddRuby, ...: ValueController logs currency gains through this object). Nothing is recorded or sent.
using UnityEngine;

public class GoogleAnalyticsV3 : MonoBehaviour
{
	public void StartSession() { }

	public void StopSession() { }

	public void DispatchHits() { }

	public void LogScreen(string title) { }

	public void LogEvent(string eventCategory, string eventAction, string eventLabel) { }

	public void LogEvent(string eventCategory, string eventAction, string eventLabel, long value) { }

	public void AddGold(int amount) { }

	public void AddRuby(int amount) { }

	public void AddTicket(int amount) { }

	public void AddPWChest(int amount) { }

	public void AddEnchantStoneChest(int amount) { }
}
