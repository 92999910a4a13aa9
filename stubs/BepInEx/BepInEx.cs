// Stand-in for the mod loader (BepInEx): the plug-in attributes, the plug-in base class with its
// logger, the loader that starts plug-ins, and the one Harmony overload that only the loader's own
// Harmony build has.
using System;
using System.Collections.Generic;
using System.Reflection;
using BepInEx.Logging;
using HarmonyLib;
using UnityEngine;

namespace BepInEx
{
    [AttributeUsage(AttributeTargets.Class)]
    public class BepInPlugin : Attribute
    {
        public string GUID { get; }
        public string Name { get; }
        public string Version { get; }

        public BepInPlugin(string GUID, string Name, string Version)
        {
            this.GUID = GUID;
            this.Name = Name;
            this.Version = Version;
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class BepInDependency : Attribute
    {
        public enum DependencyFlags
        {
            HardDependency = 1,
            SoftDependency = 2
        }

        public string DependencyGUID { get; }
        public DependencyFlags Flags { get; }

        public BepInDependency(string guid, DependencyFlags flags)
        {
            DependencyGUID = guid;
            Flags = flags;
        }
    }

    public abstract class BaseUnityPlugin : MonoBehaviour
    {
        protected ManualLogSource Logger { get; }

        protected BaseUnityPlugin()
        {
            Logger = new ManualLogSource(GetType().GetCustomAttribute<BepInPlugin>()?.Name ?? GetType().Name);
        }
    }

    public class PluginInfo
    {
        public BepInPlugin Metadata { get; internal set; }
    }
}

namespace BepInEx.Logging
{
    public class ManualLogSource
    {
        private readonly string sourceName;

        public ManualLogSource(string sourceName) => this.sourceName = sourceName;

        public void LogInfo(object data) => Console.WriteLine($"[Info   :{sourceName}] {data}");

        public void LogError(object data) => Console.WriteLine($"[Error  :{sourceName}] {data}");
    }
}

namespace BepInEx.Bootstrap
{
    public static class Chainloader
    {
        public static Dictionary<string, PluginInfo> PluginInfos { get; } = new Dictionary<string, PluginInfo>();

        private static readonly ManualLogSource log = new ManualLogSource("BepInEx");

        /// <summary>
        /// Starts the game afresh with the given plug-ins, in order: a plug-in whose hard dependency
        /// is missing is skipped with a logged error, the others are added to a new GameObject.
        /// Once all are started, the modding library rebuilds its card and ability lists.
        /// </summary>
        public static void Start(params Type[] pluginTypes)
        {
            PluginInfos.Clear();
            new Harmony("BepInEx").UnpatchAll();
            GameObject.DestroyScene(true);
            InscryptionAPI.Card.CardManager.Reset();
            Infiniscryption.PackManagement.PackManager.Packs.Clear();
            foreach (Type type in pluginTypes)
            {
                BepInPlugin metadata = type.GetCustomAttribute<BepInPlugin>();
                string missing = null;
                foreach (BepInDependency dependency in type.GetCustomAttributes<BepInDependency>())
                {
                    if (dependency.Flags == BepInDependency.DependencyFlags.HardDependency && !PluginInfos.ContainsKey(dependency.DependencyGUID))
                    {
                        missing = dependency.DependencyGUID;
                    }
                }
                if (missing != null)
                {
                    log.LogError($"Could not load [{metadata.Name} {metadata.Version}] because it has missing dependencies: {missing}");
                    continue;
                }
                PluginInfos[metadata.GUID] = new PluginInfo { Metadata = metadata };
                GameObject host = new GameObject(metadata.Name);
                UnityEngine.Object.DontDestroyOnLoad(host);
                host.AddComponent(type);
            }
            InscryptionAPI.Card.CardManager.RebuildLists();
        }
    }
}

namespace HarmonyLib
{
    public static class HarmonyTypeExtensions
    {
        /// <summary>Patches the [HarmonyPatch] methods declared in one type.</summary>
        public static void PatchAll(this Harmony harmony, Type type)
        {
            harmony.CreateClassProcessor(type).Patch();
        }
    }
}
