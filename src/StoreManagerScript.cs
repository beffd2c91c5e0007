using UnityEngine;

public class StoreManagerScript : MonoBehaviour {
    // The store page, not in this code, refreshes its values once when it opens.
    public static bool isOnceUpdateValue;
}
