// Stand-in for the engine's input: keys, mouse and touches given by the host for one frame, and the
// device's location service, on when the setting LOCATION="lat,lng" is there.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
    /// <summary>
    /// Only four keys, numbered 0 to 3, unlike Unity's KeyCode values such as Escape = 27.
    /// </summary>
    public enum KeyCode { None, Escape, Return, Space }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    /// <summary>
    /// Holds only fingerId, position and phase; Unity's Touch also carries deltaPosition, tapCount
    /// and more.
    /// </summary>
    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public TouchPhase phase;
    }

    public enum LocationServiceStatus { Stopped, Initializing, Running, Failed }

    public struct LocationInfo
    {
        public float latitude;
        public float longitude;
    }

    public class LocationService
    {
        LocationServiceStatus state = LocationServiceStatus.Stopped;
        float startTime;

        public bool isEnabledByUser
        {
            get { return !string.IsNullOrEmpty(Environment.GetEnvironmentVariable("LOCATION")); }
        }

        public void Start()
        {
            state = isEnabledByUser ? LocationServiceStatus.Initializing : LocationServiceStatus.Failed;
            startTime = Time.time;
        }

        public void Stop()
        {
            state = LocationServiceStatus.Stopped;
        }

        // Initializing for half a second after Start, then Running, or Failed when the setting
        // isn't a position.
        public LocationServiceStatus status
        {
            get
            {
                if (state == LocationServiceStatus.Initializing && Time.time - startTime >= 0.5f)
                {
                    LocationInfo info;
                    state = TryRead(out info) ? LocationServiceStatus.Running : LocationServiceStatus.Failed;
                }
                return state;
            }
        }

        public LocationInfo lastData
        {
            get
            {
                LocationInfo info;
                TryRead(out info);
                return info;
            }
        }

        static bool TryRead(out LocationInfo info)
        {
            info = new LocationInfo();
            string[] parts = (Environment.GetEnvironmentVariable("LOCATION") ?? string.Empty).Split(',');
            return parts.Length == 2
                && float.TryParse(parts[0], NumberStyles.Float, CultureInfo.InvariantCulture, out info.latitude)
                && float.TryParse(parts[1], NumberStyles.Float, CultureInfo.InvariantCulture, out info.longitude);
        }
    }

    public static class Input
    {
        static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        static bool mouseDown;
        static bool mouseUp;
        public static Vector3 mousePosition;
        public static Touch[] touches = new Touch[0];
        public static LocationService location = new LocationService();

        public static bool GetKeyDown(KeyCode key)
        {
            return keysDown.Contains(key);
        }

        public static bool GetMouseButtonDown(int button)
        {
            // Only the left button (0) is simulated, so buttons 1 and 2 always read false, unlike
            // Unity.
            return button == 0 && mouseDown;
        }

        public static bool GetMouseButtonUp(int button)
        {
            return button == 0 && mouseUp;
        }

        public static Touch GetTouch(int index)
        {
            return touches[index];
        }

        // The host's input for the next frame (stand-in API).
        public static void PressKey(KeyCode key)
        {
            keysDown.Add(key);
        }

        public static void PressMouse(Vector2 position)
        {
            mouseDown = true;
            mousePosition = position;
        }

        public static void ReleaseMouse(Vector2 position)
        {
            mouseUp = true;
            mousePosition = position;
        }

        public static void SetTouches(params Touch[] frameTouches)
        {
            touches = frameTouches;
        }

        internal static void EndFrame()
        {
            keysDown.Clear();
            mouseDown = false;
            mouseUp = false;
            touches = new Touch[0];
        }

        internal static void Reset()
        {
            EndFrame();
            location = new LocationService();
        }
    }
}
