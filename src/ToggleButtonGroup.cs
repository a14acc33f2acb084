/*
 * Keeps a list of toggle buttons mutually exclusive. At Start it registers as an observer of each
 * listed button. When a button reports that it was turned on, the group turns that button on,
 * turns every other button off, and passes the button's ID on to its own observers.
 * SetActiveButton makes the same choice by ID but sends no notification.
 */
using UnityEngine;
using System.Collections.Generic;

public class ToggleButtonGroup : Subject , IObserver {

	public List<UIToggleButton> m_ToggleBtnList=new List<UIToggleButton>();

	private int m_Priority;

	public int Priority{
		get{ return m_Priority;}
		set{ m_Priority=value;}
	}

	// Use this for initialization
	void Start () {
		RegisterToggleBtnList();
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		if(m_ToggleBtnList!=null){
			m_ToggleBtnList.Clear();
			m_ToggleBtnList=null;
		}
	}

	public void SetActiveButton(int btnId){
		foreach (UIToggleButton button in m_ToggleBtnList){
			// Buttons are matched by ID, so every button that shares the ID is turned on.
			if(button.m_UIButtonID == btnId){
				button.SetButtonOn(true);
			}else{
				button.SetButtonOn(false);
			}
		}
	}


	void RegisterToggleBtnList(){
		foreach (UIToggleButton button in m_ToggleBtnList) {
			if(button!=null){
				button.RegisterObserver(this);
			}
		}
	}

	public void OnNotify(ISubject aSubject,object aArgs)
	{
		// Only button-on notifications from toggle buttons are handled, and aArgs must then box an
		// int.
		if((aSubject is UIToggleButton) && ((int)aArgs) == (int)NotificationType.OnButtonOn)
		{
			UIToggleButton buttonNotify=(UIToggleButton)aSubject;
			foreach (UIToggleButton button in m_ToggleBtnList) {
				if(buttonNotify==button){
					button.SetButtonOn(true);
				}else{
					button.SetButtonOn(false);
				}
			}
			NotifyObservers(buttonNotify.m_UIButtonID);
		}
	}

}
