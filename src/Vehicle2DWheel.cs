using UnityEngine;

[RequireComponent(typeof (Rigidbody))]
public class Vehicle2DWheel : MonoBehaviour {
    bool isLocked;

    public Rigidbody physics {
        get { return rigidbody; }
    }

    // The wheel's grip: the friction of its collider's material.
    public float tenacity {
        get { return GetComponent<Collider>().material.dynamicFriction; }
        set {
            PhysicMaterial material = GetComponent<Collider>().material;
            material.dynamicFriction = value;
            material.staticFriction = value;
        }
    }

    // Called by the vehicle on each physics step. A locked wheel is held still.
    public void SetTorgue (float torque) {
        if (isLocked)
        {
            physics.angularVelocity = Vector3.zero;
        }
        else
        {
            physics.AddTorque(Vector3.back * torque);
        }
    }

    public void Lock () {
        isLocked = true;
        physics.angularVelocity = Vector3.zero;
    }

    public void Release () {
        isLocked = false;
    }
}
