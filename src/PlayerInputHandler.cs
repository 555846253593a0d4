/*
 * Each physics step reads the input axes and the on-screen CarControls, writes throttle, brake,
 * handbrake and steering into the car's ICar, and starts or stops nitro. Throttle and brake are
 * on/off while steering stays analog. Touch buttons are applied last, so a pressed button
 * overrides the axis value.
 */
using UnityEngine;

public class PlayerInputHandler : MonoBehaviour
{
  public ICar car;
  public CarControls touchCarControls;

  public CarNitro nitro;

  public float axisDeadZone = 0.1f;
  [System.NonSerialized]
  private bool autoGas = true;

  private void Start()
  {
    // On Android and iPhone a throttle axis at rest counts as full throttle.
    autoGas = Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer; 
    car = GameObjectUtils.GetComponentByInterface<ICar>(gameObject);
    touchCarControls = GameObject.FindGameObjectWithTag("Main").GetComponent<CarControls>();

  }

  /// <summary>
  /// Disabling the component stops FixedUpdate from overwriting the values set here.
  /// </summary>
  public void BlockInput()
  {
    car.Accelarate = 0;
    car.Brake = 0;
    car.Handbrake = true;
    enabled = false;
  }

  void FixedUpdate()
  {
    float horizontal = Input.GetAxisRaw("Horizontal");
    float throttle = Input.GetAxis("Throttle");

    // Only a near-zero throttle becomes 1; a negative throttle still brakes.
    if (autoGas && BrasatecMath.IsEquals(throttle, 0, 0.001f))
    {
      throttle = 1;
    }

    car.Handbrake = Input.GetAxis("Jump") > 0;
    RacingLog.Log("car.Handbrake = " + car.Handbrake);
    if (throttle > axisDeadZone)
    { 
      car.Accelarate = 1f;
    }
    else
    {
      car.Accelarate = 0f;
    }

    if (throttle < -axisDeadZone)
    {
      car.Brake = 1f;
    }
    else
    { 
      car.Brake = 0f;
    }

    // Steering outside the dead zone passes through as an analog value; inside it, steering is 0.
    if (horizontal > axisDeadZone)
    {
      car.Steer = horizontal;
    }
    else if (horizontal < -axisDeadZone)
    {
      car.Steer = horizontal;
    }
    else
    {
      car.Steer = 0;
    }

    if (Input.GetAxis("Nitro") > 0)
    {
      nitro.TryToBoost();
    }
    else
    {
      nitro.TryToStop();
    }

    // Touch acceleration wins over touch brake, but it does not clear a brake already set from the
    // axis.
    if (touchCarControls.AccState)
    {
      car.Accelarate = 1f;
    }
    else if (touchCarControls.BrakeState)
    {
      car.Brake = 1f;
    }
    if (touchCarControls.LeftState)
    {
      car.Steer = -1f;
    }
    else if (touchCarControls.RightState)
    {
      car.Steer = 1f;
    }

  }
}
