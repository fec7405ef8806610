// Stand-in for the Unity engine: coroutines and the waits they yield.
using System.Collections;

namespace UnityEngine
{
	/// <summary>Base of the values a coroutine yields to wait.</summary>
	public class YieldInstruction { }

	/// <summary>A running coroutine; yielding it waits until it has finished.</summary>
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal Coroutine waitFor;
		internal double resumeAt;
		internal bool endOfFrame, done;
		internal int frame;

		internal Coroutine() { }
	}

	/// <summary>Waits the given seconds of scaled game time.</summary>
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	/// <summary>Waits until the frame's LateUpdate has run.</summary>
	public sealed class WaitForEndOfFrame : YieldInstruction { }
}
