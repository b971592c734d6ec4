using UnityEngine;

namespace AnimationOrTween
{
	/// <summary>
	/// Where would the tween start playing?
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
	/// Which way to play the animation?
	/// </summary>

	public enum Direction
	{
		/// <summary>
		/// The sign gives the play direction. Toggle, 0, means flip the current one.
		/// </summary>
		Reverse = -1,
		Toggle = 0,
		Forward = 1,
	}

	/// <summary>
	/// Condition for enabling tweening.
	/// </summary>

	public enum EnableCondition
	{
		/// <summary>
		/// Do nothing.
		/// </summary>

		DoNothing,

		/// <summary>
		/// Enable the tweened object and activate its children before tweening.
		/// </summary>

		EnableThenPlay,
	}

	/// <summary>
	/// Condition for disabling tweening.
	/// </summary>

	public enum DisableCondition
	{
		/// <summary>
		/// Do not disable the tweened object.
		/// </summary>

		DoNotDisable = 0,

		/// <summary>
		/// Disable the tweened object after the forward tween finishes.
		/// </summary>

		DisableAfterForward = 1,

		/// <summary>
		/// Disable the tweened object after the reverse tween finishes.
		/// </summary>

		DisableAfterReverse = -1,
	}
}
