public class Controller_StaticValues {
    public static bool showAd;
}
