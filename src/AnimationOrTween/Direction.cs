namespace AnimationOrTween
{
	/// <summary>
	/// Animate the same tween in either direction (forward or reverse).
	/// </summary>

	public enum Direction
	{
		/// <summary>
		/// Reverse and Forward are opposite signs, so negating one gives the other; Toggle is the
		/// zero default.
		/// </summary>
		Reverse = -1,
		Toggle = 0,
		Forward = 1,
	}

	/// <summary>
	/// Types of conditions that will automatically disable the widget.
	/// </summary>

	public enum DisableCondition
	{
		DisableAfterReverse = -1,
		DoNotDisable = 0,
		DisableAfterForward = 1,
	}

	/// <summary>
	/// Types of conditions that will force the object to remain active.
	/// </summary>

	public enum EnableCondition
	{
		DoNothing = 0,
		EnableThenPlay = 1,
		IgnoreDisabledState = 2,
	}
}
