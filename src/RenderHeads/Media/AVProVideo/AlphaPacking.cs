/*
 * Alpha packing layout choices: none, top-bottom or left-right.
 */
namespace RenderHeads.Media.AVProVideo
{
	public enum AlphaPacking
	{
		None,
		TopBottom,
		LeftRight
	}
}
