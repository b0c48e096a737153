namespace AnimationOrTween
{
	/// <summary>
	/// What to do when the tween finishes.
	/// </summary>

	public enum DisableCondition
	{
		/// <summary>
		/// Tween will never be disabled.
		/// </summary>

		DoNotDisable = 0,

		/// <summary>
		/// Disable the tween if it's currently playing in the forward direction.
		/// </summary>

		DisableAfterForward = 1,

		/// <summary>
		/// Disable the tween if it's currently playing in reverse.
		/// </summary>

		DisableAfterReverse = -1,
	}
}
