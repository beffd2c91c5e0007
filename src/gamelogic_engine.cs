public class gamelogic_engine {
    // The game's id in the store, used in the share link.
    public static string AppID = "com.games.apps.main";
    // 1 while sound is on.
    public static int _CheckSound;
    // Runs ended; the full-screen ad service, not in this code, reads it.
    public static int show_fulladscounter;
}
