/*
 * Speedometer needle: it stays disabled until Main reports the player, then each frame turns the
 * pointer by the car Rigidbody's speed in km/h.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpeedometerHUD : BaseDashboardHUD
{
    private Rigidbody car;

    void Start()
    {
        Main.instance.OnPlayerSet += Init;
        enabled = false;
    }

    void OnDestroy()
    {
        Main.instance.OnPlayerSet -= Init;
    }

    void Update()
    {
        if( car != null )
        {
            // Metres per second times 3.6 gives km/h, so 25 m/s reads 90.
            RotatePointer( car.velocity.magnitude * 3.6f );
        }
    }

    void Init( GameObject player )
    {
        car = player.GetComponent<Rigidbody>();
        enabled = true;
    }
}
