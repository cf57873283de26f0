/// <summary>
/// NGUI widget ids of the rune making window.
/// </summary>
public enum NGUI_UIIDType
{
	/// <summary>
	/// The values run 15500-15516 with no gaps, and casting a member to int gives its widget id.
	/// </summary>
	RuneMakeWindowPanelManager = 15500,
	RuneMakeCloseButton = 15501,
	RuneMakeScrollBox = 15502,
	RuneMakeSlotGrid = 15503,
	RuneMakeSlotPrefab = 15504,
	RuneMakeHighLevelButton = 15505,
	RuneMakeLowLevelButton = 15506,
	RuneMakeMaterialIconSlot = 15507,
	RuneMakePriceLabel = 15508,
	RuneMakeButton = 15509,
	RuneMakeExtractSlot = 15510,
	RuneMakeExtractEffect = 15511,
	RuneMakePremiumButton = 15512,
	RuneMakeMakeCntLabel = 15513,
	RuneMakeMakeCntSlider = 15514,
	RuneMakeMaterial = 15515,
	RuneMakeSelectLabel = 15516
}
