using UnityEngine;

namespace EasyAR
{
    /// <summary>
    /// This script must be attach on a game-object in scene and define as first sibling object of DefaultEasyARArchitecture script (must no other sibling script with order smaller than DefaultEasyARArchitecture). A good practice is attach this script on the root-level object of a scene and don't attach any other script on this object.
    /// </summary>
    public class ARSceneBehaviour : ARSceneBaseBehaviour
    {
        
    }
}
