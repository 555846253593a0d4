/*
 * Draws skid marks under a networked car's wheels while its skid intensity is above zero. Each
 * wheel's marks are chained through the index returned by the shared Skidmarks component, and all
 * indices are reset when skidding stops. Intensity comes from SetIntensity on the owning client
 * and is streamed through Photon to the other copies, so they draw the same marks. In optimized
 * mode only the rear wheels are marked.
 */
using UnityEngine;

public class CarSkidmarks : Photon.MonoBehaviour
{
	public Skidmarks skidmarks;
	public ParticleSystem skidsmoke;
	public WheelRaycast wheel;

	/// <summary>
	/// -1 is the value written when skidding stops; each AddSkidMark result is passed back on the
	/// next call for the same wheel.
	/// </summary>
	private int skidIndexRL = -1;
	private int skidIndexRR = -1;
	private int skidIndexFL = -1;
	private int skidIndexFR = -1;
	public float skidIntencity;
	public bool forceShowSkids = false;

	public Transform wheelRL,wheelRR, wheelFL,wheelFR;
	private bool isOptimized;

	void Start()
	{
		GameObject skidmarksObject = GameObject.FindGameObjectWithTag("Skidmarks");

		if (skidmarksObject != null)
		{
			skidmarks = (Skidmarks)skidmarksObject.GetComponent(typeof(Skidmarks));
		}
	}

	void Update()
	{
		if (skidIntencity > 0)
		{
			skidIndexRL = skidmarks.AddSkidMark(wheelRL.position, Vector3.up, skidIntencity, .25f,skidIndexRL);
			skidIndexRR = skidmarks.AddSkidMark(wheelRR.position, Vector3.up, skidIntencity, .25f,skidIndexRR);
			if(!isOptimized)
			{
				skidIndexFL = skidmarks.AddSkidMark(wheelFL.position, Vector3.up, skidIntencity, .25f,skidIndexFL);
				skidIndexFR = skidmarks.AddSkidMark(wheelFR.position, Vector3.up, skidIntencity, .25f,skidIndexFR);
			}
		}
		else
		{
			StopSkidmarks();
		}
	}

	public void SetOptimization(bool isOn)
	{
		isOptimized = isOn;
	}

	public void SetIntensity(float intensity)
	{
		skidIntencity = forceShowSkids ? 1 : intensity;
	}
	
	private void StopSkidmarks()
	{
		skidIndexFL = skidIndexFR = skidIndexRL = skidIndexRR = -1;
	}
	
	public void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
	{
		if (stream.isReading)
		{
			skidIntencity = (float)stream.ReceiveNext();
		}
		else
		{
			stream.SendNext(skidIntencity);
		}
	}
}
