/*
 * Turns the object each frame so it faces along the camera's back axis, with the camera's up as
 * its up.
 */
using UnityEngine;

public class BillboardBase : MonoBehaviour
{
    public Camera m_Camera;
    void Start()
    {
        m_Camera = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();
    }
    void Update()
    {
        transform.LookAt(transform.position + m_Camera.transform.rotation * Vector3.back, m_Camera.transform.rotation * Vector3.up);
    }
}
