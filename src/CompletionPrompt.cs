/*
 * Holds two star object references; its empty Start does nothing.
 */
using UnityEngine;

public class CompletionPrompt : MonoBehaviour 
{		
	public GameObject m_3Stars;
	public GameObject m_4Stars;

	void Start()
	{	
	}
}
