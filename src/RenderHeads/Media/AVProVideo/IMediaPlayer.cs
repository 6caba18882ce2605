/*
 * Minimal player contract: per-frame Update and Render calls, with no arguments.
 */
using UnityEngine;

namespace RenderHeads.Media.AVProVideo
{
	public interface IMediaPlayer
	{
		void		Update();

		void		Render();
	}
}
