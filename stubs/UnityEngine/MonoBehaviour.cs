// Stands in for the Unity engine: UnityEngine.MonoBehaviour (scripts), with delayed calls and coroutines.
using System;
using System.Collections;

namespace UnityEngine
{
	/// <summary>
	/// Script base that passes Invoke calls and coroutines to Runtime, which schedules and steps
	/// them.
	/// </summary>
	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool m_Started;
		[NonSerialized] internal bool m_EnableSent;

		public void Invoke(string methodName, float time) { Runtime.AddInvoke(this, methodName, time); }

		public Coroutine StartCoroutine(IEnumerator routine) { return Runtime.StartCoroutine(this, routine); }
	}

	public class YieldInstruction
	{
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal IEnumerator m_Routine;
		internal MonoBehaviour m_Owner;
		internal object m_Wait;
		internal int m_WaitFrame;
		internal float m_WaitUntil;
		internal bool m_Done;
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float m_Seconds;

		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}
}
