using UnityEngine;

[RequireComponent(typeof (Vehicle2D))]
public class V2DInputController : MonoBehaviour {
    // True while the truck touches the ground.
    public static bool IsGrounded;
    Vehicle2D vehicle;

    void Start () {
        vehicle = GetComponent<Vehicle2D>();
    }

    void Update () {
        float power = Input.GetAxis("Horizontal");
        vehicle.SetTorque(power);
        vehicle.SetTilt(power);
        if (Input.GetKey(KeyCode.Space))
        {
            vehicle.StepOnBrake();
        }
        else
        {
            vehicle.ReleaseWheels();
        }
    }

    void OnCollisionStay (Collision collision) {
        IsGrounded = true;
    }

    void OnCollisionExit (Collision collision) {
        IsGrounded = false;
    }
}
