/// <summary>
/// Wait comes first: a run state by default would run the player before the round starts. Run is Play.
/// </summary>
public enum PlayerState
{
	Wait,
	Play,
	Run = Play,
	Pause,
	Die,
	Dash,
	StartDash,
	LastDash,
	EnterFury,
	Fury,
	ExitFury,
	Last,
};
