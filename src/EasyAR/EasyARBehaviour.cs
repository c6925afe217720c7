/*
 * Holds the EasyAR key. On Awake it publishes itself as the static instance and starts the engine
 * through ARBuilder, first with InitializeEasyAR and then with EasyBuild. OnApplicationQuit
 * forwards the quit to Engine.
 */
using UnityEngine;
using UnityEngine.Serialization;

namespace EasyAR
{
    /// <summary>
    /// This script must be attach on a game-object and define as first sibling object of all EasyAR scripts. Only one object in one scene has this script attached.
    /// </summary>
    public class EasyARBehaviour : MonoBehaviour
    {
        [TextArea(1, 10)]
        public string Key;
        internal bool initialized = false;
		public static EasyARBehaviour instance;

        virtual internal void Awake()
        {
			instance = this;
            //EasyAR engine is initialized when app start up (before scene load). Only one script who needs this should do this, unless engine life cycle is managed manually.
            Initialize();
        }

        virtual protected void OnApplicationQuit()
        {
            Engine.OnApplicationQuit();
        }

        ///<summary>
        /// Initialize EasyAR, ensure EasyAR is initialzied before using any EasyAR API or component.
        ///</summary>
        public void Initialize()
        {
            if (initialized)
            {
                return;
            }
            // The flag is set before the build, so a failed EasyBuild is only logged and later
            // Initialize calls return without retrying.
            initialized = true;
            ARBuilder.Instance.InitializeEasyAR(Key);
            if (!ARBuilder.Instance.EasyBuild())
            {
                Debug.LogError("fail to build AR");
            }
        }

       
        
    }
    
}
