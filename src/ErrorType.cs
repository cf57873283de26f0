/// <summary>
/// Message numbers (ErrorList) of the summon window's checks.
/// </summary>
public enum ErrorType
{
	The_scroll_is_not_enough = 122,	// no summon stones of the chosen kind
	The_number_of_acceptable_characters_exceeds_the_Max_value = 124	// hero roster full (as SpecialSummonWindow)
}
