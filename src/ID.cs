/// <summary>
/// NGUI widget ids of the message box, the password chest window and the pet window (passed straight to
/// NGUI_IDManager as ints). PetWindow_PetAbilityText_LabAlpha is followed by two more labels (+1, +2).
/// </summary>
public static class ID
{
	/// <summary>
	/// The message box ids run 15000-15004 under one panel id, with a separate OK button listed
	/// beside the yes and no buttons.
	/// </summary>
	public const int RTPANEL_YES_NO = 15000;
	public const int LABEL_YES_NO_MSG = 15001;
	public const int BTN_YES_NO_YES = 15002;
	public const int BTN_YES_NO_NO = 15003;
	public const int BTN_YES_ONLY_OK = 15004;
	/// <summary>
	/// The password chest ids run 15010-15019, and its five T_ buttons take the consecutive ids
	/// 15015-15019.
	/// </summary>
	public const int PasswordChest_Panel = 15010;
	public const int PasswordChest_CloseBtn = 15011;
	public const int PasswordChest_Start_Btn = 15012;
	public const int PasswordChest_Tuto_CostLabel = 15013;
	public const int PasswordChest_Input_Value_Label = 15014;
	public const int PasswordChest_T_3_Btn = 15015;
	public const int PasswordChest_T_4_Btn = 15016;
	public const int PasswordChest_T_5_Btn = 15017;
	public const int PasswordChest_T_6_Btn = 15018;
	public const int PasswordChest_T_7_Btn = 15019;
	/// <summary>
	/// The pet window ids start at 15030. RuneExplainSlot_Prefab sits inside this range at 15034,
	/// although it lacks the PetWindow_ prefix.
	/// </summary>
	public const int PetWindow_Panel = 15030;
	public const int PetWindow_Close_Btn = 15031;
	public const int PetWindow_ScrollView = 15032;
	public const int PetWindow_Grid = 15033;
	public const int RuneExplainSlot_Prefab = 15034;
	public const int PetWindow_Lv_HighBtn = 15035;
	public const int PetWindow_Lv_LowBtn = 15036;
	public const int PetWindow_LvText_LabBeta = 15037;
	public const int PetWindow_LvGauge_Slider = 15038;
	public const int PetWindow_ExpValue_Lab = 15039;
	public const int PetWindow_SecMp_LabBeta = 15040;
	public const int PetWindow_PrevPetBtn = 15041;
	public const int PetWindow_NextPetBtn = 15042;
	public const int PetWindow_CharSortingController = 15043;
	public const int PetWindow_NeedRubyLabel = 15044;
	public const int PetWindow_NeedLvLabel = 15045;
	public const int PetWindow_CurlvLabel = 15046;
	public const int PetWindow_BuyPetBtn = 15047;
	public const int PetWindow_EnchantBtn = 15048;
	public const int PetWindow_ReinforceNeedRubyLabel = 15049;
	public const int PetWindow_ReinforceLvLabel = 15050;
	/// <summary>
	/// Offsets from this id must stay within 0-2. 15054 is not named in this class, and 15055
	/// belongs to the success effect.
	/// </summary>
	public const int PetWindow_PetAbilityText_LabAlpha = 15051;	// 15051..15053
	public const int PetWindow_ReinforceSuccessEffect = 15055;
}
