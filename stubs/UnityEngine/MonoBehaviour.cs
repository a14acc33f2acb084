// Stand-in for the Unity engine: MonoBehaviour (scripts: coroutines, Invoke) and the yield instructions.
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
		public void StopCoroutine(IEnumerator routine) => Engine.StopCoroutines(this, c => c.m_Routine == routine);
		public void StopCoroutine(Coroutine routine) => Engine.StopCoroutines(this, c => c == routine);
		public void StopAllCoroutines() => Engine.StopCoroutines(this, c => c.m_Invoke == null);

		public void Invoke(string methodName, float time) => InvokeRepeating(methodName, time, -1f);
		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			var c = new Coroutine { m_Owner = this, m_Invoke = methodName, m_Rate = repeatRate, m_WakeTime = Time.time + time };
			Engine.s_Coroutines.Add(c);
		}
		public void CancelInvoke() => Engine.StopCoroutines(this, c => c.m_Invoke != null);
		public void CancelInvoke(string methodName) => Engine.StopCoroutines(this, c => c.m_Invoke == methodName);
	}

	public class YieldInstruction { }

	/// <summary>A running coroutine (or a pending Invoke); it ends when its routine ends, is stopped, or its behaviour goes away.</summary>
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_Owner;
		internal IEnumerator m_Routine;
		internal string m_Method, m_Invoke;
		internal float m_Rate, m_WakeTime;
		internal object m_Wait;
		internal int m_Frame;
		internal bool m_Done, m_EndOfFrame, m_WaitedForWww;
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float m_Seconds;
		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class WaitForFixedUpdate : YieldInstruction { }

	/// <summary>An asynchronous job (a scene load, an unload) that the engine finishes on a later frame.</summary>
	public class AsyncOperation : YieldInstruction
	{
		internal Action m_Action;
		internal int m_Frame = Time.frameCount;
		public bool isDone { get; internal set; }
		public float progress => isDone ? 1f : 0f;
		public int priority { get; set; }
		public bool allowSceneActivation { get; set; } = true;
	}
}
