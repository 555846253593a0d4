/*
 * Keeps per-track average race times on the user profile and converts between client types (Unity
 * vectors, decals, replays) and their server-message counterparts. GetRaceTimeByTrackName finds or
 * seeds a track record, and UpdateRaceTime folds new times into that record as a running average.
 * The conversions copy field by field and compose: track data converts each sample, and each
 * sample converts its vector and quaternion.
 */
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

using C = Coherent.Supremacy.Client;
using SS = Coherent.Supremacy.Server;
using Coherent.Supremacy.Server;

public static class UserProfileExtensions
{
	public static S.RaceTime GetRaceTimeByTrackName(
		this S.UserProfile profile, string trackName)
	{
		for (int i = 0; i < profile.raceTimes.Count; i++)
		{
			// Exact string match on the track name; a missing record is created, seeded and
			// appended, so this lookup changes the profile.
			if (profile.raceTimes[i].trackName.Equals(trackName))
			{
				return profile.raceTimes[i];
			}
		}
		
		S.RaceTime newRaceTime = new S.RaceTime();
		newRaceTime.trackName = trackName;
		
		int totalTime = 0;
        // The first RaceData entry for the scene supplies the default time; no entry, or a zero
        // value, falls back to 40000 ms.
        var descriptors = GameSettings.instance.RaceData.Where(rData => rData.sceneName == trackName).Select(rData => rData.defaultRaceTime);
        if (descriptors.Count() > 0)
            totalTime = descriptors.ElementAt(0);

        newRaceTime.totalTime = totalTime;
		
		if (newRaceTime.totalTime == 0)
		{
            RacingLog.LogError("Can't find default race time for track " + trackName + ", using default");
			newRaceTime.totalTime = 40000;
		}
		
		// Seeding the count at 1 makes the default time weigh as one race in UpdateRaceTime's
		// average.
		newRaceTime.raceCount = 1;
		
		profile.raceTimes.Add(newRaceTime);
		
		return newRaceTime;
	}

	public static void UpdateRaceTime(this S.UserProfile profile, string trackName,
		int newRaceTimeMsec)
	{
		// The name is normalized through GameSettings first, so records are keyed by the name it
		// returns.
		trackName = GameSettings.instance.GetTrackName(trackName);
		S.RaceTime currRaceTime = profile.GetRaceTimeByTrackName(trackName);
		
		// Outlier check: with an average of 40000 ms the limit is 53200 ms, so a 60000 ms race is
		// ignored and the count is not bumped.
		if (currRaceTime.raceCount > 0)
		{
			float veryTooLongFactor = 1.33f; // Skip register if race time is 33% worse than average
			float maxMargin = currRaceTime.totalTime * veryTooLongFactor;
			
			if (newRaceTimeMsec > maxMargin)
			{
                RacingLog.Log("too long race time, skip register");
				return;
			}
		}
		
		// With average 40000, count 1 and a 50000 ms race, the count becomes 2, the weights are
		// 1/2 each and the new average is 45000. From the fifth race on, the weights stay at 1/5
		// and 4/5.
		currRaceTime.raceCount++;
		
		// Taking average of last N races; race count clamped inside [1, N]
		int averageOfNRaces = Mathf.Clamp(currRaceTime.raceCount, 1, 5);
		float newKoeff = 1.0f / averageOfNRaces;
		float oldKoeff = (averageOfNRaces - 1.0f) / averageOfNRaces;
		
		int oldTotalTime = currRaceTime.totalTime;
		
		// The cast truncates toward zero, so fractions of a millisecond are dropped.
		currRaceTime.totalTime = 
			(int)(newRaceTimeMsec * newKoeff + oldTotalTime * oldKoeff);
	}

    public static UnityEngine.Vector2 ToUnityVector2(this SS.Vector2 input)
    {
        return new UnityEngine.Vector2(input.x, input.y);
    }

    public static SS.Vector2 ToSVector2(this UnityEngine.Vector2 input)
    {
        return new SS.Vector2()
        {
            x = input.x,
            y = input.y
        };
    }

    public static SS.Vector3 ToServerVector3(this UnityEngine.Vector3 input)
    {
        return new SS.Vector3()
        {
            x = input.x,
            y = input.y,
            z = input.z
        };
    }

    public static UnityEngine.Vector3 ToClientVector3(this SS.Vector3 input)
    {
        return new UnityEngine.Vector3(input.x, input.y, input.z);
    }

    public static SS.Quaternion ToServerQuaterion(this UnityEngine.Quaternion input)
    {
        return new SS.Quaternion()
        {
            x = input.x,
            y = input.y,
            z = input.z,
            w = input.w
        };
    }

    public static UnityEngine.Quaternion ToClientQuaternion(this SS.Quaternion input)
    {
        return new UnityEngine.Quaternion(input.x, input.y, input.z, input.w);
    }

    public static DecalData ToClientDecalData(this S.DecalData input)
    {
        // Fields are renamed across the boundary: id to textureId, size to scale, placement to
        // place; ToServerDecalData maps them back.
        return new DecalData()
        {
            textureId = input.id,
            offset = input.offset.ToUnityVector2(),
            scale = input.size.ToUnityVector2(),
            place = input.placement
        };
    }

    public static S.DecalData ToServerDecalData(this DecalData input)
    {
        return new S.DecalData
        {
            id = input.textureId,
            placement = input.place,
            offset = input.offset.ToSVector2(),
            size = input.scale.ToSVector2()
        };
    }

    public static S.TrackData ToServerTrackData(this TrackData input)
    {
        S.TrackData serverTrackData = new S.TrackData();

        serverTrackData.trackName = input.trackName;
        serverTrackData.laps = input.laps;
        serverTrackData.sampleRate = input.sampleRate;

        // The client's totalTimeMsec maps to the server's totalTime; every sample is converted in
        // order.
        serverTrackData.totalTime = input.totalTimeMsec;
        serverTrackData.userId = input.userId;
        serverTrackData.userName = input.userName;

        serverTrackData.car = input.car;

        serverTrackData.samples = new S.SampleDataContainer();

        for (int i = 0; i < input.samples.Count; i++)
        {
            serverTrackData.samples.samples.Add(input.samples[i].ToServerSampleData());
        }

        return serverTrackData;
    }

    public static S.SampleData ToServerSampleData(this SampleData input)
    {
        return new S.SampleData()
        {
            position = input.position.ToServerVector3(),
            rotation = input.rotation.ToServerQuaterion()
        };
    }

    public static TrackData ToClientTrackData(this S.TrackData input)
    {
        // Null input gives null, so a null track in a replay response becomes a null entry in the
        // client list.
        if (input == null) return null;

        TrackData clientTrackData = new TrackData();

        clientTrackData.trackName = input.trackName;
        clientTrackData.totalTimeMsec = input.totalTime;
        clientTrackData.sampleRate = input.sampleRate;
        clientTrackData.userId = input.userId;
        clientTrackData.userName = input.userName;
        clientTrackData.laps = input.laps;

        clientTrackData.car = input.car;

        for (int i = 0; i < input.samples.samples.Count; i++)
        {
            clientTrackData.samples.Add(input.samples.samples[i].ToClientSampleData());
        }

        return clientTrackData;
    }

    public static SampleData ToClientSampleData(this S.SampleData input)
    {
        SampleData clientSampleData = new SampleData();

        clientSampleData.position = input.position.ToClientVector3();
        clientSampleData.rotation = input.rotation.ToClientQuaternion();

        return clientSampleData;
    }

    public static List<TrackData> ToClientReplayResonse(this S.ReplayResponse input)
    {
        // Keeps the server's track order, with the list capacity preset to the track count.
        List<TrackData> output = new List<TrackData>(input.tracks.Count);
        for (int i = 0; i < input.tracks.Count; i++)
        {
            output.Add(input.tracks[i].ToClientTrackData());
        }
        return output;
    }
}
