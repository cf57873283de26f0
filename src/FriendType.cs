/// <summary>
/// Which users an other-user info request asks for.
/// </summary>
public enum FriendType
{
	ClanMember,
	ClanWantJoinUser
}
