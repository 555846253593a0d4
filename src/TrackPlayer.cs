/*
 * Plays a recorded TrackData back as a ghost car. Play spawns a copy of viewPrototype, places it
 * at the first sample and builds a CRSpline through all the sample positions. FixedUpdate then
 * steers the ghost's rigidbody along that spline by elapsed time, turns it between recorded
 * rotations and fades it by its distance to the player. When the samples run out, the ghost is
 * frozen and removed three seconds later.
 */
using UnityEngine;
using System.Collections.Generic;

public class TrackPlayer : MonoBehaviour
{
	public Transform viewPrototype;
    public Transform player;
	bool showTrackTime;

	TrackData track;
	public TrackData Track
	{
		get {return track;}
		set {track = value;}
	}

	float currentTime;
	Transform view;
	GroupTransparency viewTransparency;
	float playBeginTime;

	CRSpline spline;

    public void Start()
    {
        player = Main.instance.player.transform;
    }

	public void Play()
	{
		currentTime = 0;
		enabled = true;

		if (view != null)
		{
			// A ghost left from an earlier Play is destroyed, so each player has only one.
			Destroy(view.gameObject);
		}

		playBeginTime = Time.time;

		view = Instantiate(viewPrototype) as Transform;
		view.name = "ReplayCar";

		var carData = view.GetComponent<CarData>();
		carData.Car = track.car;

		var carModeSwitcher = view.GetComponent<CarModeSwitcher>();
		carModeSwitcher.Init(CarMode.REPLAY);
		// The role freezes the body; the ghost is steered by its velocity, so it is set free.
		view.rigidbody.constraints = RigidbodyConstraints.None;

		viewTransparency = view.GetComponent<GroupTransparency>();

		// Play needs Track to be set and to hold at least one sample.
		view.position = track.samples[0].position;
		view.rotation = track.samples[0].rotation;	

		var positions = new List<Vector3>();
		for (int i=0; i<track.samples.Count; ++i)
		{
			positions.Add(track.samples[i].position);
		}

		spline = new CRSpline(positions, true);

		var widgetSpawner = view.gameObject.GetComponent<Widget3dSpawner>();
		var widget = widgetSpawner.widgetGameObj;
		var label = widget.GetComponent<UnityEngine.UI.Text>();
		if (showTrackTime) 
		{
			label.text = track.userName+"\n"+track.totalTime.ToString("f2");
		}
		else
		{
			label.text = track.userName;
		}
		// High angular drag keeps collisions from spinning the ghost.
		view.rigidbody.angularDrag = 1000;
	}

	void FixedUpdate()
	{
		if (!enabled) {
			return;}

		currentTime = Time.time - playBeginTime;

		// Index of the last sample at or before the current time: with sampleRate 0.2 and 0.5 s
		// elapsed, the index is 2 and the next is 3.
		var currentRecIndex = (int)( (currentTime) / track.sampleRate);
		var nextSampleIndex = currentRecIndex+1;

		if (track.samples.Count > nextSampleIndex)
		{
			var currentSampleData = track.samples[currentRecIndex];
			var nextSampleData = track.samples[nextSampleIndex];	

			var currentSampleTime = currentRecIndex * track.sampleRate;
			var nextSampleTime = nextSampleIndex * track.sampleRate;

			// t runs from 0 to 1 between the two samples; in that example the samples sit at 0.4 s
			// and 0.6 s, so t = 0.5.
			var t = (currentTime - currentSampleTime) / (nextSampleTime - currentSampleTime);
			view.rotation = Quaternion.Lerp( currentSampleData.rotation, nextSampleData.rotation, t );

			// Position uses the fraction of the whole lap, so 30 s into a 60 s track reads the
			// spline at 0.5.
			var splinePos = currentTime / track.totalTime;
			var pos = spline.Interp(splinePos);
			// Sets the velocity that would carry the body to the spline point in one physics step;
			// inside FixedUpdate, Time.deltaTime is the fixed step.
			view.rigidbody.velocity = ((pos - view.position)/Time.deltaTime);


			AdjustTransparency();
		}
		else
		{
			view.rigidbody.constraints = RigidbodyConstraints.FreezePosition | RigidbodyConstraints.FreezeRotation;
			RacingLog.Log("view pos: " + view.position);
			// HideView runs after 3 s, and it removes the ghost only if Play has not restarted in
			// the meantime.
			Invoke("HideView", 3f);
			enabled = false;
		}

	}

	void AdjustTransparency()
	{
		var dist = (view.position - player.position).magnitude;
		// Opacity grows with distance: 8 units gives 0.5 and 16 units gives 1, so the ghost fades
		// as the player nears it.
		viewTransparency.opacity = dist/16;
	}
	
	void HideView()
	{
		if (!enabled && view != null)
		{
			RacingLog.Log("view pos: " + view.position);
			Destroy(view.gameObject);
			view = null;
		}
	}
}
