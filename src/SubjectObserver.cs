using System.Collections.Generic;

/// <summary>
/// Subject that also observes the subjects of m_SubjectsList: it registers with them on Start and
/// unregisters when destroyed.
/// </summary>
public class SubjectObserver : Subject, IObserver
{
	public List<Subject> m_SubjectsList = new List<Subject>();

	protected virtual void Start()
	{
		foreach (Subject subject in m_SubjectsList)
		{
			if (subject != null)
			{
				subject.RegisterObserver(this);
			}
		}
	}

	public virtual void OnNotify(ISubject aSubject, object aArgs)
	{
	}

	protected override void OnDestroy()
	{
		foreach (Subject subject in m_SubjectsList)
		{
			if (subject != null)
			{
				subject.UnregisterObserver(this);
			}
		}
		base.OnDestroy();
	}
}
