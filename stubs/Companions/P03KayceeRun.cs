// Small working replacement for the P03 companion mod: when started it registers the two
// conduit sigils and the three cards the mod names.
using BepInEx;
using DiskCardGame;
using Infiniscryption.P03KayceeRun.Cards;
using InscryptionAPI.Card;

namespace Infiniscryption.P03KayceeRun
{
    [BepInPlugin("zorro.inscryption.infiniscryption.p03kayceerun", "Infiniscryption P03 in Kaycee's Mod", "1.0.0")]
    [BepInDependency("cyantist.inscryption.api", BepInDependency.DependencyFlags.HardDependency)]
    public class P03Plugin : BaseUnityPlugin
    {
        /// <summary>
        /// This registers only these two sigils and three cards; the real companion mod adds many
        /// more.
        /// </summary>
        private void Awake()
        {
            const string guid = "zorro.inscryption.infiniscryption.p03kayceerun";
            ConduitProtector.AbilityID = AbilityManager.New(guid, "Conduit Protector", "[creature] protects the cards inside its circuit.", typeof(ConduitProtector), (UnityEngine.Texture2D)null).ability;
            CellEvolve.AbilityID = AbilityManager.New(guid, "Cell Evolve", "[creature] evolves while inside a circuit.", typeof(CellEvolve), (UnityEngine.Texture2D)null).ability;
            CardManager.New("P03KCMXP1", "ConduitProtector", "Conduit Protector", 0, 2).AddAbilities(ConduitProtector.AbilityID).SetGBCPlayable(CardTemple.Tech);
            CardManager.New("P03KCMXP1", "FrankenBot", "FrankenBot", 2, 2).AddAbilities(CellEvolve.AbilityID).SetGBCPlayable(CardTemple.Tech);
            CardManager.New("P03KCMXP1", "Executor", "Executor", 1, 1).AddAbilities(Ability.Deathtouch).SetGBCPlayable(CardTemple.Tech);
        }
    }
}

namespace Infiniscryption.P03KayceeRun.Cards
{
    public class ConduitProtector : AbilityBehaviour
    {
        public static Ability AbilityID;
        public override Ability Ability => AbilityID;
    }

    public class CellEvolve : AbilityBehaviour
    {
        public static Ability AbilityID;
        public override Ability Ability => AbilityID;
    }
}
