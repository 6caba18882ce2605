/// <summary>
/// Stages of downloading and unpacking an asset, plus a download error state.
/// </summary>
public enum AssetLoadStatus
{
    None,
    DownloadError,
    DownloadStart,
    DownloadFinish,
    UnpackStart,
    UnpackFinish,
}
