/*
 * Supplies textures by index, plus frame count, timestamp and vertical-flip need.
 */
using UnityEngine;

namespace RenderHeads.Media.AVProVideo
{
	public interface IMediaProducer
	{
		Texture GetTexture(int index = 0);

		int GetTextureFrameCount();

		long GetTextureTimeStamp();

		bool RequiresVerticalFlip();
	}
}
