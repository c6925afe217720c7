// Stand-in for the engine's application, screen, device, random, log and attribute types: what the
// app reads of the phone comes from settings (PERSISTENT_DATA_PATH, REACHABILITY).
using System;
using System.IO;

namespace UnityEngine
{
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation }

    public static class Application
    {
        /// <summary>
        /// With no PERSISTENT_DATA_PATH setting, a persistent folder under the working directory is
        /// used, and it is created on every read; Unity gives a fixed per-platform path.
        /// </summary>
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                {
                    path = Path.Combine(Directory.GetCurrentDirectory(), "persistent");
                }
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static NetworkReachability internetReachability
        {
            get
            {
                // Any other value, or no setting, reads as reachable over a local network.
                switch (Environment.GetEnvironmentVariable("REACHABILITY"))
                {
                    case "none": return NetworkReachability.NotReachable;
                    case "carrier": return NetworkReachability.ReachableViaCarrierDataNetwork;
                    default: return NetworkReachability.ReachableViaLocalAreaNetwork;
                }
            }
        }

        // The device's browser: prints the URL.
        public static void OpenURL(string url)
        {
            Debug.Log("OpenURL " + url);
        }

        // Ends the player's frame loop after the current frame and sends OnApplicationQuit.
        public static void Quit()
        {
            Player.quitRequested = true;
        }
    }

    public static class Screen
    {
        public static ScreenOrientation orientation = ScreenOrientation.Portrait;
    }

    public static class SystemInfo
    {
        /// <summary>
        /// Built from the host machine's name, so every run on one machine gets the same id.
        /// </summary>
        public static string deviceUniqueIdentifier
        {
            get { return Environment.MachineName.ToLowerInvariant() + "-device"; }
        }
    }

    public static class Random
    {
        static System.Random random = new System.Random();

        public static int Range(int min, int max)
        {
            return random.Next(min, max);
        }

        public static float Range(float min, float max)
        {
            return min + (float)random.NextDouble() * (max - min);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogWarning(object message)
        {
            Console.WriteLine("Warning: " + message);
        }

        public static void LogError(object message)
        {
            Console.WriteLine("Error: " + message);
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class TextAreaAttribute : Attribute
    {
        public TextAreaAttribute(int minLines, int maxLines)
        {
        }
    }
}

namespace UnityEngine.Serialization
{
    [AttributeUsage(AttributeTargets.Field)]
    public class FormerlySerializedAsAttribute : Attribute
    {
        public FormerlySerializedAsAttribute(string oldName)
        {
        }
    }
}
