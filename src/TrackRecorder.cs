/*
 * Records a transform's path into currentTrack as samples spaced sampleRate seconds apart.
 * StartTrack takes a sample at once and enables Update, which adds at most one sample per frame
 * whenever the next one is due. StopTrack stamps the time, track, car and user on currentTrack,
 * adds a last sample and stops.
 */
using UnityEngine;

public class TrackRecorder : MonoBehaviour
{
	public float sampleRate = 0.2f;
	public float stopDelay = 1f;

	float trackBeginTimestamp;

	public TrackData currentTrack = new TrackData();

	public Transform target;


	SampleData lastSample;

	public void StartTrack(Transform target)
	{
		this.target = target;

		AddSampleInstant();

		trackBeginTimestamp = Time.time;
		this.enabled = true;
	}


	public void StopTrack()
	{
		currentTrack.totalTime = Time.time - trackBeginTimestamp;
		currentTrack.sampleRate = sampleRate;
		currentTrack.trackName = Global.instance.loadedLevelName;
		currentTrack.car = Global.Server.GetOrCreatePlayerCar();

		var user = Global.SocialNetwork.Owner;
		currentTrack.userId = user.uid;
		currentTrack.userName = user.FullName;

		AddSampleInstant();

		this.enabled = false;
    }

	void Update() 
	{
		if (target != null)
        {
        	var currentTrackTime = Time.time - trackBeginTimestamp;
        	// Sample n is due at n × sampleRate, counting the one taken at the start: with 0.2 s
        	// and 3 samples, the next is due at 0.6 s.
        	var nextSampleTime = currentTrack.samples.Count * sampleRate;

        	if (currentTrackTime > nextSampleTime)
        	{
				var lostTime = currentTrackTime - nextSampleTime;
        		// A late sample is pulled back along the last movement: a sample due at 0.4 s but
        		// taken at 0.45 s gives lost = 0.05 and k = 0.2 / 0.25 = 0.8.
        		var k = sampleRate/(sampleRate + lostTime);

	        	WriteSample(	Vector3.Lerp(lastSample.position, target.position, k), 
	        					Quaternion.Lerp(lastSample.rotation, target.rotation, k));
	    	}
	    }
	}


	void AddSampleInstant()
	{
		WriteSample(target.position, target.rotation);
	}

    void WriteSample(Vector3 position, Quaternion rotation)
    {
    	lastSample = new SampleData() {position = position, rotation = rotation};
        currentTrack.samples.Add(lastSample);
    }



	void OnDrawGizmos()
	{
		for (var i=0; i<currentTrack.samples.Count; ++i)
		{
			Gizmos.DrawWireCube(currentTrack.samples[i].position, new Vector3(0.1f, 0.1f, 0.1f));
		}
	}
}
