/// <summary>
/// Build settings: the market the build targets, the app's id and where the remote config is asked for.
/// </summary>
public class Settings {

    public static Settings instance = new Settings();

    public TargetMarket target = TargetMarket.GooglePlay;
    public string sku = "com.momo.five";
    public string configURL = "https://config.example/config/app.php";
}
