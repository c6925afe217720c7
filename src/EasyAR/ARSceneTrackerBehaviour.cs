using UnityEngine;

namespace EasyAR
{
    /// <summary>
    /// This script must be attach on a game-object in scene and define as last sibling object of DefaultEasyARArchitecture script (must no other sibling script with order larger than DefaultEasyARArchitecture). A good practice is attach this script on the root-level object of a scene and don't attach any other script on this object.
    /// </summary>
    public class ARSceneTrackerBehaviour : ARSceneTrackerBaseBehaviour
    {
        
    }
}
