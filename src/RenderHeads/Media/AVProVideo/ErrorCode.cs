/*
 * Media error codes; None stays 0 while LoadFailed is fixed at 100.
 */
namespace RenderHeads.Media.AVProVideo
{
	public enum ErrorCode
	{
		None,
		LoadFailed = 100
	}
}
