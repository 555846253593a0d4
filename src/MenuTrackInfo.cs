/*
 * Component whose Start and Update are empty, so it has no behaviour of its own.
 */
using UnityEngine;
using S;

public class MenuTrackInfo : MonoBehaviour 
{
	void Start () 
	{
	
	}
	
	void Update () 
	{
	
	}
}
