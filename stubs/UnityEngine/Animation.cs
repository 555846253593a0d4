// Stand-in for the Unity engine: legacy Animation (clips have no length and nothing moves: a played animation ends at once)
using System.Collections.Generic;

namespace UnityEngine
{
	public class AnimationClip : Object
	{
		public float length;
	}

	public class AnimationState
	{
		public bool enabled;
		public float normalizedTime, speed = 1f, weight;
	}

	public class Animation : Behaviour
	{
		readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		readonly Dictionary<string, AnimationClip> clips = new Dictionary<string, AnimationClip>();

		public AnimationClip clip = new AnimationClip();

		public bool isPlaying => false;

		/// <summary>
		/// Any name gets a state, made on first use, and GetClip likewise makes a clip; Unity gives
		/// null for a name with no clip.
		/// </summary>
		public AnimationState this[string name]
		{
			get
			{
				if (!states.TryGetValue(name, out AnimationState state))
					states[name] = state = new AnimationState();
				return state;
			}
		}

		public AnimationClip GetClip(string name)
		{
			if (!clips.TryGetValue(name, out AnimationClip c))
				clips[name] = c = new AnimationClip { name = name };
			return c;
		}

		public bool Play(string animation, PlayMode mode = PlayMode.StopAll) => true;

		public bool IsPlaying(string name) => false;

		public void Stop(string name)
		{
		}
	}
}
