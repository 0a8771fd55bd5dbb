/*
 * Declares shield movement sides, shield modes and shield visual types, numbered from 0.
 */
using UnityEngine;

public enum ShieldMoveType
{
	Left=0,
	Right,
};
public enum ShiledMode
{
	BubbleShield,
	PlayerShield,
	None,
	Stay,
	Last
};
public enum ShieldType
{
	BubbleRotation,
	BubbleAni,
	BubbleRA,
	Wave
};
