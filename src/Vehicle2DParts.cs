using UnityEngine;

public class Vehicle2DParts : MonoBehaviour {
    public Vehicle2DWheel[] wheels;
}
