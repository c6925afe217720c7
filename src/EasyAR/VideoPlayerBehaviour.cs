/*
 * Empty subclass that makes the video player base behaviour attachable.
 */
using UnityEngine;

namespace EasyAR
{
    public class VideoPlayerBehaviour : VideoPlayerBaseBehaviour
    {
        
    }
}
