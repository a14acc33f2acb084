/*
 * Fits this object's BoxCollider around the combined world-space bounds of every Renderer under
 * it, including its own, so the collider covers all drawn children.
 */
using UnityEngine;

public class MelvaRioSectionContainer : MonoBehaviour 
{
	public string m_SectionContainerId = string.Empty;

	public void ResetBoxCollider()
	{
		BoxCollider thisBoxCollider = GetComponent<BoxCollider>();
		if(null != thisBoxCollider)
		{
			Vector3 min = Vector3.zero;
			Vector3 max = Vector3.zero;
			// The first renderer seeds min and max; each later renderer only widens them, axis by
			// axis.
			bool hasReferential = false;
			foreach(Renderer iRenderer in GetComponentsInChildren<Renderer>())
			{
				if(!hasReferential)
				{
					hasReferential = true;
					min = iRenderer.bounds.min;
					max = iRenderer.bounds.max;
				}
				else
				{
					if(iRenderer.bounds.min.x < min.x)
					{
						min.x = iRenderer.bounds.min.x;
					}
					if(iRenderer.bounds.min.y < min.y)
					{
						min.y = iRenderer.bounds.min.y;
					}
					if(iRenderer.bounds.min.z < min.z)
					{
						min.z = iRenderer.bounds.min.z;
					}
					if(iRenderer.bounds.max.x > max.x)
					{
						max.x = iRenderer.bounds.max.x;
					}
					if(iRenderer.bounds.max.y > max.y)
					{
						max.y = iRenderer.bounds.max.y;
					}
					if(iRenderer.bounds.max.z > max.z)
					{
						max.z = iRenderer.bounds.max.z;
					}
				}
			}
			// With no renderers, min and max stay zero, which gives a zero-size collider centred
			// on the world origin mapped into local space.
			thisBoxCollider.center = transform.InverseTransformPoint(Vector3.Lerp(min, max, 0.5f));
			thisBoxCollider.size = max-min;
		}
	}
}
