/*
 * One timed text line in a log. It counts its lifetime each frame and, after timeLife seconds,
 * fades its Text out. It then destroys itself, reporting OnDie first. MoveUp slides it up with an
 * iTween value tween.
 */
using UnityEngine;
using System.Collections;

public class PickupLogItem : MonoBehaviour
{
	public System.Action<PickupLogItem> OnDie;
	UnityEngine.UI.Text label;
	/// <summary>
	/// Keeps growing after the fade starts; only isAlive stops a second fade from starting.
	/// </summary>
	private float lifeTimer = 0.0f;
	public float timeLife = 5.0f;
	private bool isAlive = true;
	
	void Awake()
	{
		label = GetComponent<UnityEngine.UI.Text>();
	}
	
	void Update()
	{
		lifeTimer += Time.deltaTime;
		if (isAlive)
		{
			if (lifeTimer >= timeLife)
			{
				FadeOut();
			}
		}
	}
	
	public void SetText(string msg)
	{
		label.text = msg;
	}
	
	public void MoveUp(int height)
	{
		Hashtable ht = new Hashtable();
		// Tweens from the current height to height units above it over 0.1 s, applied through
		// SetHeight.
		ht.Add("from", transform.localPosition.y);
		ht.Add("to", transform.localPosition.y + height);
		ht.Add("time", 0.1f);
		ht.Add("onupdate", "SetHeight");
        iTween.ValueTo(gameObject, ht);
	}
	
	void SetHeight(float val)
    {
        transform.localPosition = new Vector3(transform.localPosition.x, val, transform.localPosition.z);
    }
	
	private void FadeOut()
	{
		if (!isAlive) return;
		
		isAlive = false;
		Hashtable ht = new Hashtable();
		ht.Add("from", 1.0f);
		ht.Add("to", 0.0f);
		ht.Add("time", 0.5f);
		ht.Add("onupdate", "SetAlpha");
		// When the 0.5 s fade ends, iTween calls Die on this object.
		ht.Add("oncompletetarget", this.gameObject);
		ht.Add("oncomplete", "Die");
        iTween.ValueTo(gameObject, ht);
	}
	
	void SetAlpha(float val)
    {
		// Only the alpha changes; the label keeps its colour.
		label.color = new Color(label.color.r, label.color.g, label.color.b, val);
    }

	/// <summary>
	/// Reports OnDie and removes the item; the fade's end or PickupLog (when too many) calls it.
	/// </summary>
	public void Die()
	{
		isAlive = false;
		if (OnDie != null)
		{
			OnDie(this);
		}
		Destroy(gameObject);
	}
}
