// Stand-in for the Unity engine: animation. Animator is a parameter store plus a state machine the scene builder describes; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>The state an Animator is in, as seen at one moment.</summary>
	public struct AnimatorStateInfo
	{
		string name;

		internal AnimatorStateInfo(string name) { this.name = name; }

		/// <summary>True for the state's name, bare or as "Base Layer.name".</summary>
		public bool IsName(string stateName) { return stateName == name || stateName == "Base Layer." + name; }
	}

	/// <summary>
	/// Parameters plus a current state. The scene builder (standing in for the controller asset) adds states
	/// with AddState, the first being where the animator starts, and says with AddTransition which parameter
	/// value moves which state (or "Any" state) to which. A state with a length moves on to its next state
	/// once that many seconds (Time.time) have passed in it. Moves are worked out when the animator is
	/// read or a parameter is set, so the frame loop need not drive it.
	/// </summary>
	public class Animator : Behaviour
	{
		class State { public string name, next; public float length; }
		class Transition { public string from, to, param; public object value; }

		List<State> states = new List<State>();
		List<Transition> transitions = new List<Transition>();
		Dictionary<string, object> parameters = new Dictionary<string, object>();
		HashSet<string> triggers = new HashSet<string>();
		State current;
		float enteredAt, changedAt;

		/// <summary>Adds a state; after length seconds in it (if length is above 0 and next is given) it moves to next.</summary>
		public void AddState(string name, float length = 0f, string next = null)
		{
			State s = new State();
			s.name = name; s.length = length; s.next = next;
			states.Add(s);
			if (current == null) { current = s; enteredAt = Time.time; }
		}

		/// <summary>
		/// Moves from state from ("Any" for every state) to state to when parameter param equals value.
		/// For a trigger or a bool, a null value means "set"; a trigger is used up by the move.
		/// </summary>
		public void AddTransition(string from, string to, string param, object value)
		{
			Transition t = new Transition();
			t.from = from; t.to = to; t.param = param; t.value = value;
			transitions.Add(t);
		}

		/// <summary>Goes straight to a state.</summary>
		public void Play(string stateName)
		{
			current = Find(stateName);
			enteredAt = Time.time;
		}

		public void SetBool(string name, bool value) { Set(name, value); }
		public void SetInteger(string name, int value) { Set(name, value); }
		public void SetTrigger(string name) { triggers.Add(name); Set(name, true); }

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			Advance();
			return current == null ? new AnimatorStateInfo() : new AnimatorStateInfo(current.name);
		}

		protected internal override void OnCloned()
		{
			base.OnCloned();
			states = new List<State>(states);
			transitions = new List<Transition>(transitions);
			parameters = new Dictionary<string, object>(parameters);
			triggers = new HashSet<string>(triggers);
			// A new instance starts in its first state now.
			if (states.Count > 0) { current = states[0]; enteredAt = changedAt = Time.time; }
		}

		object Get(string name) { object v; parameters.TryGetValue(name, out v); return v; }

		State Find(string name) { return states.Find(s => s.name == name); }

		void Set(string name, object value)
		{
			Advance();
			parameters[name] = value;
			changedAt = Time.time;
			Advance();
		}

		bool Holds(Transition t)
		{
			object v = Get(t.param);
			if (v == null) return false;
			if (t.value == null) return v is bool && (bool)v;
			if (v is bool || t.value is bool) return v.Equals(t.value);
			return System.Convert.ToDouble(v) == System.Convert.ToDouble(t.value);
		}

		/// <summary>Takes every move that is due by now: parameter moves (as of the later of entering the state and the last parameter change) and timed moves.</summary>
		void Advance()
		{
			float now = Time.time;
			for (int guard = 0; guard < 1000 && current != null; guard++)
			{
				Transition t = transitions.Find(x => (x.from == current.name || x.from == "Any") && x.to != current.name && Holds(x));
				if (t != null)
				{
					if (triggers.Contains(t.param)) parameters[t.param] = false;
					enteredAt = Mathf.Max(enteredAt, changedAt);
					current = Find(t.to);
				}
				else if (current.length > 0f && current.next != null && now - enteredAt >= current.length)
				{
					enteredAt += current.length;
					current = Find(current.next);
				}
				else break;
			}
		}
	}

	/// <summary>A named animation with a length in seconds.</summary>
	public class AnimationClip : Object
	{
		public float length;

		public AnimationClip(string name, float length) { this.name = name; this.length = length; }
	}

	/// <summary>The legacy player of named clips: a clip plays for its length.</summary>
	public class Animation : Behaviour
	{
		Dictionary<string, AnimationClip> clips = new Dictionary<string, AnimationClip>();
		AnimationClip playing;
		float started;

		public void AddClip(AnimationClip clip, string newName) { clips[newName] = clip; }

		/// <summary>Starts the clip added under that name; false when there is none.</summary>
		public bool Play(string animation)
		{
			if (!clips.TryGetValue(animation, out playing)) return false;
			started = Time.time;
			return true;
		}

		public bool isPlaying { get { return playing != null && Time.time < started + playing.length; } }

		protected internal override void OnCloned()
		{
			base.OnCloned();
			clips = new Dictionary<string, AnimationClip>(clips);
		}
	}
}
