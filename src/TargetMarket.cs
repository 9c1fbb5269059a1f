/// <summary>
/// The store a build is made for.
/// </summary>
public enum TargetMarket {
    GooglePlay,
    AppStore,
    Amazon
}
