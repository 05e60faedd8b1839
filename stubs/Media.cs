// Stand-in for Unity's audio, animation, effects and rendering settings: plain state that plays
// nothing and draws nothing, with clip timing in scaled time. Unity is not on these machines, see
// README.md.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length { get; }
		public AudioClip(string name, float length) { this.name = name; this.length = length; }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1, pitch = 1, minDistance = 1, spatialBlend;
		public bool loop;
		private bool playing;
		private float startedAt;

		public void Play()
		{
			playing = clip != null;
			startedAt = Time.time;
		}

		public void Stop() { playing = false; }

		/// <summary>A clip that does not loop stops after its length.</summary>
		public bool isPlaying { get { return playing && (loop || Time.time < startedAt + clip.length); } }
	}

	public class AudioListener : Behaviour { }

	public class ParticleEmitter : Component
	{
		public bool emit;
	}

	public class ParticleSystem : Component
	{
		public float startSpeed = 5;
	}

	public class Light : Behaviour
	{
		public float intensity = 1;
	}

	public class Material : Object
	{
		public Material(string name) { this.name = name; }
	}

	public static class RenderSettings
	{
		public static bool fog;
		public static Material skybox;
	}

	public class AnimationState
	{
		public string name;
		public float length;
		public float speed = 1;
	}

	public class Animation : Behaviour
	{
		private readonly List<AnimationState> states = new List<AnimationState>();
		private AnimationState current;
		private float end;

		/// <summary>Adds a clip of the given length; the first one added is the default clip.</summary>
		public void AddClip(string clipName, float length) { states.Add(new AnimationState { name = clipName, length = length }); }

		public AnimationState this[string clipName] { get { return states.FirstOrDefault(s => s.name == clipName); } }

		public bool Play() { return states.Count > 0 && Play(states[0].name); }

		/// <summary>Plays for length / speed seconds of scaled time.</summary>
		public bool Play(string clipName)
		{
			AnimationState s = this[clipName];
			if (s == null)
			{
				Debug.LogError("The animation state " + clipName + " could not be played because it couldn't be found!");
				return false;
			}
			current = s;
			end = Time.time + s.length / s.speed;
			return true;
		}

		public void CrossFade(string clipName) { Play(clipName); }

		public void Stop() { current = null; }

		public bool isPlaying { get { return current != null && Time.time < end; } }

		/// <summary>The clip playing now, or null.</summary>
		public string playing { get { return isPlaying ? current.name : null; } }
	}

	public struct Keyframe
	{
		public float time, value;
		public Keyframe(float time, float value) { this.time = time; this.value = value; }
	}

	public class AnimationCurve
	{
		public Keyframe[] keys;

		public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }

		/// <summary>Linear between keys, clamped at the ends.</summary>
		public float Evaluate(float time)
		{
			if (time <= keys[0].time) return keys[0].value;
			for (int i = 1; i < keys.Length; i++)
				if (time <= keys[i].time)
					return Mathf.Lerp(keys[i - 1].value, keys[i].value, (time - keys[i - 1].time) / (keys[i].time - keys[i - 1].time));
			return keys[keys.Length - 1].value;
		}
	}
}
