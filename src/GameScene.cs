/*
 * Turns off the camera named MainCamera while this object exists and turns it back on when it is
 * destroyed.
 */
using UnityEngine;
using TelraTia.Extensions;

public class GameScene : MonoBehaviour
{
    void Awake()
    {
        CameraManager.Instance["MainCamera"].enabled = false;
    }

    void Start()
    {
    }

    void OnDestroy()
    {
        CameraManager.Instance["MainCamera"].enabled = true;
    }
}
