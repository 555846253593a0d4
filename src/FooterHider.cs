/*
 * Catches the panel OnShow and OnHide messages without acting on them.
 */
using UnityEngine;


public class FooterHider : MonoBehaviour
{
	void OnShow() {
	}

	void OnHide() {
	}
}
