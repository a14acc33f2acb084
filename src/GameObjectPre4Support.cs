using UnityEngine;

/// <summary>
/// The Unity 3 activation calls on Unity 4: active (get/set) and SetActiveRecursively.
/// </summary>
public static class GameObjectPre4Support
{
	public static bool GetActivePre4(this GameObject go)
	{
		return go.activeInHierarchy;
	}

	public static void SetActivePre4(this GameObject go, bool active)
	{
		go.SetActive(active);
	}

	/// <summary>
	/// Sets the object and every descendant.
	/// </summary>
	public static void SetActiveRecursivelyPre4(this GameObject go, bool active)
	{
		go.SetActive(active);
		for (int i = 0; i < go.transform.childCount; i++)
		{
			go.transform.GetChild(i).gameObject.SetActiveRecursivelyPre4(active);
		}
	}
}
