// Stand-in for the Unity engine: MonoBehaviour (scripts and their coroutines) and the yield instructions.
using System;
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool m_Started;

		public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine, null);
		public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);
		public Coroutine StartCoroutine(string methodName, object value)
		{
			MethodInfo m = Engine.FindMethod(GetType(), methodName, value != null);
			if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
			{
				Debug.LogError($"Coroutine '{methodName}' couldn't be started!");
				return null;
			}
			var routine = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 1 ? new[] { value } : null);
			return Engine.StartCoroutine(this, routine, methodName);
		}
		public void StopCoroutine(string methodName) => Engine.StopCoroutines(this, c => c.m_Method == methodName);
		public void StopAllCoroutines() => Engine.StopCoroutines(this, _ => true);
	}

	public class YieldInstruction { }

	/// <summary>A running coroutine; it ends when its routine ends, is stopped, or its behaviour goes away.</summary>
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_Owner;
		internal IEnumerator m_Routine;
		internal string m_Method;
		internal float m_WakeTime;
		internal object m_Wait;
		internal int m_Frame;
		internal bool m_Done, m_WaitedForWww;
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float m_Seconds;
		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}

	/// <summary>An asynchronous job (a scene load, an unload) that the engine finishes on a later frame.</summary>
	public class AsyncOperation : YieldInstruction
	{
		internal Action m_Action;
		internal int m_Frame = Time.frameCount;
		public bool isDone { get; internal set; }
	}
}
