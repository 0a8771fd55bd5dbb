/// <summary>
/// None is 0: a fresh bullet waits for Ready.
/// </summary>
public enum PetBulletState
{
	None,
	Ready,
	Fire,
};
