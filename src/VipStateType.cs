/// <summary>
/// Character table VIP column: 0 listed in the collection, 1 VIP only.
/// </summary>
public enum VipStateType
{
	VIP_ALL = 0,
	VIP_ONLY = 1
}
