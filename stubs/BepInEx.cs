// Stand-in for the BepInEx plugin loader, and for HarmonyX's UnpatchSelf (this Harmony Id's patches).
using System;
using System.Reflection;

namespace BepInEx
{
    public class BepInPlugin(string GUID, string Name, string Version) : Attribute
    {
        public string Name = Name;
    }

    public class BaseUnityPlugin : UnityEngine.MonoBehaviour
    {
        protected Logging.ManualLogSource Logger { get; }

        protected BaseUnityPlugin() => Logger = new(GetType().GetCustomAttribute<BepInPlugin>().Name);
    }
}

namespace BepInEx.Logging
{
    public class ManualLogSource(string sourceName)
    {
        /// <summary>
        /// Writes straight to the console here, while BepInEx hands entries to its log listeners.
        /// </summary>
        public void LogInfo(object data) => Console.WriteLine($"[Info: {sourceName}] {data}");
    }
}

namespace HarmonyLib
{
    public static class HarmonyXExtensions
    {
        public static void UnpatchSelf(this Harmony harmony) => harmony.UnpatchAll(harmony.Id);
    }
}
