/*
 * Registers a set of custom cards and the abilities and stat icon they carry, one private method
 * per card family, all on the partial Plugin class. Each method first creates an ability or stat
 * icon through the InscryptionAPI managers and then builds cards that use the returned id. Where a
 * behaviour class exposes a static ability field, the new id is written into it right after
 * registration, so that class can recognise its own sigil. Textures are loaded by file name
 * through Asset.LoadTexture. Besides adding new cards, one method also changes the three base-game
 * mox cards.
 */
using BepInEx;
using DiskCardGame;
using InscryptionAPI.Card;
using System.Collections.Generic;
using UnityEngine;


namespace CoolMod
{

    public partial class Plugin : BaseUnityPlugin
    {
        #region Card Registration
        /// <summary>
        /// Registers the Rock Candy ability, the Confectioner card that carries it, and the
        /// confection cards. Each confection has the Gem trait and one or more gem-granting
        /// abilities, so it can stand in for a mox.
        /// </summary>
        private void Add_Confectioner()
        {
            // AbilityManager.New takes the plugin guid, rulebook name, description, behaviour type
            // and icon file, and returns an info object. Its ability field holds the id that the
            // cards below attach.
            var RockCandy = AbilityManager.New(
                PluginGuid,
                "Rock Candy",
                "while [creature] is in play, all mox cards are replaced by confections which yield those gems and can be sacrificed.",
                typeof(Plugin.Confections),
                "RockCandy.png")
                    .SetPixelAbilityIcon(Asset.LoadTexture("RockCandyPixel.png"));
            // Copies the id into the static field on Confections so that behaviour class sees the
            // same id the card carries. Any ability created later in this method is not linked
            // this way.
            Plugin.Confections.ability = RockCandy.ability;


            // CardManager.New arguments are guid, internal name, display name, attack and health,
            // so Confectioner starts at 0/2.
            var Confectioner = CardManager.New(PluginGuid, "Confectioner", "Confectioner", 0, 2)
                .SetPortrait(Asset.LoadTexture("portrait_fire.png"))
                .SetEmissivePortrait(Asset.LoadTexture("portrait_fire.png"))
                .AddAbilities(RockCandy.ability)
                .SetPixelPortrait(Asset.LoadTexture("Confectioner.png")).SetGBCPlayable(CardTemple.Wizard);

            // A cost of zero blood, bones and energy plus a single green gem means one emerald
            // must be in play to cast it.
            Confectioner.SetCost(0, 0, 0 ,new List<GemType> { GemType.Green });
            
            // Single-gem treats are 0/1 and grant one gem colour each. The dual treats below are
            // 0/2 and the prism treat is 0/3, so health grows with the number of colours granted.
            CardManager.New(PluginGuid, "SapphireTreat", "Sapphire Sweets", 0, 1)
                .AddAbilities(Ability.GainGemBlue)
                .AddTraits(Trait.Gem)
                .SetPixelPortrait(Asset.LoadTexture("treatsapphire.png"));

            CardManager.New(PluginGuid, "RubyTreat", "Ruby Pop", 0, 1)
                .AddAbilities(Ability.GainGemOrange)
                .AddTraits(Trait.Gem)
                .SetPixelPortrait(Asset.LoadTexture("treatruby.png"));

            CardManager.New(PluginGuid, "EmeraldTreat", "Emerald Candies", 0, 1)
                .AddAbilities(Ability.GainGemGreen)
                .AddTraits(Trait.Gem)
                .SetPixelPortrait(Asset.LoadTexture("treatemerald.png"));

            // Passes an explicit array of two gem abilities, which gives the same result as the
            // two-argument form used by the next two cards.
            CardManager.New(PluginGuid, "OrluTreat", "Orlu's Ringpop", 0, 2)
                .AddAbilities(new Ability[] { Ability.GainGemBlue, Ability.GainGemOrange })
                .AddTraits(Trait.Gem)
                .SetPixelPortrait(Asset.LoadTexture("treatorlu.png"));

            CardManager.New(PluginGuid, "GoranjTreat", "Goranj's Cookies", 0, 2)
                .AddAbilities(Ability.GainGemOrange, Ability.GainGemGreen)
                .AddTraits(Trait.Gem)
                .SetPixelPortrait(Asset.LoadTexture("treatgoranj.png"));

            CardManager.New(PluginGuid, "BleeneTreat", "Bleene's Jawbreaker", 0, 2)
                .AddAbilities(Ability.GainGemGreen, Ability.GainGemBlue)
                .AddTraits(Trait.Gem)
                .SetPixelPortrait(Asset.LoadTexture("treatbleene.png"));

            // Rolling.ability is read when this line runs, so the Rolling ability must already be
            // registered. Otherwise the card gets whatever value the field holds at that moment.
            CardManager.New(PluginGuid, "RollingTreat", "Roll Up", 0, 1)
                .AddAbilities(Ability.GainGemGreen, Rolling.ability)
                .AddTraits(Trait.Gem)
                .SetPixelPortrait(Asset.LoadTexture("treatrollup.png"));

            CardManager.New(PluginGuid, "PrismTreat", "Prism Candies", 0, 3)
                .AddAbilities(Ability.GainGemTriple)
                .AddTraits(Trait.Gem)
                .SetPixelPortrait(Asset.LoadTexture("treatprism.png"));

        }



        /// <summary>
        /// Registers the Convalescence conduit ability and the Copper Conduit card, a 0/1 that
        /// costs three energy.
        /// </summary>
        private void Add_CopperConduit()
        {
            var Convalescence = AbilityManager.New(
                PluginGuid,
                "Convolescence",
                "if [creature] completes a circuit, [creature] gains +1 health every turn.",
                typeof(Convalesce),
                "Convalesce.png").SetPixelAbilityIcon(Asset.LoadTexture("pixelability_conduithealing.png")).SetDefaultPart3Ability();

            // Marking the ability info as a conduit makes the game treat the sigil as part of a
            // conduit circuit. The description's healing depends on that circuit.
            Convalescence.conduit = true;

            // HasConduitAbility flags the card itself as a conduit, alongside the flagged ability
            // it carries.
            CardManager.New(PluginGuid, "CopperConduit", "Copper Conduit", 0, 1)
                .SetDefaultPart3Card()
                .SetPortrait(Asset.LoadTexture("CopperConduit.png"))
                .SetEmissivePortrait(Asset.LoadTexture("CopperConduit.png"))
                .AddAbilities(Convalescence.ability)
                .SetPixelPortrait(Asset.LoadTexture("CopperConduitPixel.png")).SetGBCPlayable(CardTemple.Tech).SetEnergyCost(cost: 3).AddMetaCategories(TechRegion).HasConduitAbility();

        }

        /// <summary>
        /// Registers a stat icon whose value counts anchored cards, plus the Anchor and Crossbones
        /// abilities. It then builds two undead cards that share Anchor, so each one counts toward
        /// the Davy Jones power.
        /// </summary>
        private void Add_DavyJones()
        {
            // StatIconManager.New takes "Shanty" as its first argument and the rulebook name
            // "Entomophagia" as its second. The Shanty class supplies the value.
            var CrewSlot = StatIconManager.New(
                "Shanty",
                "Entomophagia",
                "the value reperesented with this sigil will be equal to the amount of anchored cards on the field.",
                typeof(Shanty)
                ).SetDefaultPart1Ability().SetIcon(Asset.LoadTexture("Entomophagia.png")).SetPixelIcon(Asset.LoadTexture("olcrew2.png"));
            // The icon drives attack only. Health keeps the printed value, which for Davy Jones is
            // 3.
            CrewSlot.appliesToAttack = true;
            CrewSlot.appliesToHealth = false;
            CrewSlot.gbcDescription = "the power of [creature] is equal to the amount of anchored cards you control.";


            var Anchored = AbilityManager.New(
                 PluginGuid,
                "Anchor",
                "[creature] cannot be pushed out of its original slot.",
                typeof(Anchor),
                "VesselBuff.png").SetPixelAbilityIcon(Asset.LoadTexture("pixelsigilanchored.png"));

            var Crossboned = AbilityManager.New(
                PluginGuid,
                "Crossbones",
                "at the end of your turn, [creature] steals 1 energy and stores it up to 4. when it dies, it returns twice that many bones.",
                typeof(Plugin.Crossboned),
                "VesselBuff.png").SetPixelAbilityIcon(Asset.LoadTexture("pixelsoultobones.png"));

            // Both ids are stored on their behaviour classes before the cards below read
            // Plugin.Anchor.ability and Plugin.Crossboned.ability, so the order of these lines
            // matters.
            Plugin.Anchor.ability = Anchored.ability;
            Plugin.Crossboned.ability = Crossboned.ability;

            // The printed attack is 0 because the stat icon replaces it. Two anchored cards on the
            // field would give Davy Jones an attack of 2.
            CardManager.New(PluginGuid, "DavyJones", "Davy Jones", 0, 3)
                .SetPortrait(Asset.LoadTexture("PylonZapper.png"))
                .SetEmissivePortrait(Asset.LoadTexture("PylonZapper.png"))
                .AddAbilities(Plugin.Anchor.ability)
                .SetStatIcon(CrewSlot.iconType)
                .SetPixelPortrait(Asset.LoadTexture("davyjones.png")).SetGBCPlayable(CardTemple.Undead).SetBonesCost(3).SetRare();

            CardManager.New(PluginGuid, "Crossbones", "Crossbones", 0, 2)
                .SetPortrait(Asset.LoadTexture("PylonZapper.png"))
                .SetEmissivePortrait(Asset.LoadTexture("PylonZapper.png"))
                .AddAbilities(Plugin.Crossboned.ability, Plugin.Anchor.ability)
                .SetPixelPortrait(Asset.LoadTexture("crossbones.png")).SetGBCPlayable(CardTemple.Undead).SetBonesCost(1);

        }

        /// <summary>
        /// Registers the Drunk ability and the Drunken Wizard card, a rare 0/1 that costs one green
        /// gem.
        /// </summary>
        private void Add_DrunkMage()
        {

            var Drunken = AbilityManager.New(
                PluginGuid,
                "Drunk",
                "while [creature] is on the field, all cards attack with their health, not their power.",
                typeof(Plugin.Drunken),
                "mixups.png").SetPixelAbilityIcon(Asset.LoadTexture("mixupspixel.png"));
            Plugin.Drunken.ability = Drunken.ability;

            // AddMetaCategories receives default, which is the enum's zero value, alongside
            // TraderOffer.
            var DrunkMage = CardManager.New(PluginGuid, "DrunkMage", "Drunken Wizard", 0, 1)
                .SetPortrait(Asset.LoadTexture("ZombieHorde.png"))
                .SetEmissivePortrait(Asset.LoadTexture("ZombieHordeEmission.png"))
                .AddAbilities(Drunken.ability)
                .SetPixelPortrait(Asset.LoadTexture("drunkenwizard.png")).SetGBCPlayable(CardTemple.Wizard).AddMetaCategories(default, CardMetaCategory.TraderOffer);

            DrunkMage.SetCost(0, 0, 0, new List<GemType> { GemType.Green }).AddMetaCategories(CardMetaCategory.GBCPlayable).SetRare();

        }

        /// <summary>
        /// Builds Executioner as a 1/3 that costs six bones, carries the base-game DebuffEnemy
        /// sigil, and is marked both GBC-playable and part of the Act 3 random pool.
        /// </summary>
        private void Add_Executioner()
        {

            var Executioner = CardManager.New(
                PluginGuid,
                "GrimoraMod_Executioner",
                "Executioner",
                1,
                3,
                "An imposing force, decapitating its targets with one swift strike.")
                     .SetPortrait(Asset.LoadTexture("portrait_executioner.png"))
                     .SetEmissivePortrait(Asset.LoadTexture("portrait_executioner_emission.png"))
                     .AddAbilities(Ability.DebuffEnemy)
                     .SetPixelPortrait(Asset.LoadTexture("ExecutionerPixel.png")).SetGBCPlayable(CardTemple.Undead).SetBonesCost(6).AddMetaCategories(CardMetaCategory.GBCPlayable, CardMetaCategory.Part3Random).AddMetaCategories(default, CardMetaCategory.TraderOffer);
            // Hands the finished card to CardManager.Add with a separate mod prefix string instead
            // of PluginGuid.
            CardManager.Add("arackulele.inscryption.grimoramod", Executioner);

        }

        /// <summary>
        /// Registers the activated Toasted ability and the Faulty Machinery card, a 1/2 that costs
        /// four energy.
        /// </summary>
        private void Add_FaultyMachinery()
        {

            var BlowtorchPix = Asset.LoadTexture("SparkingPixel.png");
            // Builds the pixel icon by hand: the rectangle covers the whole texture, the pivot
            // sits at its centre, and 100 texture pixels map to one world unit.
            var pixSprite = Sprite.Create(BlowtorchPix, new Rect(0, 0, BlowtorchPix.width, BlowtorchPix.height), new Vector2(0.5f, 0.5f), 100);
            var Blowtorch = AbilityManager.New(
                 PluginGuid,
                "Toasted",
                "sacrifice a creature, a fire card is put in its place",
                typeof(toaster),
                Asset.LoadTexture("Sparking.png")
                );
            Blowtorch.pixelIcon = pixSprite;
            // The power level feeds the game's rating of how strong the sigil is.
            Blowtorch.powerLevel = 4;
            // Activated means the player triggers the ability by clicking it, rather than it
            // firing on a game event.
            Blowtorch.activated = true;
            Plugin.toaster.ability = Blowtorch.ability;
            // rulebookName is overwritten after registration, so the rulebook shows "Sparking"
            // instead of the "Toasted" name passed above.
            Blowtorch.rulebookName = "Sparking";
            CardManager.New(PluginGuid, "FaultyMachinery", "Faulty Machinery", 1, 2)
                .SetDefaultPart3Card()
                .SetPortrait(Asset.LoadTexture("Faulty_Machinery.png"))
                .SetEmissivePortrait(Asset.LoadTexture("Faulty_Machinery.png"))
                .AddAbilities(Blowtorch.ability)
                .SetPixelPortrait(Asset.LoadTexture("FaultyMachinery.png")).SetGBCPlayable(CardTemple.Tech).SetEnergyCost(cost: 4).AddMetaCategories(DeathRegion);
        }

        /// <summary>
        /// Registers Fire, a 0/1 terrain card carrying SwapStats. The description is a single space
        /// rather than empty.
        /// </summary>
        private void Add_Fire()
        {
            CardManager.New(PluginGuid, "Fire", "Fire", 0, 1, " ")
                  .SetPortrait(Asset.LoadTexture("portrait_fire.png"))
                  .SetEmissivePortrait(Asset.LoadTexture("portrait_fire.png"))
                  .AddAbilities(Ability.SwapStats)
                  .AddTraits(Trait.Terrain)
                  .SetPixelPortrait(Asset.LoadTexture("FirePixel.png"));

        }

        /// <summary>
        /// Registers Enlightened, a 1/1 with no abilities that costs one blue gem.
        /// </summary>
        private void Add_Enlightened()
        {
            CardManager.New(PluginGuid, "Enlightened", "Enlightened", 1, 1)
                  .SetPortrait(Asset.LoadTexture("portrait_fire.png"))
                  .SetEmissivePortrait(Asset.LoadTexture("portrait_fire.png"))
                  .SetGBCPlayable(CardTemple.Wizard)
                  .SetPixelPortrait(Asset.LoadTexture("Enlightened.png"))
                  .SetGemsCost(GemType.Blue);
        }

        /// <summary>
        /// Registers the Campfire ability and the Fire Ant card.
        /// </summary>
        private void Add_FireAnt()
        {
            var Campfire = AbilityManager.New(PluginGuid,
                "Campfire",
                "While [creature] is on the field, fire counts as an ant",
                typeof(Plugin.Campfire),
                "Campfire.png").SetDefaultPart1Ability().SetPixelAbilityIcon(Asset.LoadTexture("CampfirePixel.png"));
            Plugin.Campfire.ability = Campfire.ability;

            // The Ant trait, the Ants stat icon and the Ant special ability together let the base
            // game compute this card's power from ants on the board. SetTraits sets the trait list
            // rather than appending to it.
            CardManager.New(PluginGuid, "FireAnt", "Fire Ant", 0, 1, "The fire warmed the weary ant and enhanced its power.")
                  .SetDefaultPart3Card()
                .SetPortrait(Asset.LoadTexture("portrait_fireant.png"))
                .SetEmissivePortrait(Asset.LoadTexture("FireAntEmission.png"))
                .AddAbilities(Campfire.ability)
                .SetPixelPortrait(Asset.LoadTexture("FireAnt.png")).SetGBCPlayable(CardTemple.Nature).SetBloodCost(1).SetTraits(Trait.Ant).SetStatIcon(SpecialStatIcon.Ants).AddTribes(Tribe.Insect).SetSpecialAbilities(SpecialTriggeredAbility.Ant);
        }

        /// <summary>
        /// Registers the Gem Guardian, Looter and Sentry abilities and builds the Gem Guardian
        /// card, which carries only the first of them and costs one orange gem. It then changes the
        /// three base mox cards.
        /// </summary>
        private void Add_GemGuard()
        {
            var ShieldGems = AbilityManager.New(
                PluginGuid,
                "Gem Guardian",
                "when [creature] is played, all gems are given the armored sigil.",
                typeof(Plugin.ShieldGems),
                "GemGuardianPixel.png").SetPixelAbilityIcon(Asset.LoadTexture("GemGuardianPixel.png"));

            var Looter = AbilityManager.New(
                PluginGuid,
                "Looter",
                "if a creature opposes [creature], it's sigils are negated.",
                typeof(LootersDraw),
                "ability_Looter.png").SetPixelAbilityIcon(Asset.LoadTexture("looter.png"));

            // LootersDraw needs its static ability id set to the id just registered; Software
            // Pirate reads its sigil from there, so this assignment is the only thing that links
            // the card to the id.
            Plugin.LootersDraw.ability = Looter.ability;

            // Sentry gets its static id set right after registration, in the same way Looter does
            // above.
            var Sentry = AbilityManager.New(
                PluginGuid,
                "Sentry",
                "When a creature moves into the space opposite this card, they take 1 damage.",
                typeof(SentrySubmerge),
                "ability_sentry.png").SetPixelAbilityIcon(Asset.LoadTexture("pixelability_sentry.png"));

            Plugin.SentrySubmerge.ability = Sentry.ability;

            CardManager.New(PluginGuid, "GemGuardian", "Gem Guardian", 0, 1)
                .SetDefaultPart3Card()
                .SetPortrait(Asset.LoadTexture("portrait_fire.png"))
                .SetEmissivePortrait(Asset.LoadTexture("portrait_fire.png"))
                .AddAbilities(ShieldGems.ability)
                .SetPixelPortrait(Asset.LoadTexture("GemGuard.png")).SetGBCPlayable(CardTemple.Wizard).SetCost(0, 0, 0, new List<GemType> { GemType.Orange });

            // Adds the PortraitChecker special ability to the base-game MoxRuby card definition.
            // Every copy of that card, including ones in other decks, then carries it. The next
            // two lines do the same for the sapphire and emerald moxes.
            CardManager.BaseGameCards.CardByName("MoxRuby").AddSpecialAbilities(PortraitChecker);
            CardManager.BaseGameCards.CardByName("MoxSapphire").AddSpecialAbilities(PortraitChecker);
            CardManager.BaseGameCards.CardByName("MoxEmerald").AddSpecialAbilities(PortraitChecker);

        }

        /// <summary>
        /// Builds Gem Detonator, a 0/1 that costs one blue gem and carries the base-game
        /// ExplodeOnDeath sigil.
        /// </summary>
        private void Add_GemBomb()
        {
            CardManager.New(PluginGuid, "GemBomb", "Gem Detonator", 0, 1, "When [creature] is played, all Gems on your side of the field gain armor")

                .SetDefaultPart3Card()
                .SetPortrait(Asset.LoadTexture("portrait_fire.png"))
                .SetEmissivePortrait(Asset.LoadTexture("portrait_fire.png"))
                .AddAbilities(Ability.ExplodeOnDeath).SetPixelPortrait(Asset.LoadTexture("GemDet.png")).SetGBCPlayable(CardTemple.Wizard).SetCost(0, 0, 0, new List<GemType> { GemType.Blue });
        }

        /// <summary>
        /// Registers a Moxify ability whose behaviour type is the base game's Transformer class.
        /// Its return value is not kept.
        /// </summary>
        private void Add_Moxify()
        {

            // pixelTexture stays null, so the Moxify ability is registered with a null pixel icon.
            // No card uses the result.
            Texture2D pixelTexture = null;

            AbilityManager.New(
                PluginGuid,
                "Moxify",
                "this card gains 1 attack if there is a ruby mox, 1 health if there is an emerald mox, and is worth three blood if there is a sapphire mox",
                typeof(DiskCardGame.Transformer),
                "GemifiedPixel.png").SetPixelAbilityIcon(pixelTexture);


        }

        /// <summary>
        /// Registers the Gem Mutant ability and the Mutationer card.
        /// </summary>
        private void Add_GemSiphon()
        {

            var GemsSiphon = AbilityManager.New(
                PluginGuid,
                "Gem Mutant",
                "all creatures on [creature]s side of the board gain one power, and take one damage at the start of each turn.",
                typeof(Plugin.GemsSiphon),
                "Mutations.png").SetPixelAbilityIcon(Asset.LoadTexture("MutationsPixel.png"));
            // Stores the new id on GemsSiphon so that behaviour class can recognise its own sigil.
            Plugin.GemsSiphon.ability = GemsSiphon.ability;

            // Mutationer is a 0/1 that carries Gem Mutant plus the base-game Deathtouch sigil and
            // costs one green gem.
            CardManager.New(PluginGuid, "StarvingMage", "Mutationer", 0, 1)
                  .SetDefaultPart3Card()
                  .SetPortrait(Asset.LoadTexture("ZombieHorde.png"))
                  .SetEmissivePortrait(Asset.LoadTexture("ZombieHordeEmission.png"))
                  .AddAbilities(GemsSiphon.ability, Ability.Deathtouch)
                .SetPixelPortrait(Asset.LoadTexture("Mutationer.png")).SetGBCPlayable(CardTemple.Wizard).SetCost(0, 0, 0, new List<GemType> { GemType.Green }).AddMetaCategories(default, CardMetaCategory.TraderOffer).AddMetaCategories(CardMetaCategory.GBCPlayable);

        }
        #endregion
    }
}
