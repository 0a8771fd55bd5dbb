/// <summary>
/// Lists animation kinds in order from 0; Last, value 9, ends them.
/// </summary>
public enum XAnimationType
{
	Run,
	Jump1,
	Jump2,
	Attack1,
	Fury,
	Death,
	Glide,
	BeHit,
	Skill,
	Last
};
