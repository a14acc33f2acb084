using System.Collections;
using UnityEngine;

namespace TelraTia.Extensions
{
	/// <summary>
	/// A coroutine of a MonoBehaviour that can be stopped on its own: after Stop it does not resume.
	/// </summary>
	public class StoppableCoroutine
	{
		private MonoBehaviour m_Owner;
		private IEnumerator m_Routine;
		private bool m_IsStopped = false;

		public StoppableCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			m_Owner = owner;
			m_Routine = routine;
		}

		public void Start()
		{
			m_Owner.StartCoroutine(Run());
		}

		public void Stop()
		{
			m_IsStopped = true;
		}

		private IEnumerator Run()
		{
			while (!m_IsStopped && m_Routine.MoveNext())
			{
				yield return m_Routine.Current;
			}
		}
	}
}
