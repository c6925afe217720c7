// Stand-in for the engine's textures, sprites, renderers, colliders, camera, audio and video
// player. Textures keep the image bytes; nothing is drawn or decoded.
using System;
using System.IO;

namespace UnityEngine
{
    public class Texture : Object
    {
        public int width;
        public int height;
    }

    public class Texture2D : Texture
    {
        byte[] data = new byte[0];

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        // Keeps the bytes and reads width and height from a PNG header.
        public bool LoadImage(byte[] bytes)
        {
            // JPEG bytes, which Unity's LoadImage also accepts, give false here, and only the PNG
            // letters are checked, not the whole signature.
            if (bytes == null || bytes.Length < 24 || bytes[1] != 'P' || bytes[2] != 'N' || bytes[3] != 'G')
            {
                return false;
            }
            data = bytes;
            width = (bytes[16] << 24) | (bytes[17] << 16) | (bytes[18] << 8) | bytes[19];
            height = (bytes[20] << 24) | (bytes[21] << 16) | (bytes[22] << 8) | bytes[23];
            return true;
        }

        /// <summary>
        /// Returns the loaded bytes unchanged, or an empty array if nothing was loaded; Unity
        /// encodes the pixels.
        /// </summary>
        public byte[] EncodeToPNG()
        {
            return data;
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture;
        public Rect rect;

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            Sprite sprite = new Sprite();
            sprite.texture = texture;
            sprite.rect = rect;
            return sprite;
        }
    }

    public class Material : Object
    {
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material;
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class BoxCollider : Collider
    {
    }

    public class Camera : Behaviour
    {
        public static Camera main
        {
            // Any Camera is returned, whatever its tag; Unity picks an enabled camera tagged
            // MainCamera.
            get { return FindObjectOfType<Camera>(); }
        }
    }

    public class AudioSource : Behaviour
    {
        public bool mute;
    }
}

namespace UnityEngine.Video
{
    public enum VideoRenderMode { CameraFarPlane, CameraNearPlane, RenderTexture, MaterialOverride, APIOnly }

    public enum VideoAspectRatio { NoScaling, FitVertically, FitHorizontally, FitInside, FitOutside, Stretch }

    public class VideoClip : Object
    {
    }

    // Decodes nothing: it is prepared once the file at url exists (or a clip is set) and keeps its
    // play state.
    public class VideoPlayer : Behaviour
    {
        public string url;
        public VideoClip clip;
        public bool playOnAwake = true;
        public VideoRenderMode renderMode = VideoRenderMode.MaterialOverride;
        public VideoAspectRatio aspectRatio = VideoAspectRatio.FitHorizontally;
        public Camera targetCamera;
        bool playing;

        public bool isPrepared
        {
            get { return clip != null || (!string.IsNullOrEmpty(url) && File.Exists(url)); }
        }

        public bool isPlaying
        {
            get { return playing && isPrepared; }
        }

        public void Play()
        {
            playing = true;
        }

        public void Pause()
        {
            playing = false;
        }

        public void Stop()
        {
            playing = false;
        }
    }
}
