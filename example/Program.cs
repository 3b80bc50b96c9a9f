// Plays BepInEx's and the game's part on the stand-ins in stubs/.
using System;
using raltalix.MRfixes;
using UnityEngine;
using Valve.VR;

// Passing exactly the one argument "legacy" turns the legacy mixed reality camera setting on, and
// any other arguments leave it off.
SteamVR_Settings.instance.legacyMixedRealityCamera = args is ["legacy"];
var root = Posed("SteamVR_ExternalCamera", null);
var offset = Posed("Offset", root);
// Controller and Offset are direct children of root, and Tracker sits one level lower under
// Offset, so the printout shows how far down poses are removed.
SteamVR_Behaviour_Pose[] prefab = [root, Posed("Controller", root), offset, Posed("Tracker", offset)];
Resources.registered["SteamVR_ExternalCamera"] = root.gameObject;

// The BepInEx object is active, so adding the plugin sends its Awake and OnEnable at once.
var plugin = new GameObject("BepInEx").AddComponent<Plugin>();
foreach (var pose in prefab)
    Console.WriteLine($"{pose.name} holds a pose: {pose.gameObject.GetComponent("SteamVR_Behaviour_Pose") != null}");
foreach (var path in new[] { "/actions/mixedreality/in/ExternalCamera", "/actions/default/in/Pose" })
{
    // Each pose gets its action path and OnAfterDeserialize before SetActive, so OnEnable runs
    // with the action already in place.
    var pose = Posed(path, null);
    pose.poseAction = new() { path = path };
    ((ISerializationCallbackReceiver)pose.poseAction).OnAfterDeserialize();
    pose.gameObject.SetActive(true);
    Console.WriteLine($"{path}: deserialised {pose.poseAction.deserialised}, input source {pose.inputSource}");
}
// In the stub, Destroy removes the plugin and sends OnDestroy at once.
UnityEngine.Object.Destroy(plugin);

static SteamVR_Behaviour_Pose Posed(string name, SteamVR_Behaviour_Pose parent)
{
    var gameObject = new GameObject(name);
    gameObject.SetActive(false);
    gameObject.transform.SetParent(parent?.gameObject.transform);
    return gameObject.AddComponent<SteamVR_Behaviour_Pose>();
}
