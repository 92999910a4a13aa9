/*
 * Registers this mod's custom abilities and cards with InscryptionAPI's AbilityManager and
 * CardManager, rewrites a few base-game ability entries, and draws Crawler cards into the opening
 * hand through two Harmony postfixes. Most Add_ methods follow the same sequence. They create an
 * ability from a behaviour type, icon and rulebook text. They copy the new ability id into a
 * static field on that behaviour class. Then they build a card that carries the ability through
 * fluent setters. The draw coroutines find cards by reading HouseMouse.ability, so Add_HouseMouse
 * must run before a board initializes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using BepInEx;
using DiskCardGame;
using UnityEngine;
using GBC;
using HarmonyLib;
using InscryptionAPI.Card;
using InscryptionAPI.Guid;
using InscryptionAPI.Helpers;

namespace CoolMod
{
    public partial class Plugin : BaseUnityPlugin
    {
        /// <summary>
        /// Geo Locusts is a 0 power, 2 health card costing 2 blood, playable in the Nature temple
        /// and tagged as an Insect. Its only sigil is Geophagia, which is registered here with the
        /// default part 1 ability settings.
        /// </summary>
        private void Add_GeoLocusts()
        {
            var LocustAbility = AbilityManager.New(PluginGuid, "Geophagia",
                    "When [creature] is played, destroy all cards that are unable to be sacrificed, this cards power stat is equal to the amount of cards destroyed",
                    typeof(Geophagia), "Geophagia.png")
                .SetPixelAbilityIcon(Asset.LoadTexture("GeophagiaPixel.png"))
                .SetDefaultPart1Ability();
            // Copies the generated ability id into the static field on the Geophagia behaviour
            // class. Until this line runs, any code that reads Geophagia.ability sees the field's
            // earlier value.
            Geophagia.ability = LocustAbility.ability;
            
            CardManager.New(PluginGuid, "GeoLocusts",
                    "Geo Locusts", 0, 2, "The ravenous locusts, a would-be bringer of plague, if it werent for their diet.")
                .SetDefaultPart1Card().SetPortrait(Asset.LoadTexture("GeoLocusts.png")
                ).SetEmissivePortrait(Asset.LoadTexture("GeoLocustsEmission.png"))
                .AddAbilities(LocustAbility.ability)
                .SetPixelPortrait(Asset.LoadTexture("GemLocusts.png")
                ).SetGBCPlayable(CardTemple.Nature).SetBloodCost(2).AddTribes(Tribe.Insect);
        }
        
        private void Add_Grandma()
        {
            // The evolve target is the plugin GUID, an underscore and "Wrinkler", which is the
            // internal name passed to CardManager.New in Add_Wrinkler. Wrinkler evolves back to
            // this card, and both cards carry Transformer, so the two cards switch into each other
            // after one turn.
            var Grandma = CardManager.New(PluginGuid, "GrimoraMod_Grandma", "Grandma", 0, 2, "A helpful grandma to dig up more bones.")
                .SetPortrait(Asset.LoadTexture("Grandma.png")).SetEmissivePortrait(Asset.LoadTexture("GrandmaEmission.png"))
                .AddAbilities(Ability.Transformer, Ability.CorpseEater).SetPixelPortrait(Asset.LoadTexture("GrandmaPixel.png"))
                .SetGBCPlayable(CardTemple.Undead).AddMetaCategories(CardMetaCategory.GBCPlayable, CardMetaCategory.Part3Random)
                .SetEvolve(PluginGuid+"_Wrinkler", 1)
                .AddMetaCategories(CardMetaCategory.GBCPlayable)
                .SetBonesCost(2);
            // Passes the finished card to CardManager.Add with a prefix string that differs from
            // PluginGuid.
            CardManager.Add("arackulele.inscryption.grimoramod", Grandma);
        }
        private void Add_Wrinkler()
        {
            var BloodSuckingAbility = AbilityManager.New(PluginGuid, "BloodGuzzler",
                    "When [creature] deals damage, it gains 1 health for each damage dealt.",
                    typeof(BloodSucker), "ability_bloodguzzler.png")
                .SetPixelAbilityIcon(Asset.LoadTexture("RockCandyPixel.png"));
            // Sets the name shown in the rulebook to "Blood Guzzler". The name "BloodGuzzler"
            // given to AbilityManager.New is left as it is.
            BloodSuckingAbility.rulebookName = "Blood Guzzler";
            
            // Replaces the pixel icon set above. The later call takes effect.
            BloodSuckingAbility.SetPixelAbilityIcon(Asset.LoadTexture("BloodGuzzlerPixel.png"));
            // Wrinkler is a 1 power, 2 health card costing 2 bones. Its evolve target is the
            // plugin GUID plus "_GrimoraMod_Grandma", which points back at the Grandma card built
            // in Add_Grandma.
            CardManager.New(PluginGuid, "Wrinkler", "Wrinkler", 1, 2, "")
                .SetPortrait(Asset.LoadTexture("Wrinkler.png")).SetEmissivePortrait(Asset.LoadTexture("WrinklerEmission.png"))
                .AddAbilities(Ability.Transformer, BloodSuckingAbility.ability).SetPixelPortrait(Asset.LoadTexture("WrinklerPixel.png"))
                .SetBonesCost(2)
                .SetEvolve(PluginGuid+"_GrimoraMod_Grandma", 1);
        }

        /// <summary>
        /// Fetches the shared base-game AbilityInfo for Transformer and gives it a pixel icon.
        /// Because the info object itself is edited, every card with Transformer displays this
        /// icon.
        /// </summary>
        public void AppendTransform()
        {
            AbilityManager.BaseGameAbilities.AbilityByID(Ability.Transformer).Info.SetPixelAbilityIcon(Asset.LoadTexture("TransformerPixel.png"));
        }
        /// <summary>
        /// Overwrites the rulebook descriptions of three base-game abilities in place. Only the
        /// text changes; their behaviour classes are untouched.
        /// </summary>
        public void AppendRules()
        {
            AbilityManager.BaseGameAbilities.AbilityByID(Ability.ShieldGems).Info.rulebookDescription = "When [creature] is played, all Gems on your side of the field gain armor";
            AbilityManager.BaseGameAbilities.AbilityByID(Ability.Transformer).Info.rulebookDescription = "at the end of your turn, [creature] will switch between forms.";
            AbilityManager.BaseGameAbilities.AbilityByID(Ability.ExplodeGems).Info.rulebookDescription = "When Gems on your side of the field die, they detonate (the creature opposing them, as well as adjacent friendly creatures, are dealt 10 damage)";
        }

        public void AppendBloodsucker()
        {
            // SetPixelAbilityIcon returns the same AbilityInfo, so the rulebookDescription
            // assignment in this chain changes GainAttackOnKill's own entry as well.
            AbilityManager.BaseGameAbilities.AbilityByID(Ability.GainAttackOnKill).Info.SetPixelAbilityIcon(Asset.LoadTexture("BloodGuzzlerPixel.png")).rulebookDescription = "When [creature] deals damage, it gains 1 health for each damage dealt.";
        }
        private void Add_Guts()
        {
            // Exploding Corpse uses HordeStrike.png as its 3D icon and takes its pixel icon from a
            // separate texture.
            var ExplosiveCorpse = AbilityManager.New(PluginGuid, "Exploding Corpse", "When [creature] perishes, fill all empty spaces with Guts", typeof(ExplodingCorpse), "HordeStrike.png")
                .SetPixelAbilityIcon(Asset.LoadTexture("ExplodingCorpsePixel.png"));
            // Stores the id on ExplodingCorpse before either card is built. Code that reads
            // ExplodingCorpse.ability can only find this sigil after that point.
            ExplodingCorpse.ability = ExplosiveCorpse.ability;
            // Guts is a 0 power, 1 health card. AddAbilities is called with no arguments and no
            // cost setter is called, so the card has no sigils and no cost.
            CardManager.New(PluginGuid, "Guts", "Guts", 0, 1, " ").SetPortrait(
                    Asset.LoadTexture("Guts.png")
                ).SetEmissivePortrait(Asset.LoadTexture("GutsEmission.png")).AddAbilities().SetPixelPortrait(Asset.LoadTexture("GutsPixel.png"));

            
            
            // Bloated Body is a 1 power, 1 health card costing 4 bones, playable in the Undead
            // temple, and it carries Exploding Corpse.
            var BloatedBody = CardManager.New(PluginGuid, "GrimoraMod_BloatedBody", "Bloated Body", 1, 1, "Grotesque, this old body could blow at any moment.").SetPortrait(
                Asset.LoadTexture("BloatedBody.png")
            ).SetEmissivePortrait(Asset.LoadTexture("BloatedBodyEmission.png"))
                .AddAbilities(ExplosiveCorpse.ability).SetPixelPortrait(Asset.LoadTexture("BloatedBodyPixel.png")).SetGBCPlayable(CardTemple.Undead).SetBonesCost(4);
            CardManager.Add("arackulele.inscryption.grimoramod", BloatedBody);
        }
        
        private void Add_HouseMouse()
        {
            var HouseMousecrawler = AbilityManager.New(PluginGuid, "Crawler",
                    "[creature] will always be in your starting hand.",
                    typeof(HouseMouse), "Crawler.png")
                .SetPixelAbilityIcon(Asset.LoadTexture("CrawlerPixel.png"))
                .SetDefaultPart1Ability();
            // Marks Crawler as passive. The ability is then kept in its own id field on HouseMouse
            // for the draw coroutines below.
            HouseMousecrawler.SetPassive();
            HouseMouse.ability = HouseMousecrawler.ability;
            CardManager.New(PluginGuid, "HouseMouse",
                    "House Mouse", 1, 2, "The Persistent House Mouse, always at the top of your deck.")
                .SetDefaultPart3Card().SetPortrait(Asset.LoadTexture("HouseMouse.png")
                ).SetEmissivePortrait(Asset.LoadTexture("HouseMouseEmission.png"))
                .AddAbilities(HouseMousecrawler.ability)
                .SetPixelPortrait(Asset.LoadTexture("HouseMousePixel.png")
                ).SetGBCPlayable(CardTemple.Nature).SetBloodCost(1);
        }
        /// <summary>
        /// Runs after BoardManager.Initialize. A static patch has no MonoBehaviour of its own, so
        /// it starts the draw coroutine on the CardDrawPiles singleton.
        /// </summary>
        [HarmonyPatch(typeof(BoardManager), "Initialize")]
        [HarmonyPostfix]
        public static void HouseMoused() {
            Singleton<CardDrawPiles>.Instance.StartCoroutine(BarMouseOnBoard());
        }
        
        /// <summary>
        /// Does the same for BoardManager3D.Initialize, using the 3D draw routine.
        /// </summary>
        [HarmonyPatch(typeof(BoardManager3D), "Initialize")]
        [HarmonyPostfix]
        public static void HouseMoused3D() {
            Singleton<CardDrawPiles>.Instance.StartCoroutine(BarMouseOnBoard3D());
        }

        /// <summary>
        /// Draws every card in the deck that has the Crawler sigil into the starting hand.
        /// </summary>
        private static IEnumerator BarMouseOnBoard()
        {
            // List.FindAll returns a new list, so the loop walks over a snapshot instead of Deck
            // itself while the draws run. Each draw is awaited before the next one starts. When no
            // card in the deck has the ability, nothing is drawn.
            foreach (CardInfo card in Singleton<CardDrawPiles>.Instance.Deck.FindAll(c => c.Abilities.Contains(HouseMouse.ability)))
            {
                yield return Singleton<CardDrawPiles>.Instance.DrawCardFromDeck(card);
            }
        }

        /// <summary>
        /// The 3D variant also plays the pile's draw animation once per card drawn.
        /// </summary>
        private static IEnumerator BarMouseOnBoard3D()
        {
            // Reads the deck through CardDrawPiles3D.Instance rather than the CardDrawPiles
            // singleton that the 2D routine uses.
            foreach (CardInfo card in CardDrawPiles3D.Instance.Deck.FindAll(c => c.Abilities.Contains(HouseMouse.ability)))
            {
                yield return CardDrawPiles3D.Instance.DrawCardFromDeck(card);
                // Plays the pile's draw animation after each card is taken from the deck. If three
                // cards match, the animation plays three times.
                CardDrawPiles3D.Instance.pile.Draw();
            }
        }

        
        /// <summary>
        /// L33pB0t NEO is a 2 power, 4 health rare card costing 6 energy, playable in the Tech
        /// temple. It has Hopper and Reach, and it reuses its portrait texture as its emission.
        /// </summary>
        private void Add_LeepbotNeo()
        {
            var Hopperhopper = AbilityManager.New(PluginGuid, "Hopper",
                    "at the end of your turn, [creature] will move to another space of your choice.",
                    typeof(Hopper), "banding.png")
                .SetPixelAbilityIcon(Asset.LoadTexture("hopperPixel.png"));
            // The id goes on Hopper.ability, so the Hopper behaviour class can read it.
            Hopper.ability = Hopperhopper.ability;
            CardManager.New(PluginGuid, "LeepbotNeo",
                    "L33pB0t NEO", 2, 4, "")
                .SetDefaultPart3Card().SetPortrait(Asset.LoadTexture("L33pbotNEO.png")
                ).SetEmissivePortrait(Asset.LoadTexture("L33pbotNEO.png"))
                .AddAbilities(Hopperhopper.ability, Ability.Reach)
                .SetPixelPortrait(Asset.LoadTexture("L33pbotNEOPixel.png")
                ).SetGBCPlayable(CardTemple.Tech).SetEnergyCost(6).AddMetaCategories(TechRegion).SetRare();
     
        }
        
        private void Add_Librarian()
        {
            var DeadByteAbility = AbilityManager.New(PluginGuid, "DeadByte",
                    "when [creature] dies, it's owner is dealt 3 damage.",
                    typeof(DeadByte), "ability_filesizedamage.png")
                .SetPixelAbilityIcon(Asset.LoadTexture("pixeldeadbyte.png")).SetDefaultPart3Ability();
            // Sets the rulebook title to "Dead Byte [Hacked]"; the "DeadByte" name given to
            // AbilityManager.New stays unchanged.
            DeadByteAbility.rulebookName = "Dead Byte [Hacked]";
            // This assignment must happen before the card is built, because the card adds the
            // ability by reading DeadByte.ability rather than the local variable.
            DeadByte.ability = DeadByteAbility.ability;
            //librarian
            CardManager.New(PluginGuid, "Librarian", "Librarian", 1, 2, "")
                .SetPortrait(Asset.LoadTexture("portrait_librarian.png")).AddAbilities(DeadByte.ability)
                .SetPixelPortrait(Asset.LoadTexture("pixellibrarian.png"));
        }
        
        private void Add_LochNess()
        {
            // The sigil is called Unstoppable, but its behaviour type is Trample, and the id is
            // stored in Trample.ability.
            var unstoppable = AbilityManager.New(PluginGuid, "Unstoppable",
                    "when [creature] deals overkill damage, that overkill is added to the scales.",
                    typeof(Trample), "Unstoppable.png")
                .SetPixelAbilityIcon(Asset.LoadTexture("UnstoppablePixel.png"))
                .SetDefaultPart1Ability();
            Trample.ability = unstoppable.ability;
            
            // Loch Ness Monster is a 4 power, 2 health rare card costing 3 blood. It pairs
            // Unstoppable with the base-game Submerge.
            CardManager.New(PluginGuid, "LochNess",
                    "Loch Ness Monster", 4, 2, "Ever elusive, and ever destructive, the Monster of Loch Ness is.")
                .SetDefaultPart3Card().SetPortrait(Asset.LoadTexture("portrait_Nessie.png")
                ).SetEmissivePortrait(Asset.LoadTexture("NessieEmission.png"))
                .AddAbilities(unstoppable.ability, Ability.Submerge)
                .SetPixelPortrait(Asset.LoadTexture("Nessie.png")
                ).SetGBCPlayable(CardTemple.Nature).SetBloodCost(3).SetRare();
        }

        private void Add_MellifiedMan()
        {
            Texture2D tex = Asset.LoadTexture("DeliciousMealPixel.png");
            // Builds the pixel icon sprite by hand. The rect covers the whole texture, the pivot
            // (0.5, 0.5) is the centre, and 100 pixels map to one world unit, so a 100x100 texture
            // becomes a 1x1 unit sprite.
            Sprite sprite = Sprite.Create(tex, new Rect(0.0f, 0.0f, tex.width, tex.height), new Vector2(0.5f, 0.5f), 100.0f);
            // This overload takes a Texture2D for the 3D icon instead of a file name, and the
            // pixel icon is assigned directly a few lines below.
            var DeliciousAbility = AbilityManager.New(PluginGuid, "Delicious",
                    "deal 1 damage to [creature] to give another card 3 health.",
                    typeof(Tasty), Asset.LoadTexture("DeliciousMeal.png"));
            DeliciousAbility.pixelIcon = sprite;
            DeliciousAbility.powerLevel = 4;
            // Marks Delicious as an activated ability, one the player triggers from the card. The
            // rulebook text describes it as costing the card 1 damage to give another card 3
            // health.
            DeliciousAbility.activated = true;
            Tasty.ability = DeliciousAbility.ability;
            // Mellified Man is a 0 power, 3 health rare card costing 3 bones, playable in the
            // Undead temple.
            var MellifiedMan = CardManager.New(PluginGuid, "GrimoraMod_MellifiedMan",
                "Mellified Man", 0, 3, "Sickly-sweet, why not take a bite?")
                .SetDefaultPart3Card().SetPortrait(Asset.LoadTexture("MellifiedMan.png")).
                SetEmissivePortrait(Asset.LoadTexture("MellifiedMan_Emission.png"))
                .AddAbilities(DeliciousAbility.ability).SetPixelPortrait(Asset.LoadTexture("MellifiedManPixel.png"))
                .SetGBCPlayable(CardTemple.Undead).SetBonesCost(3).SetRare();
            CardManager.Add("arackulele.inscryption.grimoramod", MellifiedMan);
            
        }
        private void Add_MoxMirage()
        {
            // Moxify's rulebook text is built by joining three string literals into one
            // description, one sentence per gem colour.
            var GemifiedAbility = AbilityManager.New(PluginGuid, "Moxify",
                    "If [creature]s owner controls a Ruby Gem [creature]s power is increased, " +
                    "if [creature]s owner controls an Emerald Gem [creature]s health is increased, " +
                    "if [creature]s owner controls a Sapphire Gem [creature] counts as a gem.",
                    typeof(Moxify), "Gemified.png")
                .SetPixelAbilityIcon(Asset.LoadTexture("GemifiedPixel.png"));
            Moxify.ability = GemifiedAbility.ability;
            // Mox Mirage is a 0 power, 1 health card with the base-game GemDependant sigil plus
            // Moxify. No cost setter is called for it.
            CardManager.New(PluginGuid, "MoxMirage", 
                    "Mox Mirage", 0, 1, "")
                .SetDefaultPart3Card().SetPortrait(Asset.LoadTexture("portrait_fire.png"))
                .SetEmissivePortrait(Asset.LoadTexture("portrait_fire.png"))
                .AddAbilities(Ability.GemDependant, GemifiedAbility.ability)
                .SetPixelPortrait(Asset.LoadTexture("Mox_Mirage.png"))
                .SetGBCPlayable(CardTemple.Wizard)
                .AddMetaCategories(CardMetaCategory.GBCPlayable);
        }
        private void Add_Necronomicon()
        {
            // Two abilities are created here: Second Chance goes on Necronomicon and On The Rocks
            // goes on Tavernkeep. Neither id is copied into a static field on its behaviour class
            // in this method.
            var Chancier = AbilityManager.New(PluginGuid, "Second Chance",
                    "When a non-skeleton card perishes, play a skeleton in its former spot",
                    typeof(SecondChance), "SecondChance.png")
                .SetPixelAbilityIcon(Asset.LoadTexture("SecondChancePixel.png"));
            var Rocksy = AbilityManager.New(PluginGuid, "On The Rocks", 
                    "while [creature] is on the field, all gems are frozen within with a mage pupil inside",
                    typeof(OnTheRocks), "ontherocks.png")
                .SetPixelAbilityIcon(Asset.LoadTexture("ontherockspixel.png"));
            // Necronomicon is a 0 power, 3 health rare card costing 6 bones, playable in the
            // Undead temple.
            var Necronomicon = CardManager.New(PluginGuid, "GrimoraMod_Necronomicon", "Necronomicon", 0, 3, " This ancient tomb, perhaps this could return this world to its life.")
                .SetDefaultPart3Card().SetPortrait(Asset.LoadTexture("portrait_Necronomicon.png")
                ).SetEmissivePortrait(Asset.LoadTexture("portrait_Necronomicon_emission.png"))
                .AddAbilities(Chancier.ability).SetPixelPortrait(Asset.LoadTexture("Necronomicon.png"))
                .SetGBCPlayable(CardTemple.Undead).SetBonesCost(6).SetRare();
            CardManager.Add("arackulele.inscryption.grimoramod", Necronomicon);

            
            // Tavernkeep reuses Necronomicon's portrait and emission textures and has its own
            // pixel portrait.
            var Tavernkeep = CardManager.New(PluginGuid, "Tavernkeep", "Tavernkeep", 0, 1, "")
                .SetDefaultPart3Card().SetPortrait(Asset.LoadTexture("portrait_Necronomicon.png")
                ).SetEmissivePortrait(Asset.LoadTexture("portrait_Necronomicon_emission.png"))
                .AddAbilities(Rocksy.ability).SetPixelPortrait(Asset.LoadTexture("tavernkeep.png"))
                .SetGBCPlayable(CardTemple.Wizard);
            var ruby = new List<GemType>()
            {
                GemType.Orange,
            };
            // SetCost takes blood, bones, energy and then a gem list. Here all three numbers are
            // zero, so the only cost is the single GemType.Orange entry in the list.
            Tavernkeep.SetCost(0, 0, 0, ruby);
        }
    }
}
