/*
 * Enums for stream kinds: adaptive type, audio codec and video format, with None or Unknown
 * fallbacks.
 */
using UnityEngine;

namespace YoutubeLight
{
    public enum AdaptiveType
    {
        None, Audio, Video
    }
    public enum AudioType
    {
		Aac,
        Mp3,
        Vorbis,
        Unknown
    }
    public enum VideoType
    {
        Mobile,
        Flash,
        Mp4,
        WebM,
        Unknown
    }
}
