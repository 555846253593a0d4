/*
 * On start, hands this car's nitro component to the scene's camera shake (with the car), nitro bar
 * and nitro button.
 */
using UnityEngine;

public class CarNitroViewConnector : MonoBehaviour
{
	public PlayerCar2 car;
	public CarNitro nitro;
	
    void Start()
    {	
		car = GetComponent<PlayerCar2>();
		nitro = GetComponent<CarNitro>();
		Main.instance.cameraNitroShake.SetTarget(nitro, car);
		Main.instance.nitroBar.SetTarget(nitro);
		Main.instance.nitroButton.SetTarget(nitro);
		
	}
}
