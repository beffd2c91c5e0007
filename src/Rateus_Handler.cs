using UnityEngine;

public class Rateus_Handler : MonoBehaviour {
    public GameObject rate_prompt;

    // Asks the player to rate the game, unless they already have.
    public void Rate_us_check () {
        if (PlayerPrefs.GetInt("isRated") != 1)
        {
            NGUITools.SetActive(rate_prompt, true);
        }
    }

    public void rate_us () {
        PlayerPrefs.SetInt("isRated", 1);
        NGUITools.SetActive(rate_prompt, false);
        Application.OpenURL("market://details?id=" + gamelogic_engine.AppID);
    }
}
