// Stand-in for the EasyAR engine: the base behaviours that src/EasyAR derives from, the engine's
// pause state, the builder (it checks no key) and the image tracker. The camera shows the marker
// that the host names; while the tracker tracks and the engine isn't paused, the image target for
// that id (one with no Name, a cloud-recognition target, takes any id) reports it found, once each
// time it comes into view.
using System;
using UnityEngine;

namespace EasyAR
{
    public static class Engine
    {
        internal static bool paused;
        internal static string markerInView;

        public static void Pause()
        {
            paused = true;
        }

        public static void Resume()
        {
            paused = false;
        }

        public static void OnApplicationQuit()
        {
            Debug.Log("EasyAR engine stopped");
        }

        // The camera now shows marker id, or nothing for null (stand-in API).
        public static void Show(string id)
        {
            markerInView = id;
            ImageTrackerBaseBehaviour.Lose();
        }

        internal static void Reset()
        {
            paused = false;
            markerInView = null;
        }
    }

    public class ARBuilder
    {
        public static readonly ARBuilder Instance = new ARBuilder();

        public void InitializeEasyAR(string key)
        {
            Debug.Log("EasyAR initialised");
        }

        public bool EasyBuild()
        {
            return true;
        }
    }

    public class ImageTrackerBaseBehaviour : MonoBehaviour
    {
        internal bool tracking;

        public void StartTrack()
        {
            tracking = true;
        }

        public void StopTrack()
        {
            tracking = false;
            Lose();
        }

        internal static void Lose()
        {
            foreach (ImageTargetBaseBehaviour target in ImageTargetBaseBehaviour.all)
            {
                target.found = false;
            }
        }

        void Update()
        {
            if (!tracking || Engine.paused || Engine.markerInView == null)
            {
                return;
            }
            foreach (ImageTargetBaseBehaviour target in ImageTargetBaseBehaviour.all.ToArray())
            {
                if (!target.found && target.gameObject.activeInHierarchy && (string.IsNullOrEmpty(target.Name) || target.Name == Engine.markerInView))
                {
                    target.Found(Engine.markerInView);
                }
            }
        }
    }

    public class ImageTargetBaseBehaviour : MonoBehaviour
    {
        internal static System.Collections.Generic.List<ImageTargetBaseBehaviour> all = new System.Collections.Generic.List<ImageTargetBaseBehaviour>();
        internal bool found;
        public string Name;
        public event Action<string> TargetFound;

        internal void Found(string id)
        {
            found = true;
            if (TargetFound != null)
            {
                TargetFound(id);
            }
        }

        void Awake()
        {
            all.RemoveAll(target => target == null);
            all.Add(this);
        }
    }

    public class ARCameraBaseBehaviour : MonoBehaviour
    {
    }

    public class ARSceneBaseBehaviour : MonoBehaviour
    {
    }

    public class ARSceneTrackerBaseBehaviour : MonoBehaviour
    {
    }

    public class CameraDeviceBaseBehaviour : MonoBehaviour
    {
    }

    public class CloudRecognizerBaseBehaviour : MonoBehaviour
    {
    }

    public class ObjectTargetBaseBehaviour : MonoBehaviour
    {
    }

    public class ObjectTrackerBaseBehaviour : MonoBehaviour
    {
    }

    public class QRCodeScannerBaseBehaviour : MonoBehaviour
    {
    }

    public class RealityPlaneBaseBehaviour : MonoBehaviour
    {
    }

    public class RecorderBaseBehaviour : MonoBehaviour
    {
    }

    public class RenderCameraBaseBehaviour : MonoBehaviour
    {
    }

    public class VideoPlayerBaseBehaviour : MonoBehaviour
    {
    }
}
