/*
 * Moves Main's car camera to this object's position and rotation on Start, or when Init is called
 * again, if Main.instance exists.
 */
using UnityEngine;

public class CameraAligner : MonoBehaviour
{
	void Start()
    {
        Init();
    }

    public void Init()
    {
        if (Main.instance != null)
        {
            Main.instance.carCamera.transform.position = this.transform.position;
            Main.instance.carCamera.transform.rotation = this.transform.rotation;
        }
    }
}
