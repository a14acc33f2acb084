/*
 * On Awake, destroys its whole GameObject unless the current platform is in m_Platforms; otherwise
 * it removes only this component.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlatformSpecificObject : MonoBehaviour {
	
	public List<RuntimePlatform> m_Platforms = new List<RuntimePlatform>();

	void Awake () {
		if( ShouldRemoveObject() ) {
			DestroyImmediate(this.gameObject);
		}
		else {
			DestroyImmediate(this);
		}
	}
	
	bool ShouldRemoveObject() {
		return !m_Platforms.Contains(Application.platform);
	}
}
