/*
 * Smooths the rigidbody's speed each physics step by lerping toward its current velocity
 * magnitude, exposed as a lagged Speed.
 */
using UnityEngine;


public class AverageSpeed : MonoBehaviour {
	
	public float AveragePeriod = 3f;
	private Rigidbody rb;
	private float speed;

	public float Speed
	{
		get {return speed;}
	}
	
	void Start(){
		rb = rigidbody;
	}
	
	void FixedUpdate(){
		speed = Mathf.Lerp(speed, rb.velocity.magnitude, Time.deltaTime * AveragePeriod);
	}
}
