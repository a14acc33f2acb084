/*
 * A language drop-down menu. At Start it moves itself to FinalPosition and selects, without
 * notifying observers, the item whose name equals the saved language code, or index 0 if none
 * match. It then listens to the up-arrow button. A button fire opens the menu when it is closed.
 * When it is open, the fire selects an item. SelectItem lays the items out top-down under the
 * background, leaves only the chosen one visible, closes the menu and passes the chosen Subject to
 * observers.
 */
using UnityEngine;

public class DropDownLanguageMenu : SubjectObserver
{
	public Vector3	FinalPosition;
	public GameObject m_MenuBG;
	public GameObject m_DownArrow;
	public GameObject UpArrow;
	public float m_ItemHorizontalPadding;
	public float m_ItemVerticalPadding;
	public float m_TextExtraPadding;
	
	private bool m_IsOpen;
	/// <summary>
	/// Index of the shown item, so a fire from button 999 can restore it unchanged.
	/// </summary>
	private int currentSelectedIndex;
		
	protected override void Start()
	{	
		base.Start();
		
		//select the current language
		int lSelectedIndex = m_SubjectsList.FindIndex(delegate(Subject i) { return i.name == SaveManager.Instance.CurrentLanguageCode.ToString(); });
		// Passing false keeps the saved language from being re-announced at startup.
		SelectItem( lSelectedIndex == -1 ? 0 : lSelectedIndex, false );
		
		gameObject.transform.localPosition = FinalPosition;
		UpArrow.GetComponent<UIButton>().RegisterObserver(this);
	}
	
	public override void OnNotify( ISubject aSubject, object aArgs )
	{
		if( ( aSubject is UIButton ) )
		{
			// The args are unboxed as an int, so the payload must be a boxed button state value.
			ButtonComponent.ButtonState buttonState = (ButtonComponent.ButtonState) (int) aArgs;
			if(buttonState == ButtonComponent.ButtonState.ButtonFire)
			{
				if (m_IsOpen)
				{
					 UIButton button = aSubject as UIButton;
					
					// ID 999 re-selects the current item, closing the menu without changing the
					// choice. Any other button is looked up by reference and must be in
					// m_SubjectsList, since a -1 index is passed straight to SelectItem.
					if(button.m_UIButtonID == 999) //restore the button that was selected before
					{
						SelectItem(currentSelectedIndex);
					}
					else 	SelectItem(m_SubjectsList.FindIndex(delegate(Subject i) { return i == aSubject as Subject; }));
				}
				else
				{
					OpenMenu();
				    m_DownArrow.renderer.enabled = false;
				}
			}
				
		}
	}
		
	public void SelectItem(int index, bool notifyObservers = true)
	{
		m_MenuBG.SetActiveRecursivelyPre4(false);
		UpArrow.SetActiveRecursivelyPre4(false);
		m_DownArrow.renderer.enabled = true;
		
		// This is the background's top-left corner in world space. For example, a background at
		// (0,0) with extents (100,50) starts the layout at (-100,50).
		float lPosY = m_MenuBG.transform.position.y + m_MenuBG.renderer.bounds.extents.y;
		float lPosX = m_MenuBG.transform.position.x - m_MenuBG.renderer.bounds.extents.x;
		
		//root item
		m_SubjectsList[index].gameObject.transform.position = new Vector3(lPosX + m_ItemHorizontalPadding, lPosY - m_ItemVerticalPadding - m_TextExtraPadding, m_SubjectsList[index].transform.position.z);
		// The next item goes a full item height (twice the extent) below the selected one. Only
		// the selected item also gets m_TextExtraPadding.
		lPosY = m_SubjectsList[index].gameObject.transform.position.y - (m_SubjectsList[index].gameObject.renderer.bounds.extents.y * 2);
		m_SubjectsList[index].gameObject.SetActiveRecursivelyPre4(true);
		
		//submenu items
		for( int i = 0; i < m_SubjectsList.Count; i++)
		{
			if(i == index) //we want to always skip the current selected thing
				continue;
				
			// Items without a renderer are hidden and take no layout space.
			if(m_SubjectsList[i].gameObject.renderer == null)
			{
				m_SubjectsList[i].gameObject.SetActiveRecursivelyPre4(false);
				continue;
			}
				
			m_SubjectsList[i].gameObject.transform.position = new Vector3(lPosX + m_ItemHorizontalPadding, lPosY - m_ItemVerticalPadding, m_SubjectsList[i].transform.position.z);
			
			lPosY = m_SubjectsList[i].gameObject.transform.position.y - (m_SubjectsList[i].gameObject.renderer.bounds.extents.y * 2);
			// The other items are positioned but hidden, so OpenMenu only has to activate them in
			// place.
			m_SubjectsList[i].gameObject.SetActiveRecursivelyPre4(false);
		}
		
		if ( notifyObservers )
		{
			NotifyObservers(m_SubjectsList[index]);
		}
		
		currentSelectedIndex = index;
		m_IsOpen = false;
	}
	
	private void OpenMenu()
	{
		m_MenuBG.SetActiveRecursivelyPre4(true);
		UpArrow.SetActiveRecursivelyPre4(true);
		
		foreach(Subject s in m_SubjectsList)
		{
			s.gameObject.SetActiveRecursivelyPre4(true);
		}
		
		m_IsOpen = true;
	}
}
