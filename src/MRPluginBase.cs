/*
 * Loads the external camera prefab at plugin start, destroys the pose behaviour components on its
 * direct children, then logs which mixed reality tracking mode the SteamVR settings select. Two
 * Harmony prefixes, applied in Awake and removed in OnDestroy, route camera pose behaviours to the
 * camera input source and stop external camera pose actions from deserialising.
 */
using System;
using System.Linq;
using System.Reflection;
using BepInEx;
using Valve.VR;
using UnityEngine;
using HarmonyLib;

namespace raltalix.MRfixes
{
    [BepInPlugin(MyPluginInfo.PLUGIN_GUID, MyPluginInfo.PLUGIN_NAME, MyPluginInfo.PLUGIN_VERSION)]
    public class Plugin : BaseUnityPlugin
    {
        /// <summary>
        /// Type names matched by string through GetComponent; adding a name here extends the
        /// removal to that component type.
        /// </summary>
        static private string[] removeComponents = new[] {"SteamVR_Behaviour_Pose"};
        internal static BepInEx.Logging.ManualLogSource Logger;
        internal Harmony harmony;

        private void Awake()
        {
            Logger = base.Logger;
            harmony = new Harmony(MyPluginInfo.PLUGIN_GUID);
            Logger.LogInfo($"Patching...");
            // Applies each HarmonyPatch-attributed class in this assembly, PatchBP and PatchAP.
            harmony.PatchAll(Assembly.GetExecutingAssembly());
            Logger.LogInfo($"Patched!");

            Logger.LogInfo($"Loading Prefab");
            var cameraPrefab = Resources.Load<GameObject>("SteamVR_ExternalCamera");
            if (cameraPrefab != null)
            {
                Logger.LogInfo($"Prefab Instance ID: {cameraPrefab.GetInstanceID()}");
                // Only direct children are scanned; components on deeper descendants or on the
                // prefab root stay in place.
                for (var i = 0; i < cameraPrefab.transform.childCount; i++)
                {
                    var tracker = cameraPrefab.transform.GetChild(i).gameObject;
                    foreach (var componentType in removeComponents)
                    {
                        var component = tracker.GetComponent(componentType);
                        if (component != null)
                        {
                            Logger.LogInfo($"Found '{componentType}' on '{tracker.name}', destroying.");
                            Destroy(component);
                        }
                    }
                }
            }

            if (SteamVR_Settings.instance.legacyMixedRealityCamera)
            {
                //Not Fixed
                Logger.LogInfo($"Game is using legacy mixed reality tracking. That means the third controller/tracker.");
            }
            else
            {
                //Should be fixed.
                Logger.LogInfo($"Game is using action/pose-based mixed reality tracking.");
            }


            Logger.LogInfo($"Plugin {MyPluginInfo.PLUGIN_GUID} is loaded!");
        }

        private void OnDestroy()
        {
            // Removes only the patches registered under this plugin's GUID.
            harmony.UnpatchSelf();
            Logger.LogInfo($"Removed Patches");
        }
    }

    [HarmonyPatch(typeof(SteamVR_Behaviour_Pose),"OnEnable")]
    class PatchBP
    {
        static void Prefix(SteamVR_Behaviour_Pose __instance)
        {
            Plugin.Logger.LogInfo($"BehaviourPose OnEnable:" + __instance.name);
            // Case-insensitive substring test, so any pose action path containing ExternalCamera
            // in any casing is redirected; as a prefix this takes effect before the original
            // OnEnable runs.
            if (__instance.poseAction.GetPath().ToLower().Contains("externalcamera"))
            {
                __instance.inputSource = SteamVR_Input_Sources.Camera;
            }
        }
    }

    [HarmonyPatch(typeof(SteamVR_Action_Pose), "UnityEngine.ISerializationCallbackReceiver.OnAfterDeserialize")]
    class PatchAP
    {
        static bool Prefix(SteamVR_Action_Pose __instance)
        {
            Plugin.Logger.LogInfo($"Deserialised ActionPath: " + __instance.GetPath());
            if (__instance.GetPath().ToLower().Contains("externalcamera"))
            {
                // Returning false makes Harmony skip the original OnAfterDeserialize for external
                // camera actions; other paths fall through to it.
                return false;
            }
            return true;
        }
    }
}
