using UnityEngine;

/// <summary>
/// The car in a drag race, driven by the gas, gear-up and nitro buttons. The gas spins the engine
/// up; each gear turns the revs into a road speed that the car reaches as fast as its grip lets
/// it (faster than that the wheels slip); a gear change drops the revs to the new gear. It shows
/// its state on the drag HUD.
/// </summary>
public class DragRacingCar : MonoBehaviour
{
	public float maxRpm = 7000f;

	public float idleRpm = 1000f;

	/// <summary>
	/// Revs per second gained with the gas held and lost without it.
	/// </summary>
	public float rpmRaise = 3000f;

	public float rpmFall = 4000f;

	/// <summary>
	/// Road speed (km/h) at maxRpm in each gear, the first gear first.
	/// </summary>
	public float[] gearMaxSpeeds = new float[] { 60f, 100f, 140f, 180f, 220f };

	/// <summary>
	/// Km/h per second the tyres can give; nitro multiplies it and the rev climb by nitroFactor.
	/// </summary>
	public float grip = 25f;

	public float nitroFactor = 1.5f;

	/// <summary>
	/// The shift lamps light one by one over the top lampRange share of the revs.
	/// </summary>
	public int lampCount = 5;

	public float lampRange = 0.3f;

	private CarNitro nitro;

	private DragRacingCarContext context;

	private bool isGasPressed;

	private float rpm;

	private int gear = 1;

	private float speedKmh;

	private void Start()
	{
		this.nitro = base.GetComponent<CarNitro>();
		this.rpm = this.idleRpm;
		this.context = IngameViewModel.instance.Context.DragRacingCar;
		this.context.MaxRpm = this.maxRpm;
	}

	/// <summary>
	/// Before the start the gas only revs the engine; the car stands still.
	/// </summary>
	private void Update()
	{
		float boost = this.nitro.IsActive ? this.nitroFactor : 1f;
		if (this.isGasPressed)
		{
			this.rpm = Mathf.Min(this.maxRpm, this.rpm + this.rpmRaise * boost * Time.deltaTime);
		}
		else
		{
			this.rpm = Mathf.Max(this.idleRpm, this.rpm - this.rpmFall * Time.deltaTime);
		}
		bool isWheelSlip = false;
		if (!Main.instance.raceController.IsDriveLocked)
		{
			float wheelSpeed = this.gearMaxSpeeds[this.gear - 1] * this.rpm / this.maxRpm;
			float maxChange = this.grip * boost * Time.deltaTime;
			isWheelSlip = wheelSpeed - this.speedKmh > maxChange;
			this.speedKmh = Mathf.Clamp(wheelSpeed, this.speedKmh - maxChange, this.speedKmh + maxChange);
			base.transform.position += base.transform.forward * this.speedKmh / 3.6f * Time.deltaTime;
		}
		this.context.SpeedKmh = this.speedKmh;
		this.context.Rpm = this.rpm;
		this.context.Gear = this.gear;
		this.context.RpmLampIndex = Mathf.Clamp(Mathf.FloorToInt((this.rpm / this.maxRpm - 1f + this.lampRange) / this.lampRange * this.lampCount), 0, this.lampCount);
		this.context.WheelSlip = isWheelSlip;
		this.context.IsHaveNitro = this.nitro.IsHaveNitro;
		this.context.NitroAmount = this.nitro.GetCurrentValueRestricted();
	}

	public void OnPressGas()
	{
		this.isGasPressed = true;
		this.context.IsGasWasPressed = true;
	}

	public void OnReleaseGas()
	{
		this.isGasPressed = false;
	}

	/// <summary>
	/// The road speed stays, so the revs drop to what it is in the new gear.
	/// </summary>
	public void OnPressGearUp()
	{
		if (this.gear >= this.gearMaxSpeeds.Length)
		{
			return;
		}
		this.gear++;
		this.rpm = Mathf.Clamp(this.speedKmh / this.gearMaxSpeeds[this.gear - 1] * this.maxRpm, this.idleRpm, this.maxRpm);
	}

	public void OnPressNitro()
	{
		this.nitro.TryToBoost();
	}
}
