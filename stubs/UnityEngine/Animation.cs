// Stands in for the Unity engine: the legacy Animation with named clips that run their length under the frame clock; particles and audio as plain state.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class AnimationClip : Object
	{
		// set by whoever builds the clip (the stand-in has no curves to measure)
		public float length;
		public WrapMode wrapMode;
	}

	[Serializable]
	public sealed class AnimationState
	{
		public string name;
		public AnimationClip clip;
		public float time;
		public bool enabled;
		public WrapMode wrapMode;

		public float length { get { return (object)clip == null ? 0f : clip.length; } }
	}

	public sealed class Animation : Behaviour, IEnumerable
	{
		public AnimationClip clip;
		public bool playAutomatically = true;
		public WrapMode wrapMode;
		List<AnimationState> m_States = new List<AnimationState>();
		[NonSerialized] List<AnimationState> m_Queued = new List<AnimationState>();

		public void AddClip(AnimationClip clip, string newName)
		{
			RemoveClip(newName);
			AnimationState s = new AnimationState();
			s.name = newName;
			s.clip = clip;
			s.wrapMode = clip.wrapMode;
			m_States.Add(s);
			if ((object)this.clip == null)
				this.clip = clip;
		}

		void RemoveClip(string clipName) { m_States.RemoveAll(s => s.name == clipName); }


		public AnimationState this[string name]
		{
			get
			{
				foreach (AnimationState s in m_States)
					if (s.name == name)
						return s;
				return null;
			}
		}

		public IEnumerator GetEnumerator() { return m_States.ToArray().GetEnumerator(); }

		public bool isPlaying
		{
			get
			{
				foreach (AnimationState s in m_States)
					if (s.enabled)
						return true;
				return false;
			}
		}

		public bool IsPlaying(string name)
		{
			AnimationState s = this[name];
			return s != null && s.enabled;
		}

		AnimationState DefaultState()
		{
			if ((object)clip == null)
				return null;
			foreach (AnimationState s in m_States)
				if ((object)s.clip == (object)clip)
					return s;
			return null;
		}

		public bool Play() { return Play(PlayMode.StopSameLayer); }

		bool Play(PlayMode mode)
		{
			AnimationState s = DefaultState();
			return s != null && Play(s.name, mode);
		}

		public bool Play(string animation) { return Play(animation, PlayMode.StopSameLayer); }

		/// <summary>
		/// The mode is ignored: there are no layers here, so every other playing state is stopped,
		/// as Unity does only for StopAll.
		/// </summary>
		public bool Play(string animation, PlayMode mode)
		{
			AnimationState state = this[animation];
			if (state == null)
			{
				Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!");
				return false;
			}
			foreach (AnimationState s in m_States)
			{
				if (s != state && s.enabled)
				{
					s.enabled = false;
					s.time = 0f;
				}
			}
			m_Queued.Clear();
			state.enabled = true;
			return true;
		}

		/// <summary>
		/// The fade length is ignored and the switch is immediate, where Unity blends the two
		/// animations over fadeLength seconds.
		/// </summary>
		public void CrossFade(string animation, float fadeLength, PlayMode mode) { Play(animation, mode); }


		/// <summary>
		/// Unity queues a clone of the state and returns that clone, so one clip can be queued more
		/// than once; here the state itself is queued, at most once, and the mode is not used when
		/// queuing.
		/// </summary>
		public AnimationState PlayQueued(string animation, QueueMode queue, PlayMode mode)
		{
			AnimationState state = this[animation];
			if (state == null)
				return null;
			if (queue == QueueMode.PlayNow || !isPlaying)
				Play(animation, mode);
			else if (!m_Queued.Contains(state))
				m_Queued.Add(state);
			return state;
		}

		public AnimationState CrossFadeQueued(string animation, float fadeLength, QueueMode queue) { return PlayQueued(animation, queue, PlayMode.StopSameLayer); }

		public void Stop()
		{
			foreach (AnimationState s in m_States)
			{
				s.enabled = false;
				s.time = 0f;
			}
			m_Queued.Clear();
		}

		public void Stop(string name)
		{
			AnimationState s = this[name];
			if (s != null)
			{
				s.enabled = false;
				s.time = 0f;
			}
		}

		public void Rewind()
		{
			foreach (AnimationState s in m_States)
				s.time = 0f;
		}

		public void Rewind(string name)
		{
			AnimationState s = this[name];
			if (s != null)
				s.time = 0f;
		}

		// poses are not drawn
		public void Sample() { }

		internal override void EngineAwake()
		{
			if (playAutomatically && (object)clip != null && enabled)
				Play();
		}

		internal void Tick(float deltaTime)
		{
			foreach (AnimationState s in m_States)
			{
				if (!s.enabled)
					continue;
				s.time += deltaTime;
				WrapMode mode = s.wrapMode == WrapMode.Default ? wrapMode : s.wrapMode;
				if (mode == WrapMode.Loop || mode == WrapMode.PingPong || mode == WrapMode.ClampForever)
					continue;
				if (s.time >= s.length - 1e-4f)
				{
					s.enabled = false;
					s.time = 0f;
				}
			}
			if (m_Queued.Count > 0 && !isPlaying)
			{
				AnimationState next = m_Queued[0];
				m_Queued.RemoveAt(0);
				next.enabled = true;
			}
		}
	}

	public enum PlayMode
	{
		StopSameLayer = 0,
		StopAll = 4
	}

	public enum QueueMode
	{
		CompleteOthers = 0,
		PlayNow = 2
	}

	public enum WrapMode
	{
		Default = 0,
		Once = 1,
		Clamp = 1,
		Loop = 2,
		PingPong = 4,
		ClampForever = 8
	}

	public sealed class ParticleSystem : Component
	{
		public float duration = 5f;
		public float startLifetime = 5f;
		public float emissionRate = 10f;
		public bool loop = true;
		public bool playOnAwake = true;
		[NonSerialized] bool m_Playing;
		[NonSerialized] float m_StartTime;
		[NonSerialized] float m_Simulated;

		// a looping system plays until stopped; another one until its duration and the last particles' lifetime have passed
		public bool isPlaying
		{
			get { return m_Playing && (loop || Time.time + m_Simulated - m_StartTime < duration + startLifetime); }
		}


		// with the child systems
		public void Play()
		{
			Begin();
			foreach (ParticleSystem child in ChildSystems())
				child.Begin();
		}

		void Begin()
		{
			m_Playing = true;
			m_StartTime = Time.time;
			m_Simulated = 0f;
		}

		/// <summary>
		/// Unity fast-forwards the system and then pauses it; here the system's clock only moves
		/// on, and a stopped system is started first, so isPlaying can still read true afterwards.
		/// </summary>
		public void Simulate(float t, bool withChildren)
		{
			if (!m_Playing)
				Begin();
			m_Simulated += t;
			if (withChildren)
				foreach (ParticleSystem child in ChildSystems())
					child.Simulate(t, false);
		}

		List<ParticleSystem> ChildSystems()
		{
			List<ParticleSystem> list = new List<ParticleSystem>(GetComponentsInChildren<ParticleSystem>(true));
			list.Remove(this);
			return list;
		}

		internal override void EngineAwake()
		{
			if (playOnAwake)
				Begin();
		}
	}

	public sealed class ParticleEmitter : Component
	{
		public bool enabled = true;
		public float minEmission = 10f;
		public float maxEmission = 10f;
	}

	public sealed class AudioClip : Object
	{
		public float length { get { return frequency == 0 ? 0f : (float)samples / frequency; } }
		public int samples;
		public int frequency = 44100;

		// silence
		public bool GetData(float[] data, int offsetSamples)
		{
			Array.Clear(data, 0, data.Length);
			return true;
		}
	}

	public sealed class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool loop;
		public bool playOnAwake = true;
		[NonSerialized] bool m_Playing;
		[NonSerialized] float m_StartTime;

		float Elapsed { get { return Time.time - m_StartTime; } }

		// nothing is heard; a clip "plays" for its length under the frame clock
		public bool isPlaying
		{
			get { return m_Playing && (object)clip != null && (loop || Elapsed < clip.length); }
		}

		public int timeSamples
		{
			get
			{
				if (!isPlaying)
					return 0;
				float t = loop && clip.length > 0f ? Elapsed % clip.length : Elapsed;
				return (int)(t * clip.frequency);
			}
		}

		public void Play()
		{
			m_Playing = true;
			m_StartTime = Time.time;
		}

		public void Stop() { m_Playing = false; }

		internal override void EngineAwake()
		{
			if (playOnAwake && (object)clip != null && enabled)
				Play();
		}
	}
}
