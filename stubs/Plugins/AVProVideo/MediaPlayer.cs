// Stand-in for the AVPro Video library (RenderHeads.Media.AVProVideo.MediaPlayer): video playback is not
// rebuilt; the player holds which video is open and whether it plays.
using System;
using System.IO;
using UnityEngine;

namespace RenderHeads.Media.AVProVideo
{
    public class MediaPlayer : MonoBehaviour
    {
        public enum FileLocation { AbsolutePathOrURL }

        public string VideoPath { get; private set; }
        public bool VideoOpened { get; private set; }
        public bool IsPlaying { get; private set; }

        // A local path (not http or https; a file:// prefix is stripped) must name an existing file.
        public bool OpenVideoFromFile(FileLocation location, string path, bool autoPlay = true)
        {
            CloseVideo();
            VideoPath = path;
            string local = path.StartsWith("file://", StringComparison.OrdinalIgnoreCase) ? path.Substring(7) : path;
            bool remote = path.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || path.StartsWith("https://", StringComparison.OrdinalIgnoreCase);
            if (!remote && !File.Exists(local))
            {
                Debug.LogError("[AVProVideo] file not found: " + local);
                return false;
            }
            VideoOpened = true;
            IsPlaying = autoPlay;
            return true;
        }

        public void Play()
        {
            if (VideoOpened)
                IsPlaying = true;
        }

        public void CloseVideo()
        {
            VideoOpened = false;
            IsPlaying = false;
        }
    }
}
