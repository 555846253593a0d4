/*
 * Fades a sliced sprite from transparent toward maxAlpha each frame, and after Hide fades it back
 * down and destroys its game object.
 */
using UnityEngine;

public class DarkBG : MonoBehaviour 
{
	UISlicedSprite sprite;
	
	public float maxAlpha = 0.7f;
	
	public float speed = 1f;
	
	bool isGrowDark = true;
	
	// Use this for initialization
	void Start () 
	{
		sprite = GetComponent<UISlicedSprite>();
		sprite.alpha = 0;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (sprite.alpha < maxAlpha && isGrowDark)
		{
			sprite.alpha = Mathf.Lerp(sprite.alpha, maxAlpha, Time.deltaTime*speed);
		}
		
		if (!isGrowDark)
		{
			sprite.alpha = Mathf.Lerp (sprite.alpha, 0, Time.deltaTime*speed);
			// Lerp only approaches zero, so the object is destroyed once alpha drops to 0.1 rather
			// than at exact zero.
			if (sprite.alpha <= 0.1f)
			{
				Destroy(gameObject);
			}
		}
		
	}
	
	public void Hide()
	{
		isGrowDark = false;
	}
}
