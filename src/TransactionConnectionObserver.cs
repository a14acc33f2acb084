using UnityEngine;

/// <summary>
/// Asks the in-app store again for the products' information whenever the connection comes
/// back, so purchases can go ahead.
/// </summary>
public class TransactionConnectionObserver : MonoBehaviour
{
	private void Awake()
	{
		LandanoInternetReachability.Instance.RegisterCallback(OnInternetStatusChanged);
	}

	private void OnDestroy()
	{
		if (!LandanoInternetReachability.IsInstanceNull)
		{
			LandanoInternetReachability.Instance.UnRegisterCallback(OnInternetStatusChanged);
		}
	}

	private void OnInternetStatusChanged(bool isReachable)
	{
		if (isReachable && !InAppStore.Instance.IsProductInformationReady)
		{
			InAppStore.Instance.UpdateStore();
		}
	}
}
