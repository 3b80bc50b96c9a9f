/*
 * Tests the plugin by building pose objects from the stub Unity and SteamVR types, starting the
 * plugin as a component of a fresh GameObject, and checking what has changed afterwards. Poses
 * start inactive and get their action and OnAfterDeserialize before activation, so their OnEnable
 * runs with the action path in place. Each test destroys its plugin. Resources.registered, the
 * SteamVR settings and Console output are static state that the tests share.
 */
using raltalix.MRfixes;
using UnityEngine;
using Valve.VR;
using Xunit;
using static Valve.VR.SteamVR_Input_Sources;
using Object = UnityEngine.Object;

public class PluginTests
{
    const string CameraPath = "/actions/mixedreality/in/ExternalCamera", HandPath = "/actions/default/in/Pose";

    static Plugin Start() => new GameObject("BepInEx").AddComponent<Plugin>();

    /// <summary>
    /// Because the object starts inactive, AddComponent sends no OnEnable, so the pose's OnEnable
    /// first runs when a caller activates it.
    /// </summary>
    static SteamVR_Behaviour_Pose Posed(SteamVR_Behaviour_Pose parent)
    {
        var gameObject = new GameObject("Tracker");
        gameObject.SetActive(false);
        gameObject.transform.SetParent(parent?.gameObject.transform);
        return gameObject.AddComponent<SteamVR_Behaviour_Pose>();
    }

    static bool HoldsPose(Component pose) => pose.gameObject.GetComponent("SteamVR_Behaviour_Pose") != null;

    /// <summary>
    /// The action is set and OnAfterDeserialize is called before activation. The method then
    /// returns the input source and whether OnAfterDeserialize marked the action.
    /// </summary>
    static (SteamVR_Input_Sources, bool) Use(string path)
    {
        var pose = Posed(null);
        pose.poseAction = new() { path = path };
        ((ISerializationCallbackReceiver)pose.poseAction).OnAfterDeserialize();
        pose.gameObject.SetActive(true);
        return (pose.inputSource, pose.poseAction.deserialised);
    }

    /// <summary>
    /// Redirects the console to capture what one start and destroy of the plugin prints under the
    /// given setting, because the stub logger writes through Console.
    /// </summary>
    static string Log(bool legacy)
    {
        var output = new System.IO.StringWriter();
        System.Console.SetOut(output);
        SteamVR_Settings.instance.legacyMixedRealityCamera = legacy;
        Object.Destroy(Start());
        return output.ToString();
    }

    [Fact]
    public void StartStripsPosesFromDirectChildrenOnly()
    {
        var root = Posed(null);
        var child = Posed(root);
        // The grandchild's parent is a second child of root, so it sits two levels below root and
        // is expected to keep its pose.
        var grandchild = Posed(Posed(root));
        Resources.registered["SteamVR_ExternalCamera"] = root.gameObject;
        Object.Destroy(Start());
        // Clearing the registration keeps this tree from reaching later tests that start the
        // plugin.
        Resources.registered.Clear();
        Assert.Equal((true, false, true), (HoldsPose(root), HoldsPose(child), HoldsPose(grandchild)));
    }

    [Fact]
    public void StartReportsTrackingMode()
    {
        Assert.Contains("legacy mixed reality", Log(true));
        Assert.Contains("action/pose-based", Log(false));
    }

    [Fact]
    public void ExternalCameraPoseGetsCameraSource()
    {
        var plugin = Start();
        // Only the camera action path gets the Camera source, and the hand path keeps the default
        // Any.
        Assert.Equal((Camera, Any), (Use(CameraPath).Item1, Use(HandPath).Item1));
        Object.Destroy(plugin);
    }

    [Fact]
    public void ExternalCameraActionSkipsDeserialising()
    {
        var plugin = Start();
        // The camera action stays unmarked, so its OnAfterDeserialize body did not run, while the
        // hand action is marked.
        Assert.Equal((false, true), (Use(CameraPath).Item2, Use(HandPath).Item2));
        Object.Destroy(plugin);
    }

    [Fact]
    public void DestroyedPluginLeavesOriginals()
    {
        Object.Destroy(Start());
        // Once the plugin is destroyed, the camera path gets the defaults again: source Any and
        // deserialised true.
        Assert.Equal((Any, true), Use(CameraPath));
    }
}
