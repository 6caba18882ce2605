/*
 * Stereo packing layout choices: none, top-bottom or left-right.
 */
namespace RenderHeads.Media.AVProVideo
{
	public enum StereoPacking
	{
		None,
		TopBottom,
		LeftRight
	}
}
