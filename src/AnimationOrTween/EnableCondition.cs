namespace AnimationOrTween
{
	/// <summary>
	/// What to do if the tween is set to "!enabled".
	/// </summary>

	public enum EnableCondition
	{
		/// <summary>
		/// Values are fixed explicitly, so renaming members leaves stored numbers unchanged.
		/// </summary>
		DoNothing = 0,
		EnableThenPlay = 1,
		IgnoreDisabledState = 2,
	}
}
