/// <summary>
/// UserCheck.Status values.
/// </summary>
public enum UserStatus
{
	BlockUser		= 1,
	WithdrawalUser	= 2
};
