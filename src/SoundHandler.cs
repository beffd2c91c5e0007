using UnityEngine;

public class SoundHandler : MonoBehaviour {
    // Set by the scripts; each frame the matching sound plays if sound is on, and the flag clears.
    public static bool isButtonClick;
    public static bool isPlayButtonClick;
    public static bool isboostClick;
    public static bool isPlayerDeath;

    public AudioSource buttonClick_sound;
    public AudioSource playButtonClick_sound;
    public AudioSource boostClick_sound;
    public AudioSource playerDeath_sound;

    void Start () {
        // Sound stays as the player left it.
        gamelogic_engine._CheckSound = PlayerPrefs.GetInt("muzic");
    }

    void Update () {
        isButtonClick = play(isButtonClick, buttonClick_sound);
        isPlayButtonClick = play(isPlayButtonClick, playButtonClick_sound);
        isboostClick = play(isboostClick, boostClick_sound);
        isPlayerDeath = play(isPlayerDeath, playerDeath_sound);
    }

    bool play(bool flag, AudioSource sound) {
        if (flag && gamelogic_engine._CheckSound == 1)
        {
            sound.Play();
        }
        return false;
    }
}
