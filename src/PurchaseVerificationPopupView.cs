/*
 * Asks the user to repeat a random numpad code before buying a pack. It uses the same code, entry
 * and length rules as the age popup: digits separated by spaces, the numpad locked once the entry
 * is full, and a delayed Success or Fail.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using TelraTia.Extensions;

public class PurchaseVerificationPopupView : View
{
	private const float DELAY = 0.5f;
	
	public UIButton[] m_NumPadBtns;
	public TextMesh m_InputText;
	public TextMesh m_CodeText;

	private PackController m_Pack;
	
	public int m_InputLength = 3;
	private string m_PackName = string.Empty;
	private string m_Code = string.Empty;
	
	public static string PACK_PARAM_KEY = "Pack";
	
	protected override void Start ()
	{
		base.Start ();
		
		Reset ();

		foreach(UIButton btn in m_NumPadBtns)
		{
			btn.RegisterObserver (this);
		}
	}

	protected override void OnDestroy ()
	{
		foreach(UIButton btn in m_NumPadBtns)
		{
			if(btn != null)
			{
				btn.UnregisterObserver (this);
			}
		}

		base.OnDestroy ();
	}

	public override void OnViewLoaded (Dictionary<string, object> parameters)
	{
		base.OnViewLoaded (parameters);

		// The value under "Pack" must be a PackController, since the direct cast throws otherwise.
		// Its product name is the product bought on success.
		if(parameters.ContainsKey(PACK_PARAM_KEY))
		{
			m_Pack = (PackController)parameters[PACK_PARAM_KEY];
			m_PackName = m_Pack.Pack.ProductName;
		}
	}

	protected virtual void SetNumPadEnabled(bool isEnabled)
	{
		foreach(UIButton btn in m_NumPadBtns)
		{
			btn.SetEnabled (isEnabled);
		}
	}
	
	protected virtual void Reset()
	{
		SetNumPadEnabled (true);
		m_InputText.text = string.Empty;
		m_CodeText.text = string.Empty;
		m_Code = string.Empty;
		// Example: with three picks of IDs 1, 5 and 5, m_Code is "1 5 5". The entry must match it
		// exactly, including spaces.
		for(int i = 0; i < m_InputLength; i++)
		{
			int index = Random.Range(0, m_NumPadBtns.Length);
			int value = m_NumPadBtns[index].m_UIButtonID;
			m_CodeText.text += LocalizationManager.Instance.GetLocalizedString("NUMBER_" + value.ToString());
			m_Code += value;

			if(i != m_InputLength - 1)
			{
				m_Code += " ";
				m_CodeText.text += ", ";
			}
		}
	}
	
	private IEnumerator Fail()
	{
		yield return new WaitForSeconds(DELAY);
		
		Reset ();
		
		m_InputText.text = LocalizationManager.Instance.GetLocalizedString("IAP_POPUP_TRYAGAIN");
	}
	
	private IEnumerator Success()
	{
		yield return new WaitForSeconds(DELAY);
		
		// The purchase starts only when purchases are not restricted, and the pack's observers
		// hear PURCHASE_INITIATED. BUY is triggered in both cases.
		if(!InAppStore.Instance.IsPurchaseRestricted())
		{
			DownloadableStore.Instance.BuyProduct (m_PackName);
			m_Pack.NotifyObservers(PackController.eSubjectNotifications.PURCHASE_INITIATED);
		}
		FlowManager.Instance.TriggerAction ("BUY");
	}
	
	public override void OnNotify (ISubject aSubject, object aArgs)
	{
		base.OnNotify (aSubject, aArgs);

		if(aSubject is UIButton && (int)aArgs == (int)UIButton.eSubjectNotifications.ON_RELEASE)
		{
			// Clears leftover text longer than the code, such as the retry message, before adding
			// the digit.
			if(m_InputText.text.Length > m_Code.Length)
			{
				m_InputText.text = string.Empty;
			}
			if(m_InputText.text.Length > 0)
			{
				m_InputText.text += " ";
			}
			m_InputText.text += (aSubject as UIButton).m_UIButtonID;
			
			// A full-length entry locks the numpad until Fail's Reset re-enables it.
			if(m_InputText.text.Length == m_Code.Length)
			{
				SetNumPadEnabled(false);
				
				if(m_InputText.text == m_Code)
				{
					this.StartStoppableCoroutine(Success());
				}
				else
				{
					this.StartStoppableCoroutine(Fail());
				}
			}
		}	
	}
}
