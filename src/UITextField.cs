/*
 * A text field for touch devices that copies an on-screen keyboard's text into a TextMesh, cutting
 * it to a maximum length and, if set, accepting only letters and digits. ShowKeyboard sets a flag,
 * and the next OnGUI pass opens the keyboard. Each later pass copies changed keyboard text,
 * notifies observers with each accepted string, and detects when the keyboard closes. Observers
 * get null when editing starts or stops. A blinking cursor, cloned from the TextMesh on first use,
 * sits after the text.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Text.RegularExpressions;

public class UITextField : SubjectObserver
{
	public int m_MaxLength = 15;
	public TextMesh m_TextMesh;
	public GameObject m_Cursor;
	public float m_CursorXOffset = 0.0f;
	public float m_CursorBlinkRate = 4.0f;
	public GUIStyle m_Style;
	public TouchScreenKeyboardType m_KeyboardType = TouchScreenKeyboardType.Default;
	
	private TouchScreenKeyboard m_Keyboard;
	private string m_Text = String.Empty;
	private bool m_KeyboardOpening = false;
	
	public string m_FieldName = String.Empty;
	public bool m_AllowAlphanumericOnly = false;
	public bool m_ShowInputArea = false;
	
	private bool m_ShowKeyboard = false;
	private bool m_IsEditing = false;
	
	public bool IsEditing()
	{
		return m_IsEditing;
	}

	public bool IsAlphanumeric(string strToCheck)
	{
		// The pattern also matches the empty string, so an empty field counts as alphanumeric.
		Regex alphaNumericPattern = new Regex("^[a-zA-Z0-9]*$", RegexOptions.IgnoreCase);
		return alphaNumericPattern.IsMatch(strToCheck);
	}

	public void SetText(string text)
	{
		m_Text = text;
		m_TextMesh.text = text;
		if(m_Keyboard != null)
		{
			m_Keyboard.text = m_Text;
		}
	}

	public string GetText()
	{
		return m_Text;
	}
	
	private void ShowCursor()
	{
		if(m_Cursor == null)
		{
			m_Cursor = Instantiate(m_TextMesh.gameObject) as GameObject;
			m_Cursor.transform.parent = transform;
			m_Cursor.transform.localPosition = m_TextMesh.transform.localPosition;
			DestroyImmediate(m_Cursor.GetComponent<LocalizedText>());
			m_Cursor.GetComponent<TextMesh>().text = "_";	
		}
		// Stopping first keeps repeated calls from running two blink loops at once.
		StopCoroutine("BlinkCursor");
		StartCoroutine("BlinkCursor");
		
		PositionCursor();
	}
	
	private void HideCursor()
	{
		m_Cursor.renderer.enabled = false;
		StopCoroutine("BlinkCursor");
	}
	
	private IEnumerator BlinkCursor()
	{
		// With the default rate of 4, the cursor toggles every 0.25 seconds; the coroutine
		// restarts itself rather than looping.
		yield return new WaitForSeconds( 1.0f / m_CursorBlinkRate );
		m_Cursor.renderer.enabled = !m_Cursor.renderer.enabled;
		StartCoroutine("BlinkCursor");
	}
	
	private void PositionCursor()
	{
		// The cursor is placed half the rendered text width plus m_CursorXOffset to the right of
		// the text's local position.
		float textHalfWidth = m_TextMesh.renderer.bounds.extents.x;
		Vector3 localPosition = m_TextMesh.transform.localPosition;		
		m_Cursor.transform.localPosition = new Vector3(textHalfWidth + m_CursorXOffset, 0, 0) + localPosition;	
	}
	
	private void OnGUI()
	{
		if(m_ShowKeyboard && m_Keyboard == null)
		{ 
		    TouchScreenKeyboard.hideInput = !m_ShowInputArea;
			m_Keyboard = TouchScreenKeyboard.Open(m_Text, m_KeyboardType, false, false);
			m_TextMesh.text = m_Keyboard.text;
			m_IsEditing = true;
			m_KeyboardOpening = true;
			NotifyObservers(null);

		}

		if(m_Keyboard != null && m_Keyboard.active && m_Text != m_Keyboard.text)
		{
			ShowCursor ();
			// Example: with m_MaxLength 15, a 16-character entry is cut back to its first 15
			// characters on the keyboard itself.
			if( m_Keyboard.text.Length > m_MaxLength )
			{
				m_Keyboard.text = m_Keyboard.text.Substring(0, m_MaxLength);
			}
			m_Text = m_Keyboard.text;
			
			if( m_AllowAlphanumericOnly == true &&
				IsAlphanumeric( m_Text ) == false )
			{
				// Rejected input falls back to the last accepted text still shown in the TextMesh,
				// and that text is written back to the keyboard.
				m_Text = m_TextMesh.text;
				PositionCursor();
				m_Keyboard.text = m_Text;
			}
			else
			{
				m_TextMesh.text = m_Text;
				NotifyObservers(m_Text);
			}
		}
		
		// m_KeyboardOpening holds off the close check until the keyboard has reported visible, so
		// a pass before visibility is reported is not taken as a close.
		if(m_KeyboardOpening == true && 
			 m_IsEditing == true && 
			 TouchScreenKeyboard.visible == true)
		{
			m_KeyboardOpening = false;
		}
		else if(m_KeyboardOpening == false && m_Keyboard != null && TouchScreenKeyboard.visible == false) 
		{
			m_IsEditing = false;
			m_ShowKeyboard = false;
			HideCursor();
			NotifyObservers(null);
		}
		
		//Close keyboard immediately after text is committed
		if(m_Keyboard != null && m_Keyboard.active == false)
		{
			HideKeyboard();
			m_Keyboard = null;
		}
	}
	
	public void ShowKeyboard()
	{
		m_ShowKeyboard = true;
		ShowCursor();
	}
	
	public void HideKeyboard()
	{
		// This does nothing unless editing, so a call after the close branch has already cleared
		// m_IsEditing sends no second notification.
		if( m_IsEditing == true )
		{
			m_ShowKeyboard = false;
			m_IsEditing = false;
			
			HideCursor ();
			if(m_Keyboard != null)
			{
				m_Keyboard.active = false;
			}
			NotifyObservers(null);
		}
	}
	
	protected override void OnDestroy()
	{
		base.OnDestroy();
	}
}
