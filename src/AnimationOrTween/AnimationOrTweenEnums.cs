namespace AnimationOrTween
{
	/// <summary>
	/// Type of event to react to.
	/// </summary>
	public enum Trigger
	{
		OnClick,
		OnHover,
		OnPress,
		OnHoverTrue,
		OnHoverFalse,
		OnPressTrue,
		OnPressFalse,
		OnActivate,
		OnActivateTrue,
		OnActivateFalse,
		OnDoubleClick,
		OnSelect,
		OnSelectTrue,
		OnSelectFalse,
	}

	/// <summary>
	/// What to do with the animation once it finishes.
	/// </summary>
	public enum Direction
	{
		/// <summary>
		/// Reverse and Forward are -1 and 1, so they can scale a play direction; Toggle is 0.
		/// </summary>
		Reverse = -1,
		Toggle = 0,
		Forward = 1,
	}

	/// <summary>
	/// How to handle the enabled state of the target object.
	/// </summary>
	public enum EnableCondition
	{
		DoNothing,
		EnableThenPlay,
	}

	/// <summary>
	/// How to handle the enabled state of the target object.
	/// </summary>
	public enum DisableCondition
	{
		/// <summary>
		/// Values share Direction's signs: -1 pairs with Reverse, 1 with Forward.
		/// </summary>
		DisableAfterReverse = -1,
		DoNotDisable = 0,
		DisableAfterForward = 1,
	}
}
