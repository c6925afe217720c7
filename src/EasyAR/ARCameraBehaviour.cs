using UnityEngine;

namespace EasyAR
{
    /// <summary>
    /// This script must be attach on camera object and define as first sibling object of DefaultEasyARArchitecture script (must no other sibling script with order smaller than DefaultEasyARArchitecture)
    /// </summary>
    public class ARCameraBehaviour : ARCameraBaseBehaviour
    {
        
    }
}
