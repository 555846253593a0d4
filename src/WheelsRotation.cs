/*
 * Once a customizable car's parts are loaded, attaches a WheelAlignment to each wheel model and
 * links it to PlayerCar2's matching wheel collider by the parent's name. It then pairs each wheel
 * with the brake that shares its parent. The component stays disabled until this setup runs,
 * either directly in Start or from the customizer's OnAllPartsLoaded event.
 */
using UnityEngine;

public class WheelsRotation : MonoBehaviour
{
  public GameObject slipPrefab;
  public CarVisualPartsCustomization customizator;
  public PlayerCar2 car;
  
  public CarModeSwitcher mode;

  private void Start()
  {
    // Kept disabled until InitWheelsTransform re-enables it at the end.
    enabled = false;
    if (customizator.IsAllPartsLoaded())
    {
      InitWheelsTransform();
    }
    else
    {
      customizator.OnAllPartsLoaded += InitWheelsTransform;
    }
  }

  private void OnDestroy()
  {
    if (customizator != null)
    {
      customizator.OnAllPartsLoaded -= InitWheelsTransform;
    }
  }

  protected virtual void InitWheelsTransform()
  {
    GameObject[] wheels = customizator.GetWheels();

    for (int ictr = 0; ictr < wheels.Length; ictr++)
    {
      var wheel = wheels[ictr];
      // A null wheel is logged and skipped, and the remaining wheels are still set up.
      if (wheel == null)
      {
        RacingLog.LogError("Wheel " + ictr + " is null on frame " + Time.frameCount + " on car " + name);
        continue;
      }

      WheelAlignment alignment = wheels[ictr].AddComponent<WheelAlignment>();
      string parent = wheel.transform.parent.name;
      // Names are tested in the order rr, rl, fl, and any other parent name falls back to front
      // right; left wheels are flipped.
      if (parent.Contains("rr"))
      {
        alignment.CorrespondingCollider = car.BackRightWheel;
      }
      else if (parent.Contains("rl"))
      {
        alignment.CorrespondingCollider = car.BackLeftWheel;
        alignment.flip = true;
      }
      else if (parent.Contains("fl"))
      {
        alignment.CorrespondingCollider = car.FrontLeftWheel;
        alignment.flip = true;
      }
      else
      {
        alignment.CorrespondingCollider = car.FrontRightWheel;
      }

      AddWheelBrakePair(wheel);
      alignment.SlipPrefab = slipPrefab;
    }

    enabled = true;
  }

  /// <summary>
  /// Only the first brake with the same parent gets a WheelBrakePair, and a wheel with no matching
  /// brake gets none.
  /// </summary>
  protected void AddWheelBrakePair(GameObject wheel)
  {
    Transform wheelParent = wheel.transform.parent;
    foreach (GameObject brake in customizator.GetBrakes())
    {
      if (brake != null && brake.transform.parent == wheelParent)
      {
        WheelBrakePair pair = brake.AddComponent<WheelBrakePair>();
        pair.Init(wheel.transform, brake.transform);
        break;
      }
    }
  }
}
