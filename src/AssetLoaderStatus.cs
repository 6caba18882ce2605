/// <summary>
/// Loader activity with exactly two states: idle or currently loading.
/// </summary>
public enum AssetLoaderStatus
{
    Idle,
    Loading,
}
