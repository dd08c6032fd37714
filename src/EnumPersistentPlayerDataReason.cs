/// <summary>
/// Reason codes, with the four ACL_ values numbered 0 to 3.
/// </summary>
public enum EnumPersistentPlayerDataReason
{
	ACL_AcceptedInvite,
	ACL_DeclinedInvite,
	ACL_Invite,
	ACL_Removed,
	Login,
	New
}
