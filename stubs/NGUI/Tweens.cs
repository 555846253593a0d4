// Stand-in for NGUI: the tweens (UITweener, TweenColor, TweenPosition, SpringPanel), which move their value to the target over frames
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	private float duration;
	private float mFactor;

	protected void Restart(float seconds)
	{
		this.duration = seconds;
		this.mFactor = 0f;
		base.enabled = true;
	}

	protected void Update()
	{
		// This tween is linear on scaled time, while NGUI's UITweener ignores the time scale by
		// default and can ease, loop and notify when done.
		this.mFactor = (this.duration > 0f) ? Mathf.Clamp01(this.mFactor + Time.deltaTime / this.duration) : 1f;
		this.OnUpdate(this.mFactor);
		if (this.mFactor >= 1f)
		{
			base.enabled = false;
		}
	}

	protected abstract void OnUpdate(float factor);

	protected static T Get<T>(GameObject go) where T : UITweener
	{
		T tween = go.GetComponent<T>();
		if (tween == null)
		{
			tween = go.AddComponent<T>();
		}
		return tween;
	}
}

public class TweenColor : UITweener
{
	private Color from;
	private Color to;
	private Color mColor = Color.white;

	public Color color
	{
		get
		{
			// Only a UIWidget is tinted here, while NGUI also drives a Light or a material.
			UIWidget widget = base.GetComponent<UIWidget>();
			return (widget != null) ? widget.color : this.mColor;
		}
		set
		{
			this.mColor = value;
			UIWidget widget = base.GetComponent<UIWidget>();
			if (widget != null)
			{
				widget.color = value;
			}
		}
	}

	protected override void OnUpdate(float factor)
	{
		this.color = Color.Lerp(this.from, this.to, factor);
	}

	public static TweenColor Begin(GameObject go, float duration, Color color)
	{
		TweenColor tween = UITweener.Get<TweenColor>(go);
		tween.from = tween.color;
		tween.to = color;
		tween.Restart(duration);
		return tween;
	}
}

public class TweenPosition : UITweener
{
	private Vector3 from;
	private Vector3 to;

	protected override void OnUpdate(float factor)
	{
		base.transform.localPosition = Vector3.Lerp(this.from, this.to, factor);
	}

	public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
	{
		TweenPosition tween = UITweener.Get<TweenPosition>(go);
		tween.from = go.transform.localPosition;
		tween.to = pos;
		tween.Restart(duration);
		return tween;
	}
}

public class SpringPanel : MonoBehaviour
{
	private Vector3 target;
	private float strength;

	private void Update()
	{
		Vector3 before = base.transform.localPosition;
		// This uses a plain Lerp on scaled time, while NGUI's SpringPanel springs on real time.
		Vector3 after = Vector3.Lerp(before, this.target, Mathf.Clamp01(this.strength * Time.deltaTime));
		if ((after - this.target).sqrMagnitude < 0.0001f)
		{
			after = this.target;
			base.enabled = false;
		}
		base.transform.localPosition = after;
		// The panel's clip range moves the other way, so the visible area stays where it is.
		UIPanel panel = base.GetComponent<UIPanel>();
		if (panel != null)
		{
			Vector4 clipRange = panel.clipRange;
			clipRange.x -= after.x - before.x;
			clipRange.y -= after.y - before.y;
			panel.clipRange = clipRange;
		}
	}

	public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPanel spring = go.GetComponent<SpringPanel>();
		if (spring == null)
		{
			spring = go.AddComponent<SpringPanel>();
		}
		spring.target = pos;
		spring.strength = strength;
		spring.enabled = true;
		return spring;
	}
}
