// Small working replacement for the pack manager companion mod: one pack description per mod.
using System.Collections.Generic;
using BepInEx;
using UnityEngine;

namespace Infiniscryption.PackManagement
{
    [BepInPlugin("zorro.inscryption.infiniscryption.packmanager", "Infiniscryption Pack Manager", "1.0.0")]
    [BepInDependency("cyantist.inscryption.api", BepInDependency.DependencyFlags.HardDependency)]
    public class PackPlugin : BaseUnityPlugin
    {
    }

    public class PackInfo
    {
        public enum PackMetacategory { LeshyPack, P03Pack, GrimoraPack }

        public string Title { get; set; }
        public string Description { get; set; }
        public bool SplitPackByCardTemple { get; set; }
        public List<PackMetacategory> ValidFor { get; } = new List<PackMetacategory>();
        public Texture2D Texture { get; private set; }

        public void SetTexture(Texture2D texture) => Texture = texture;
    }

    public static class PackManager
    {
        internal static readonly Dictionary<string, PackInfo> Packs = new Dictionary<string, PackInfo>();

        /// <summary>That mod's one pack, made on first request.</summary>
        public static PackInfo GetPackInfo(string modPrefix)
        {
            if (!Packs.TryGetValue(modPrefix, out PackInfo pack))
            {
                Packs[modPrefix] = pack = new PackInfo();
            }
            return pack;
        }
    }
}
