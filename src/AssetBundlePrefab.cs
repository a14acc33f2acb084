/*
 * On awake, deactivates each listed object and its children, so they start hidden whatever their
 * saved state.
 */
using System.Collections.Generic;
using UnityEngine;

public class AssetBundlePrefab : MonoBehaviour
{
    public List<GameObject> m_InactiveObjects;

    void Awake()
    {
        foreach(var inactiveObject in m_InactiveObjects)
        {
            GameObjectPre4Support.SetActiveRecursivelyPre4(inactiveObject, false);
        }
    }
}
