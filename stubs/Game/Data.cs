// Stand-in for the card game's data (DiskCardGame): cards, card and ability info, card
// modifications, the card loader with the base cards the mod names, seeded random and the
// resource bank (which ships no prefab).
using System;
using System.Collections.Generic;
using System.Linq;
using InscryptionAPI.Card;
using UnityEngine;

namespace DiskCardGame
{
    public class CardInfo : ScriptableObject
    {
        public string displayedName;
        public string description;
        public int baseAttack;
        public int baseHealth;
        public CardTemple temple;
        public List<CardMetaCategory> metaCategories = new List<CardMetaCategory>();
        public List<Ability> Abilities = new List<Ability>();
        public List<Trait> traits = new List<Trait>();
        public List<Tribe> tribes = new List<Tribe>();
        public List<SpecialTriggeredAbility> specialAbilities = new List<SpecialTriggeredAbility>();
        public SpecialStatIcon specialStatIcon;
        public int bloodCost;
        public int bonesCost;
        public int energyCost;
        public List<GemType> gemsCost = new List<GemType>();
        public Texture portraitTex;
        public Texture emissivePortraitTex;
        public Sprite pixelPortrait;
        public string evolveIntoName;
        public int evolveTurns;
        public bool rare;

        /// <summary>
        /// Only the base value in this stub, unlike the game's CardInfo.Health, which also adds the
        /// health adjustments of the card's modifications.
        /// </summary>
        public int Health => baseHealth;

        public bool HasTrait(Trait trait) => traits.Contains(trait);

        internal CardInfo Clone() => (CardInfo)this.MemberwiseCloneWithLists();
    }

    public class CardModificationInfo
    {
        public List<Ability> abilities = new List<Ability>();
        public List<Ability> negateAbilities = new List<Ability>();
        public int attackAdjustment;
        public int healthAdjustment;
        public int bloodCostAdjustment;
        public int bonesCostAdjustment;
        public string nameReplacement;
        public string singletonId;
        public (CompositeFigurine.FigurineType, int, int, bool) deathCardPortrait;

        public CardModificationInfo()
        {
        }

        public CardModificationInfo(int attack, int health)
        {
            attackAdjustment = attack;
            healthAdjustment = health;
        }
    }

    public class AbilityInfo
    {
        public Ability ability;
        public string rulebookName;
        public string rulebookDescription;
        public Sprite pixelIcon;
        public Texture customFlippedTexture;
        public int powerLevel;
        public bool activated;
        public bool conduit;
        public bool passive;
        public bool defaultPart1;
        public bool defaultPart3;
    }

    public class StatIconInfo
    {
        public SpecialStatIcon iconType;
        public string rulebookName;
        public string rulebookDescription;
        public string gbcDescription;
        public bool appliesToAttack;
        public bool appliesToHealth;
        public Texture iconGraphic;
        public Texture pixelIconGraphic;
        public bool defaultPart1;
    }

    public static class CardLoader
    {
        private static List<CardInfo> baseCards = new List<CardInfo>();

        internal static IReadOnlyList<CardInfo> BaseCards => baseCards;

        internal static IEnumerable<CardInfo> AllCards => baseCards.Concat(CardManager.NewCards);

        /// <summary>A copy of the named card, from the game's cards and the library's.</summary>
        public static CardInfo GetCardByName(string name)
        {
            CardInfo card = AllCards.FirstOrDefault(c => c.name == name) ?? throw new ArgumentException("No card named " + name);
            return card.Clone();
        }

        /// <summary>
        /// None of the stub's base cards carries a meta category, so only mod cards marked
        /// GBCPlayable come back here, unlike the game, whose own pixel cards are in this list.
        /// </summary>
        public static List<CardInfo> GetPixelCards()
        {
            return AllCards.Where(c => c.metaCategories.Contains(CardMetaCategory.GBCPlayable)).Select(c => c.Clone()).ToList();
        }

        /// <summary>The base cards as the game ships them.</summary>
        internal static void Reset()
        {
            // Only these seventeen cards, far fewer than the game's own list, so looking up any
            // other base card by name throws here.
            baseCards = new List<CardInfo>
            {
                Base("Ant", "Worker Ant", 0, 2, CardTemple.Nature, Trait.Ant),
                Base("AntQueen", "Ant Queen", 0, 3, CardTemple.Nature, Trait.Ant),
                Base("AntFlying", "Flying Ant", 0, 1, CardTemple.Nature, Trait.Ant, Ability.Flying),
                Base("CellBuff", "Buff Conduit", 0, 1, CardTemple.Tech),
                Base("LatcherShield", "Shield Latcher", 0, 1, CardTemple.Tech),
                Base("XformerPorcupineBot", "Porcupine Bot", 1, 1, CardTemple.Tech, Ability.SharpQuills),
                Base("MoxRuby", "Ruby Mox", 0, 1, CardTemple.Wizard, Trait.Gem, Trait.NoSacrifices, Ability.GainGemOrange),
                Base("MoxSapphire", "Sapphire Mox", 0, 1, CardTemple.Wizard, Trait.Gem, Trait.NoSacrifices, Ability.GainGemBlue),
                Base("MoxEmerald", "Emerald Mox", 0, 1, CardTemple.Wizard, Trait.Gem, Trait.NoSacrifices, Ability.GainGemGreen),
                Base("Skeleton", "Skeleton", 1, 1, CardTemple.Undead, Ability.Brittle),
                Base("Pupil", "Pupil", 0, 1, CardTemple.Wizard),
                Base("Zombie", "Zombie", 1, 1, CardTemple.Undead),
                Base("MudTurtle", "Mud Turtle", 2, 2, CardTemple.Nature, Ability.DeathShield),
                Base("Stump", "Stump", 0, 3, CardTemple.Nature, Trait.Terrain),
                Base("Boulder", "Boulder", 0, 5, CardTemple.Nature, Trait.Terrain),
                Base("Coyote", "Coyote", 2, 1, CardTemple.Nature),
                Base("BustedPrinter", "Busted Printer", 0, 2, CardTemple.Tech),
            };
        }

        private static CardInfo Base(string name, string displayedName, int attack, int health, CardTemple temple, params Enum[] traitsAndAbilities)
        {
            return new CardInfo
            {
                name = name,
                displayedName = displayedName,
                baseAttack = attack,
                baseHealth = health,
                temple = temple,
                traits = traitsAndAbilities.OfType<Trait>().ToList(),
                Abilities = traitsAndAbilities.OfType<Ability>().ToList(),
            };
        }
    }

    public static class SeededRandom
    {
        public static int Range(int min, int max, int seed) => new System.Random(seed).Next(min, max);
    }

    /// <summary>
    /// Every path gives null in this stub, unlike the game, which loads the asset stored at that
    /// path.
    /// </summary>
    public static class ResourceBank
    {
        /// <summary>The stand-in ships no prefab.</summary>
        public static T Get<T>(string path) where T : UnityEngine.Object => null;
    }
}
