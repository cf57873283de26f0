/// <summary>
/// Buff table rows whose stored amount is shown halved on the hero card (after the BuffArrayType rows).
/// </summary>
public enum BUFF_IDX
{
	BUFF_PURE_MP_UP = 23,
	BUFF_PURE_YELLOW_UP = 24,
	BUFF_PURE_GREEN_UP = 25,
	BUFF_PURE_BLUE_UP = 26
}
