/*
 * Constant identity strings; the GUID also names the Harmony instance.
 */
namespace raltalix.MRfixes
{
    public static class MyPluginInfo
    {
        public const string PLUGIN_GUID = "moe.raltalix.TheLab.MRfixes";
        public const string PLUGIN_NAME = "Mixed Reality Fixes";
        public const string PLUGIN_VERSION = "0.1.0";

    }
}
