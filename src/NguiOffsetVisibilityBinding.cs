/*
 * Shows and hides an object by sliding its local position between offset, hidden, and zero, shown,
 * over real time. ApplyNewValue only records the target state and starts a fade in or out; Update
 * advances _fade each frame and moves the transform. OnFadeFinish is raised once at Start with the
 * initial state, when a show begins, and when a hide ends.
 */
using System;
using EZData;
using UnityEngine;

[Serializable]
public class NguiOffsetVisibilityBinding : NguiBooleanBinding
{
	public delegate void FadeFinish(bool visible);
	public event FadeFinish OnFadeFinish;
	
	public Vector3			offset;
	public bool             dynamicContent;
    public float fadeInDuration = 0.3f;
    public float fadeOutDuration = 0.3f;
	
	private bool			_inited;
	
	private bool			_screenVisible;
	
	private Status			_status;
	private float			_fade;
	private float			_lastRealTime;
	private enum Status { None, FadeIn, FadeOut }

	void InvokeOnFadeFinish(bool visible)
	{
		var h = OnFadeFinish;
		if (h != null)
			h(visible);
	}

	public override void Awake()
	{
		base.Awake();
	}

	void SetAlpha(float a)
	{
		// a = 0 puts the object at offset and a = 1 at its resting origin; offset (0,-100,0) with
		// a = 0.25 gives (0,-75,0).
		transform.localPosition = Vector3.Lerp(offset, Vector3.zero, a);
	}

    protected override void ApplyNewValue(bool newValue)
    {
        // A false value before anything else was applied only records the hidden state, so the
        // object starts off-screen without sliding out.
        if (!_inited && !newValue)
        {
            _inited = true;
            _screenVisible = newValue;
            return;
        }

        _inited = true;

        if (!newValue && _screenVisible)
		{
			// A slide still running turns back from where it is.
			_fade = _status == Status.None ? 0 : 1 - _fade;
			_status = Status.FadeOut;
		}

        if (newValue && !_screenVisible)
		{
			// A show is announced when it begins, while a hide is announced only when its slide
			// ends.
			InvokeOnFadeFinish(newValue);
			_fade = _status == Status.None ? 0 : 1 - _fade;
			_status = Status.FadeIn;
		}

        _screenVisible = newValue;
    }

    public override void Start()
    {
        base.Start();

        InvokeOnFadeFinish(_screenVisible);
        _lastRealTime = Time.realtimeSinceStartup;

        UpdateBinding();
        Update();
    }

    void Update()
	{
		// Real time keeps the slide running even when Time.timeScale is zero.
		float delta = Time.realtimeSinceStartup - _lastRealTime;
		_lastRealTime = Time.realtimeSinceStartup;

		if (_status == Status.None)
		{
			if (_screenVisible)
				SetAlpha(1f);
			else
				SetAlpha(0f);
			return;
		}

        float duration = _status == Status.FadeIn ? fadeInDuration : fadeOutDuration;
        bool immediate = duration <= 0.001f;

		// Durations at or below 0.001 seconds jump to the end in one frame; with 0.3 seconds and
		// 0.1-second frames _fade grows by about 0.33 per frame, ending after roughly three
		// frames.
		var k = immediate ? 1e6f : 1f / duration;
		
		_fade = immediate ? 1f : Mathf.Clamp01(_fade + k * delta);

		float alpha = 1;
		if (_status == Status.FadeIn)
			alpha = _fade;
		else if (_status == Status.FadeOut)
			alpha = 1 - _fade;

		alpha		= Mathf.Clamp01(alpha);

		SetAlpha(alpha);

		if (_fade < 1)
			return;

		if (!_screenVisible)
			InvokeOnFadeFinish(_screenVisible);

		_status = Status.None;
	}
}
