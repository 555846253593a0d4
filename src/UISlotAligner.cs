/*
 * Every frame, moves each child to the world position of the slot with the same index, stopping
 * when either list runs out.
 */
using UnityEngine;

public class UISlotAligner : MonoBehaviour {

	public Transform[] slots;

	void Update()
	{
		Reposition ();
	}

	public void Reposition()
	{
		for(int i=0;i<slots.Length&&i<transform.childCount;i++)
		{		
			transform.GetChild(i).position = slots[i].position;
		}
	}
}
