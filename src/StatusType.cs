/// <summary>
/// Lists four status kinds from 0; Last, value 4, follows them.
/// </summary>
public enum StatusType
{
	Speed,
	Range,
	Fury,
	ProjectileRange,
	Last
};
