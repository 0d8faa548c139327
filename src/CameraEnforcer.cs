/*
 * At start, disables every Camera in the scene, inactive ones included, except this GameObject's
 * own.
 */
using UnityEngine;

public class CameraEnforcer : MonoBehaviour
{
    void Start()
    {
        var allCameras = FindObjectsOfType<Camera>(true); // include inactive
        foreach (Camera cam in allCameras)
        {
            if (cam != GetComponent<Camera>())
                cam.enabled = false;
        }
    }
}
