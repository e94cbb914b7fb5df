// Stand-in for NGUI's UIButtonColor (NGUI cannot be had here): a button that tints its tween target (its own
// object unless set). The colour it starts with is its default; hover and press bring that colour back (the
// highlight colours are not kept, as nothing is drawn).
using UnityEngine;

/// <summary>Tints the tween target's widget as the button is used.</summary>
public class UIButtonColor : MonoBehaviour
{
	/// <summary>The object whose widget is tinted.</summary>
	public GameObject tweenTarget;

	/// <summary>Whether Init has run.</summary>
	protected bool mStarted;

	Color mColor = Color.white;

	/// <summary>The target's colour when Init ran.</summary>
	public Color defaultColor
	{
		get { return mColor; }
	}

	void Awake()
	{
		if (tweenTarget == null) tweenTarget = gameObject;
	}

	void Start()
	{
		if (!mStarted)
		{
			mStarted = true;
			Init();
		}
	}

	/// <summary>Takes the target's widget colour as the default.</summary>
	protected void Init()
	{
		if (tweenTarget == null) tweenTarget = gameObject;
		UIWidget widget = Engine.GetExisting<UIWidget>(tweenTarget);
		if (widget != null) mColor = widget.color;
	}

	/// <summary>Back to the default colour when enabled again.</summary>
	protected virtual void OnEnable()
	{
		if (mStarted) Tint();
	}

	/// <summary>The pointer came over the button or left it.</summary>
	public virtual void OnHover(bool isOver)
	{
		Tint();
	}

	/// <summary>The button was pressed or released.</summary>
	public virtual void OnPress(bool isPressed)
	{
		Tint();
	}

	void Tint()
	{
		if (!mStarted)
		{
			mStarted = true;
			Init();
		}
		TweenColor.Begin(tweenTarget, 0.15f, defaultColor);
	}
}
