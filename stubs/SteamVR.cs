// Stand-in for the SteamVR Unity plugin (Valve.VR) that the game ships.
using UnityEngine;

namespace Valve.VR
{
    public class SteamVR_Settings
    {
        public static SteamVR_Settings instance = new();
        public bool legacyMixedRealityCamera;
    }

    public enum SteamVR_Input_Sources { Any, Camera }

    public class SteamVR_Action_Pose : ISerializationCallbackReceiver
    {
        public string path;
        public bool deserialised;
        public string GetPath() => path;
        void ISerializationCallbackReceiver.OnAfterDeserialize() => deserialised = true;
    }

    public class SteamVR_Behaviour_Pose : MonoBehaviour
    {
        public SteamVR_Action_Pose poseAction;
        public SteamVR_Input_Sources inputSource;
        /// <summary>
        /// This is empty here, while SteamVR's OnEnable initialises SteamVR and starts tracking the
        /// pose action.
        /// </summary>
        void OnEnable() { }
    }
}
