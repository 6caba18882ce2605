/// <summary>
/// Display state of an asset: nothing shown, still loading, or failed.
/// </summary>
public enum AssetDisplayStatus
{
    None,
    Loading,
    Failed,
}
