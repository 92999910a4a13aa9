/*
 * Holds constant identifier, display name and version strings for the plugin.
 */
namespace Coolmod
{
    public static class MyPluginInfo
    {
        public const string PLUGIN_GUID = "ExampleMod";
        public const string PLUGIN_NAME = "ExampleMod";
        public const string PLUGIN_VERSION = "2.4.0";
    }
}
