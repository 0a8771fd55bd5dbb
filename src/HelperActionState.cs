/// <summary>
/// Run, Jump and Attack index STR_ACTION in MoveHelper.
/// </summary>
public enum HelperActionState
{
	Run,
	Jump,
	Attack,
};
