/*
 * Registers a BepInEx plugin that adds custom cards, abilities, a stat icon and two default death
 * cards through the InscryptionAPI managers, and changes several base-game cards. Each Add_ method
 * loads textures by file name, sets up an AbilityInfo, StatIconInfo or CardInfo with chained
 * setters, and sometimes stores the new ability id in a static field on a nested Plugin type.
 * Those static fields are shared state. Cards built elsewhere, such as Privateer, Tube Blenny,
 * Software Pirate and the death cards, read them, so a field has to be assigned before the method
 * that reads it runs. Some finished cards are also passed to CardManager.Add with the Grimora
 * mod's GUID as prefix.
 */
using System;
using System.IO;
using System.Collections.Generic;
using UnityEngine;
using BepInEx;
using DiskCardGame;
using GBC;
using InscryptionAPI.Ascension;
using HarmonyLib;
using System.Security.Permissions;
using InscryptionAPI.Guid;
using InscryptionAPI.Card;
using InscryptionAPI.Helpers;

namespace CoolMod
{
    [BepInPlugin(PluginGuid, PluginName, PluginVersion)]
    [BepInDependency("cyantist.inscryption.api", BepInDependency.DependencyFlags.HardDependency)]
    [BepInDependency("zorro.inscryption.infiniscryption.p03kayceerun", BepInDependency.DependencyFlags.SoftDependency)]
    [BepInDependency("zorro.inscryption.infiniscryption.packmanager", BepInDependency.DependencyFlags.SoftDependency)]
    [BepInDependency("arackulele.inscryption.grimoramod", BepInDependency.DependencyFlags.SoftDependency)]
    public partial class Plugin : BaseUnityPlugin
    {
        /// <summary>
        /// BepInPlugin reads this GUID, but every method below passes the same text as a string
        /// literal, so changing this constant alone leaves all card and ability prefixes unchanged.
        /// </summary>
        private const String PluginGuid = "mirevel.inscryption.coolmod";
        private const String PluginGuid2 = "mirevel.inscryption.coolmod";
        private const String PluginGuid3 = "mirevel.inscryption.coolmod";
        private const String PluginGuid4 = "mirevel.inscryption.coolmod";
        private const String PluginName = "Coolmod";
        private const String PluginVersion = "2.4.0";
        private const String PluginPrefix = "Cool";
        public static string paths;
        public GameObject wings2;
        public AssetBundle wings3;
        public static GameObject wings4;
        public GameObject bottle2;
        public AssetBundle bottle3;
        public static AssetBundle fire3;
        public static GameObject fire4;
        public static GameObject bottle4;
        public static Material Holomat;

        internal static GameObject dockroom;
        internal static GameObject dockfloor;
        internal static GameObject dockchest;
        internal static GameObject dockobject;

        /// <summary>
        /// Builds the Anteater card, whose attack comes entirely from a custom stat icon. The
        /// printed attack is 0, and appliesToAttack is set while appliesToHealth is cleared, so the
        /// icon's AntFeaster behaviour drives power and health stays at the printed 3.
        /// </summary>
        void Add_Anteater()
        {
            // The stat icon is registered first because the card below reads its iconType. It gets
            // both a normal and a pixel icon so the same card works in the 3D and GBC modes.
            StatIconInfo DoubleAntsInfo = StatIconManager.New("AntFeast", "Entomophagia", "the value reperesented with this sigil will be equal to double the amount of ants sacrificed to play this card.", typeof(Plugin.AntFeaster)).SetDefaultPart1Ability().SetIcon(Asset.LoadTexture("Entomophagia.png")).SetPixelIcon(Asset.LoadTexture("EntomophagiaPixel.png"));
            DoubleAntsInfo.appliesToAttack = true;
            DoubleAntsInfo.appliesToHealth = false;
            // The pixel (GBC) rules text is stored separately from the 3D description passed to
            // StatIconManager.New, so a wording change has to be made in both places.
            DoubleAntsInfo.gbcDescription = "the power of [creature] is equal to double the amount of ants sacrificed to play it.";
            CardManager.New("mirevel.inscryption.coolmod", "Anteater", "Anteater", 0, 3, "The Insectivorous Ant Eater, a peculiar diet for a peculiar beast.").SetDefaultPart1Card().SetPortrait(Asset.LoadTexture("AntEater.png")).SetEmissivePortrait(Asset.LoadTexture("AntEaterEmission.png")).SetStatIcon(DoubleAntsInfo.iconType).AddAbilities(new Ability[]
            {
            Ability.MadeOfStone
            }).SetPixelPortrait(Asset.LoadTexture("AntEaterPixel.png")).SetGBCPlayable(CardTemple.Nature).SetBloodCost(3);
        }

        /// <summary>
        /// Edits existing base-game cards looked up by name and adds one new card. Adding
        /// GBCPlayable and Part3Random puts the three ant cards into the pixel card pool and the
        /// Part 3 random pool. AntFlying gets no pixel portrait here, unlike the other two ants.
        /// </summary>
        void Add_BackportAnts()
        {
            CardManager.BaseGameCards.CardByName("Ant").AddMetaCategories(new CardMetaCategory[]
            {
            CardMetaCategory.GBCPlayable,
            CardMetaCategory.Part3Random
            }).SetPixelPortrait("Workerantpixel.png");
            CardManager.BaseGameCards.CardByName("AntQueen").AddMetaCategories(new CardMetaCategory[]
            {
            CardMetaCategory.GBCPlayable,
            CardMetaCategory.Part3Random
            }).SetPixelPortrait("pixelportrait_antqueen.png");
            CardManager.BaseGameCards.CardByName("AntFlying").AddMetaCategories(new CardMetaCategory[]
            {
            CardMetaCategory.GBCPlayable,
            CardMetaCategory.Part3Random
            });
            // These three tech cards are put in the Tech temple for the GBC mode. Their pixel
            // portraits are given as file names rather than loaded textures.
            CardManager.BaseGameCards.CardByName("CellBuff").SetGBCPlayable(CardTemple.Tech).SetPixelPortrait("buffcell.png");
            CardManager.BaseGameCards.CardByName("LatcherShield").SetGBCPlayable(CardTemple.Tech).SetPixelPortrait("shieldlatch.png");
            CardManager.BaseGameCards.CardByName("XformerPorcupineBot").SetGBCPlayable(CardTemple.Tech).SetPixelPortrait("porcupinebotquill.png");
            // Privateer reads Plugin.Anchor.ability at the moment this method runs, so Anchor's id
            // must already be assigned. The 3D portrait and emission use the same texture, and the
            // description is empty.
            CardManager.New("mirevel.inscryption.coolmod", "Privateer", "Privateer", 1, 1, "").SetPortrait(Asset.LoadTexture("portrait_fire.png")).SetEmissivePortrait(Asset.LoadTexture("portrait_fire.png")).AddAbilities(new Ability[]
            {
            Ability.LatchFireHandler,
            Plugin.Anchor.ability
            }).SetPixelPortrait(Asset.LoadTexture("privateer.png")).SetGBCPlayable(CardTemple.Undead).SetBonesCost(4);
        }
        /// <summary>
        /// Adds two default death cards built from CardModificationInfo. The constructor's 2/2
        /// stats are then replaced by SetAttackAndHealth, so Gold ends up 2/4 for 4 bones and
        /// Mirevel 5/5 for 3 blood.
        /// </summary>
        private void AddCustomDeathCard()
        {
            // Gold's abilities come from the static fields InverseFireman.ability and
            // Molotov2.ability, which must hold their registered ids before this line runs.
            CardModificationInfo deathcard = new CardModificationInfo(2, 2).SetNameReplacement("Gold").SetSingletonId("Gold").SetBonesCost(4).AddAbilities(new Ability[]{
            Plugin.InverseFireman.ability,
            Plugin.Molotov2.ability}).SetAttackAndHealth(2, 4).SetDeathCardPortrait(CompositeFigurine.FigurineType.Enchantress, 4, 7, true);
            CardModificationInfo deathcard2 = new CardModificationInfo(2, 2).SetNameReplacement("Mirevel").SetSingletonId("Mirevel").SetBloodCost(3).AddAbilities(new Ability[]{
            Plugin.Purity.ability}).SetAttackAndHealth(5, 5).SetDeathCardPortrait(CompositeFigurine.FigurineType.SettlerMan, 0, 5, true);
            DeathCardManager.AddDefaultDeathCard(deathcard, false);
            DeathCardManager.AddDefaultDeathCard(deathcard2, false);
        }

        
        /// <summary>
        /// Registers the Pyromania activated ability and the Black Kite card that carries it. The
        /// description mentions three bones, but nothing in this method charges a cost.
        /// </summary>
        void Add_Kite()
        {
            Texture2D tex2d = Asset.LoadTexture("PyromaniaPixel.png");
            // The pixel sprite covers the whole texture, has a centred pivot and uses 100 pixels
            // per unit. For example, a 17×17 texture gives the rect (0, 0, 17, 17).
            Sprite pixelicon = Sprite.Create(tex2d, new Rect(0,0,tex2d.width,tex2d.height), new Vector2(0.5f,0.5f),100);
            AbilityInfo PyroInfo = AbilityManager.New("mirevel.inscryption.coolmod", "Pyromania", "spend 3 bones to create a fire card in a chosen space.", typeof(Plugin.Kite), Asset.LoadTexture("Pyromania.png"));
            PyroInfo.pixelIcon = pixelicon;
            PyroInfo.powerLevel = 4;
            // Marks the ability as activated, so the player triggers it instead of it firing on
            // its own.
            PyroInfo.activated = true;
            PyroInfo.SetDefaultPart1Ability();
            // Publishes the registered id on the Kite type so that code referring to
            // Plugin.Kite.ability sees this ability. The card below uses PyroInfo.ability
            // directly.
            Plugin.Kite.ability = PyroInfo.ability;

            CardManager.New("mirevel.inscryption.coolmod", "BlackKite", "Black Kite", 2, 2, "Some creatures just want to watch the world burn.").SetPortrait(Asset.LoadTexture("portrait_BlackKite.png")).SetEmissivePortrait(Asset.LoadTexture("BlackKiteEmission.png")).AddAbilities(new Ability[]
            {
            PyroInfo.ability}).SetPixelPortrait(Asset.LoadTexture("BlackKite.png")).SetGBCPlayable(CardTemple.Nature).SetBloodCost(2).AddTribes(Tribe.Bird);
        }
        
        /// <summary>
        /// The ability icon is passed as a file name, while the pixel icon is a loaded texture.
        /// </summary>
        void Add_Blunderbuster()
        {
            AbilityInfo BlunderBuststrike = AbilityManager.New("mirevel.inscryption.coolmod", "Blunder Buster", "[creature] attacks forward, as well as doing half damage diagonally", typeof(Plugin.Blunderbuststrike), "Spreadshot.png").SetPixelAbilityIcon(Asset.LoadTexture("SpreadshotPixel.png"));
            Plugin.Blunderbuststrike.ability = BlunderBuststrike.ability;
            CardInfo Blunderbuster = CardManager.New("mirevel.inscryption.coolmod", "GrimoraMod_Blunderbuster", "Blunderbuster", 2, 3, " Inaccurate, heavy recoil, but ill be damned if it doesnt hurt! ").SetDefaultPart3Card().SetPortrait(Asset.LoadTexture("BlunderBuster.png")).SetEmissivePortrait(Asset.LoadTexture("BlunderBusterEmission.png")).AddAbilities(new Ability[]
            {
            BlunderBuststrike.ability}).SetPixelPortrait(Asset.LoadTexture("BlunderBusterPixel.png")).SetGBCPlayable(CardTemple.Undead).SetBonesCost(7);
            // The card made by CardManager.New is passed again to CardManager.Add under the
            // Grimora mod's GUID. Its internal name already starts with "GrimoraMod_".
            CardManager.Add("arackulele.inscryption.grimoramod", Blunderbuster);
        }

        /// <summary>
        /// The chain ends in a List.Add call on metaCategories, so no CardInfo reference is kept
        /// here. The card is reached only through the registration done by CardManager.New.
        /// </summary>
        void Add_Bottomfeeders()
        {
            CardManager.New("mirevel.inscryption.coolmod", "BottomFeeders", "Bottom Feeder", 0, 1, "The Aquatic Bottom Feeder, trawling the bottoms of the river.").SetDefaultPart1Card().SetPortrait(Asset.LoadTexture("portrait_bottomfeeder.png")).SetEmissivePortrait(Asset.LoadTexture("portrait_bottomfeeder_emission.png")).AddAbilities(new Ability[]
            {
            Ability.Submerge,
            Ability.MadeOfStone
            }).SetPixelPortrait(Asset.LoadTexture("FeederPixel.png")).SetGBCPlayable(CardTemple.Nature).SetBloodCost(1).AddMetaCategories(new CardMetaCategory[]
            {
            CardMetaCategory.ChoiceNode,
            CardMetaCategory.TraderOffer
            }).metaCategories.Add(CardMetaCategory.GBCPlayable);
        }

        /// <summary>
        /// Same pattern as Add_Kite: a manually built full-texture pixel sprite and an activated
        /// ability stored in Plugin.Explorer.ability. Unlike Pyromania, SetDefaultPart1Ability is
        /// not called, and the four-bone cost in the description is text only in this method.
        /// </summary>
        void Add_Cartographer()
        {
            Texture2D tex2d = Asset.LoadTexture("ExplorererPixel.png");
            Sprite pixelicon = Sprite.Create(tex2d, new Rect(0,0,tex2d.width,tex2d.height), new Vector2(0.5f,0.5f),100);
            AbilityInfo ExploreInfo = AbilityManager.New("mirevel.inscryption.coolmod", "Explorer", "pay four bones to draw cards equal to the amount of different temples on your side of the board.", typeof(Plugin.Explorer), Asset.LoadTexture("Explorer.png"));
            ExploreInfo.pixelIcon = pixelicon;
            ExploreInfo.powerLevel = 4;
            ExploreInfo.activated = true;
            Plugin.Explorer.ability = ExploreInfo.ability;

            CardInfo Cartographer = CardManager.New("mirevel.inscryption.coolmod", "Cartographer", "Cartographer", 1, 2, "Mapping out the lands, revealing hidden knowledge through exploration.").SetDefaultPart3Card().SetPortrait(Asset.LoadTexture("portrait_Cartographer.png")).SetEmissivePortrait(Asset.LoadTexture("CartographerEmission.png")).AddAbilities(new Ability[]{
            ExploreInfo.ability}).SetPixelPortrait(Asset.LoadTexture("Cartographer.png")).SetGBCPlayable(CardTemple.Undead).SetBonesCost(4);

            // Like Blunderbuster, this card is also handed to CardManager.Add with the Grimora
            // mod's GUID.
            CardManager.Add("arackulele.inscryption.grimoramod", Cartographer);
        }
        /// <summary>
        /// A rare 3/3 for 3 blood that pairs Brittle with Deathtouch. It is placed in the GBC card
        /// pack pool as well as the default Part 1 pools.
        /// </summary>
        void Add_Cerberus()
        {
            CardManager.New("mirevel.inscryption.coolmod", "Cerberus", "Cerberus", 3, 3, "Cerberus, Guardian of Hell, none get past this guardian of the depths.").SetDefaultPart1Card().SetPortrait(Asset.LoadTexture("Cerberus.png")).SetEmissivePortrait(Asset.LoadTexture("CerberusEmission.png")).AddAbilities(new Ability[]
            {
            Ability.Brittle,
            Ability.Deathtouch
            }).SetPixelPortrait(Asset.LoadTexture("CerberusPixel.png")).SetGBCPlayable(CardTemple.Nature).AddMetaCategories(new CardMetaCategory[]
            {
            CardMetaCategory.GBCPack
            }).SetRare().SetBloodCost(3);

        }

        /// <summary>
        /// Combines the base Submerge ability with the custom ability held in
        /// Plugin.SentrySubmerge.ability, which must already be assigned when this method runs.
        /// </summary>
        void Add_TubeBlenny()
        {
            CardManager.New("mirevel.inscryption.coolmod", "TubeBlenny", "Tube Blenny", 0, 1, "The territorial blenny, refuting any attempts into its home.").SetDefaultPart1Card().SetPortrait(Asset.LoadTexture("TubeBlenny.png")).SetEmissivePortrait(Asset.LoadTexture("TubeBlennyEmission.png")).AddAbilities(new Ability[]
            {
            Ability.Submerge,
            Plugin.SentrySubmerge.ability
            }).SetPixelPortrait(Asset.LoadTexture("TubeeBlennyPixel.png")).SetGBCPlayable(CardTemple.Nature).AddMetaCategories(new CardMetaCategory[]
            {
            CardMetaCategory.ChoiceNode,
            CardMetaCategory.TraderOffer
            }).SetBloodCost(1);
        }
        /// <summary>
        /// A 1/2 Tech card costing 5 energy. It reads the LootersDraw and Anchor static ability
        /// ids, so both must be set first.
        /// </summary>
        void Add_SoftWarePirate()
        {
            // Software Pirate's meta categories include DeathRegion, and FalseMoon uses
            // BeastRegion in the same way. Both are the P03 companion's region categories, looked
            // up with Plugin's other static fields.
            CardManager.New("mirevel.inscryption.coolmod", "SoftwarePirate", "Software Pirate", 1, 2, "").SetDefaultPart3Card().SetPortrait(Asset.LoadTexture("SoftwarePirate.png")).SetEmissivePortrait(Asset.LoadTexture("SoftwarePirate.png")).AddAbilities(new Ability[]
            {
            Plugin.LootersDraw.ability,
            Plugin.Anchor.ability
            }).SetPixelPortrait(Asset.LoadTexture("SoftwarePiratePixel.png")).SetGBCPlayable(CardTemple.Tech).AddMetaCategories(new CardMetaCategory[]
            {
            CardMetaCategory.ChoiceNode,
            CardMetaCategory.TraderOffer,
            DeathRegion
            }).SetEnergyCost(5);
        }

        /// <summary>
        /// A rare 1/5 Tech card costing 6 energy with Burrower, placed in the choice and trader
        /// pools plus the BeastRegion category.
        /// </summary>
        void Add_FalseMoon()
        {
            CardManager.New("mirevel.inscryption.coolmod", "FalseMoon", "False Moon", 1, 5, "").SetDefaultPart3Card().SetPortrait(Asset.LoadTexture("FalseMoon.png")).SetEmissivePortrait(Asset.LoadTexture("FalseMoon.png")).AddAbilities(new Ability[]
            {
            Ability.Burrower
            }).SetPixelPortrait(Asset.LoadTexture("FalseMoonPixel.png")).SetGBCPlayable(CardTemple.Tech).AddMetaCategories(new CardMetaCategory[]
            {
            CardMetaCategory.ChoiceNode,
            CardMetaCategory.TraderOffer,
            BeastRegion
            }).SetEnergyCost(6).SetRare();
        }

        /// <summary>
        /// Registers the Purity ability and two cards that use it: a gem-cost wizard card and a
        /// bones-cost undead card.
        /// </summary>
        void Add_Coffee()
        {
            AbilityInfo Purify = AbilityManager.New("mirevel.inscryption.coolmod", "Purity", "if a creature opposes [creature], it's sigils are negated.", typeof(Plugin.Purity), "Purity.png").SetPixelAbilityIcon(Asset.LoadTexture("PurifyPixel.png")).SetDefaultPart1Ability();
            // Purity.ability must be set before AddCustomDeathCard builds the "Mirevel" death
            // card, because that card reads this static field. If the order is reversed, the death
            // card gets the field's default value.
            Plugin.Purity.ability = Purify.ability;
            // Blunt is registered as a special triggered ability named "Special". No card in this
            // method is given it.
            SpecialTriggeredAbilityManager.Add("mirevel.inscryption.coolmod", "Special", typeof(Plugin.Blunt));
            // The 3D portrait and emission reuse the Bottom Feeder textures, and the description
            // is a single space.
            CardInfo CoffeeMage = CardManager.New("mirevel.inscryption.coolmod", "CoffeeMage", "Coffee Mage", 1, 1, " ").SetDefaultPart3Card().SetPortrait(Asset.LoadTexture("portrait_bottomfeeder.png")).SetEmissivePortrait(Asset.LoadTexture("portrait_bottomfeeder_emission.png")).AddAbilities(new Ability[]
            {
            Purify.ability
            }).SetPixelPortrait(Asset.LoadTexture("CoffeeMage.png")).SetGBCPlayable(CardTemple.Wizard);
            // A one-item gem list, which makes the cost below a single blue gem.
            List<GemType> ListGem = new List<GemType>
            {
            GemType.Blue
            };
            // SetCost sets the three numeric costs to zero and the gem cost to the blue-gem list.
            // GBCPlayable is then added directly to metaCategories.
            CoffeeMage.SetCost(0, 0, 0, ListGem).metaCategories.Add(CardMetaCategory.GBCPlayable);
            // Excorcist shares the Purity ability with Coffee Mage but costs 6 bones and belongs
            // to the Undead temple.
            CardInfo Excorcist = CardManager.New("mirevel.inscryption.coolmod", "Excorcist", "Excorcist", 1, 3, "Attempts to purge spirits rarely return positive.").SetDefaultPart3Card().SetPortrait(Asset.LoadTexture("Exorcist.png")).SetEmissivePortrait(Asset.LoadTexture("ExorcistEmission.png")).AddAbilities(new Ability[]
            {
            Purify.ability
            }).SetPixelPortrait(Asset.LoadTexture("ExorcistPixel.png")).SetGBCPlayable(CardTemple.Undead).SetBonesCost(6);
            // Excorcist is also handed to CardManager.Add under the Grimora mod's GUID, the same
            // as Blunderbuster and Cartographer.
            CardManager.Add("arackulele.inscryption.grimoramod", Excorcist);
        }
    }
}
