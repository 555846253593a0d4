/*
 * Keeps the most recently awakened instance in a static field and clears it when that object is
 * destroyed.
 */
using UnityEngine;

public class MainMenuSingletons : MonoBehaviour
{
	public CarChangeAnimator carCloth;
	public static MainMenuSingletons	instance;

	void Awake()    
	{   
		instance = this;   
	}

	void OnDestroy()    
	{
		instance = null;    
	}
}
