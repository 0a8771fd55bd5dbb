/// <summary>
/// Indexes the pet's exSpriteAnimation.animations; Idle and Last play nothing.
/// </summary>
public enum PetAnimState
{
	Idle,
	Jump,
	Last,
};
