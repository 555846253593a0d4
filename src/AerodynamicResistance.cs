using UnityEngine;
public class AerodynamicResistance : MonoBehaviour
{
    const float rho = 1.2041f; // Air Density
    public float Cx = 0.3f; // Shape Coefficient
    public float Area = 1.858f; // frontal Area of your vehicle
    public float dragForce;
    Rigidbody body;
    void Start()
    {
        body = rigidbody;
    }

    void FixedUpdate()
    {
        // Below a squared speed of 0.001 (about 0.03 m/s), drag is set to zero.
        if (body.velocity.sqrMagnitude <= 0.001f)
        {
            dragForce = 0;
        }
        else
        {
            // Drag equation 0.5 * Cx * Area * rho * v²; at 10 m/s this gives 0.5 * 0.3 * 1.858 *
            // 1.2041 * 100 ≈ 33.6 N.
            dragForce = 0.5f * Cx * Area * rho * body.velocity.sqrMagnitude;
        }
        // Applied against the velocity direction, so drag only slows the body and never turns it.
        body.AddForce(-dragForce * body.velocity.normalized);
    }
}
