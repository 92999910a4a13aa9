/*
 * Registers this mod's custom sigils and cards with the Inscryption API, loading every portrait
 * and icon through Asset.LoadTexture. Each Add_ method creates its AbilityInfo objects with
 * AbilityManager.New first, in several cases copies the returned ability id into a static field on
 * the sigil's behaviour class, and then builds cards through chained CardManager calls that set
 * portraits, sigils, temple, costs and meta categories. A card can only list a custom sigil after
 * that sigil has been registered, because it refers to the ability id the registration returned.
 * The methods share PluginGuid, the region category fields on Plugin and the Asset loader.
 */
using BepInEx;
using DiskCardGame;
using InscryptionAPI.Card;
using System.Collections.Generic;
using UnityEngine;
using GBC;
using System;

namespace CoolMod
{
    public partial class Plugin : BaseUnityPlugin
    {
        //this is the cargoloader
        private void Add_PylonZapper()
        {
            // Four vessel-related sigils are registered here, each with a large icon and a pixel
            // icon, and SetDefaultPart3Ability marks them for the Act 3 pool; the cards below
            // attach them through the returned .ability ids.
            AbilityInfo VesselBuff = AbilityManager.New(
            PluginGuid,
            "Vessel Buffer",
            "While [creature] is on the field, all vessel cards gain +1 Power",
            typeof(Pylon),
            "VesselBuff.png").SetPixelAbilityIcon(Asset.LoadTexture("VesselBuffPixel.png")).SetDefaultPart3Ability();

            AbilityInfo VesselShield = AbilityManager.New(
            PluginGuid,
            "Vessel Shielder",
            "When [creature] is played, all vessel cards gain the Armored sigil",
            typeof(Shielder),
            "VesselShield.png").SetPixelAbilityIcon(Asset.LoadTexture("VesselShieldPixel.png")).SetDefaultPart3Ability();

            // This sigil uses the same file, VesselCostPixel.png, for both its large and pixel
            // icon.
            AbilityInfo VesselCost = AbilityManager.New(
            PluginGuid,
            "Vessel Charger",
            "When a vessel card is played, draw a card",
            typeof(CostReduct),
            "VesselCostPixel.png").SetPixelAbilityIcon(Asset.LoadTexture("VesselCostPixel.png")).SetDefaultPart3Ability();

            AbilityInfo RioterAbil = AbilityManager.New(
            PluginGuid,
            "Rioter",
            "When [creature] is on the board, all vessels gain the flammable sigil",
            typeof(Riot),
            "VesselBurn.png").SetPixelAbilityIcon(Asset.LoadTexture("VesselBurnPixel.png")).SetDefaultPart3Ability();

            // The numeric arguments are attack then health, so Pylon Zapper is a 0/2 card costing
            // 3 energy; WizardRegion is a CardMetaCategory value held on Plugin.
            CardManager.New(PluginGuid, "PylonZapper", "Pylon Zapper", 0, 2)
                .SetDefaultPart3Card()
                .SetPortrait(Asset.LoadTexture("PylonZapper.png"))
                .SetEmissivePortrait(Asset.LoadTexture("PylonZapper.png"))
                .AddAbilities(VesselBuff.ability)
                .SetPixelPortrait(Asset.LoadTexture("PylonZapperPixel.png"))
                .SetGBCPlayable(CardTemple.Tech)
                .SetEnergyCost(3)
                .AddMetaCategories(WizardRegion);

            // The three Cargo Loader cards share the display name, stats, TriStrike and
            // Transformer, and differ only in their third sigil; each SetEvolve points at the next
            // form, so they form a loop of Protect to Buff to Cost and back to Protect.
            CardManager.New(PluginGuid, "CargoLoaderProtect", "Cargo Loader", 0, 3)
                .SetDefaultPart3Card()
                .SetPortrait(Asset.LoadTexture("CargoLoaderShield.png"))
                .SetEmissivePortrait(Asset.LoadTexture("CargoLoaderShield.png"))
                .AddAbilities(Ability.TriStrike, Ability.Transformer, VesselShield.ability)
                .SetPixelPortrait(Asset.LoadTexture("CargoLoaderShieldPixel.png"))
                .SetEvolve($"{PluginGuid}_CargoLoaderBuff")
                .SetGBCPlayable(CardTemple.Tech)
                .SetEnergyCost(3)
                .AddMetaCategories(WizardRegion)
                .AddMetaCategories(CardMetaCategory.GBCPack);

            // Unlike the other two forms, this one has no SetDefaultPart3Card call and no
            // WizardRegion category; GBCPack is the only meta category added to it here.
            CardManager.New(PluginGuid, "CargoLoaderBuff", "Cargo Loader", 0, 3)
                .SetPortrait(Asset.LoadTexture("CargoLoaderBuff.png"))
                .SetEmissivePortrait(Asset.LoadTexture("CargoLoaderBuff.png"))
                .AddAbilities(Ability.TriStrike, Ability.Transformer, VesselBuff.ability)
                .SetPixelPortrait(Asset.LoadTexture("CargoBuffer.png"))
                .SetEvolve($"{PluginGuid}_CargoLoaderCost")
                .SetGBCPlayable(CardTemple.Tech)
                .SetEnergyCost(3)
                .AddMetaCategories(CardMetaCategory.GBCPack);

            // Evolving from here returns to CargoLoaderProtect, which closes the three-card loop.
            CardManager.New(PluginGuid, "CargoLoaderCost", "Cargo Loader", 0, 3)
                .SetDefaultPart3Card()
                .SetPortrait(Asset.LoadTexture("CargoLoaderCost.png"))
                .SetEmissivePortrait(Asset.LoadTexture("CargoLoaderCost.png"))
                .AddAbilities(Ability.TriStrike, Ability.Transformer, VesselCost.ability)
                .SetPixelPortrait(Asset.LoadTexture("CargoLoaderCostPixel.png"))
                .SetEvolve($"{PluginGuid}_CargoLoaderProtect")
                .SetGBCPlayable(CardTemple.Tech)
                .SetEnergyCost(3)
                .AddMetaCategories(CardMetaCategory.GBCPack);

            // Hull Guard reuses the Vessel Shielder sigil on its own, without the Cargo Loader's
            // TriStrike and Transformer.
            CardManager.New(PluginGuid, "HullGuard", "Hull Guard", 0, 3)
                .SetDefaultPart3Card()
                .SetPortrait(Asset.LoadTexture("HullGuard.png"))
                .SetEmissivePortrait(Asset.LoadTexture("HullGuard.png"))
                .AddAbilities(VesselShield.ability)
                .SetPixelPortrait(Asset.LoadTexture("HullGuard_Pixel.png"))
                .SetGBCPlayable(CardTemple.Tech)
                .SetEnergyCost(3)
                .AddMetaCategories(WizardRegion);

            // Rioter is the only card in this method with nonzero attack, 1/2, and carries the
            // sigil that the description says gives vessels the flammable sigil.
            CardManager.New(PluginGuid, "Rioter", "Rioter", 1, 2)
                .SetDefaultPart3Card()
                .SetPortrait(Asset.LoadTexture("Rioter.png"))
                .SetEmissivePortrait(Asset.LoadTexture("Rioter.png"))
                .AddAbilities(RioterAbil.ability)
                .SetPixelPortrait(Asset.LoadTexture("RioterPixel.png"))
                .SetGBCPlayable(CardTemple.Tech)
                .SetEnergyCost(3)
                .AddMetaCategories(WizardRegion);

        }

        /// <summary>
        /// Registers two fire sigils and three cards that carry them, one of which, Phoenix, is
        /// built as an Act 1 card rather than Act 3.
        /// </summary>
        public void Add_Molotov()
        {
            // Flammable is enabled for both the Act 3 and Act 1 pools, and SetCustomFlippedTexture
            // supplies a separate texture for the icon in its flipped form.
            AbilityInfo info = AbilityManager.New(
                PluginGuid,
                "Flammable",
                "When [creature] dies, deal 3 damage to adjacent and opposing cards, then play fire in empty and adjacent opposing spaces",
                typeof(Molotov2),
                "Flammable.png").
                SetPixelAbilityIcon(Asset.LoadTexture("FlammablePixel.png"))
                .SetDefaultPart3Ability()
                .SetDefaultPart1Ability()
                .SetCustomFlippedTexture(Asset.LoadTexture("FlammablePixelFlipped.png"));
            // The ability id only exists once AbilityManager.New has returned, so it is copied
            // into Molotov2's static field here, before any card uses it.
            Molotov2.ability = info.ability;

            // Inverse Fireman is also marked for both Act 3 and Act 1, which lets the Act 1
            // Phoenix below carry it.
            AbilityInfo fireman = AbilityManager.New(
                PluginGuid,
                "Inverse Fireman",
                "When [creature] is played, fill all empty spaces with fire",
                typeof(InverseFireman),
                "Inversefireman.png").
                SetPixelAbilityIcon(Asset.LoadTexture("InversefiremanPixel.png"))
                .SetDefaultPart3Ability()
                .SetDefaultPart1Ability();
            InverseFireman.ability = fireman.ability;

            // A 1/1 costing 2 energy; the explicit three-element array adds ChoiceNode,
            // TraderOffer and the DeathRegion category in one call.
            CardManager.New(
                PluginGuid,
                "Molotov",
                "M010T0V",
                1,
                1)
                .SetDefaultPart3Card()
                .SetPortrait(Asset.LoadTexture("M010T0V.png"))
                .SetEmissivePortrait(Asset.LoadTexture("M010T0V.png"))
                .AddAbilities(info.ability)
                .SetGBCPlayable(CardTemple.Tech)
                .SetPixelPortrait(Asset.LoadTexture("M01010V_Pixel.png"))
                .SetEnergyCost(2)
                .AddMetaCategories(
                    new CardMetaCategory[3] {
                    CardMetaCategory.ChoiceNode,
                  CardMetaCategory.TraderOffer,
                 DeathRegion}
                );
            // A 2/1 costing 4 energy with the same pool categories as Molotov except that
            // BeastRegion takes the region slot.
            CardManager.New(
                PluginGuid,
                "Pyrotechnic",
                "Pyrotechnic ",
                2,
                1)
                .SetDefaultPart3Card()
                .SetPortrait(Asset.LoadTexture("Pyrotechnic.png"))
                .SetEmissivePortrait(Asset.LoadTexture("Pyrotechnic.png"))
                .AddAbilities(fireman.ability)
                .SetGBCPlayable(CardTemple.Tech)
                .SetPixelPortrait(Asset.LoadTexture("PyrotechnicPixel.png"))
                .SetEnergyCost(4)
                .AddMetaCategories(
                    new CardMetaCategory[3] {
                    CardMetaCategory.ChoiceNode,
                  CardMetaCategory.TraderOffer,
                 BeastRegion}
                );
            // The seventh argument is the card's description text; this card uses Act 1 defaults,
            // a 2 blood cost, the rare flag and the Bird tribe, and also gets the Nature GBC
            // temple.
            CardManager.New(
             PluginGuid,
             "Phoenix",
             "Phoenix",
             2,
             1,
             "The effervescent Phoenix, the flame that never goes out.")
                .SetDefaultPart1Card()
                .SetPortrait(Asset.LoadTexture("Pheonix.png"))
                .SetEmissivePortrait(Asset.LoadTexture("PheonixEmission.png"))
                .AddAbilities(fireman.ability,Ability.BanishWhenCaptured)
                .SetGBCPlayable(CardTemple.Nature)
                .SetPixelPortrait(Asset.LoadTexture("PheonixPixel.png"))
                .SetBloodCost(2)
                .SetRare()
                .AddTribes(Tribe.Bird)
                .AddMetaCategories(
                    new CardMetaCategory[1] {
                    CardMetaCategory.GBCPack});
        }


        /// <summary>
        /// Registers an activated conduit sigil and a single Tech card that carries it.
        /// </summary>
        private void Add_RebootConduit() //Reboot
        {
            Texture2D rebootP = Asset.LoadTexture("Rebootpixel.png");
            // The sprite covers the whole texture, with its pivot at the centre and 100 pixels per
            // unit; it is assigned directly to pixelIcon below in place of SetPixelAbilityIcon.
            Sprite rebootpix = Sprite.Create(rebootP, new Rect(0f, 0f, rebootP.width, rebootP.height), new Vector2(0.5f, 0.5f), 100f);
            // This overload takes a loaded Texture2D for the icon instead of a file name string.
            AbilityInfo Rebootinfo = AbilityManager.New(PluginGuid, "Reboot", "pay 3 energy to activate all on death or on play sigils within the circuit.", typeof(Rebooter), Asset.LoadTexture("RebootConduitAbility.png"));
            Rebootinfo.pixelIcon = rebootpix;
            Rebootinfo.powerLevel = 4;
            // Both flags are set on the AbilityInfo after creation: activated makes it a sigil the
            // player triggers, and conduit marks it as a conduit sigil.
            Rebootinfo.activated = true;
            Rebootinfo.conduit = true;
            Rebooter.ability = Rebootinfo.ability;
            // Reboot Conduit is a 0/1 costing 3 energy, placed in Plugin.TechRegion.
            CardManager.New(
            PluginGuid,
            "RebootConduit",
            "Reboot Conduit",
            0,
            1)
                .SetDefaultPart3Card()
                .SetPortrait(Asset.LoadTexture("RebootConduit.png"))
                .SetEmissivePortrait(Asset.LoadTexture("RebootConduit.png"))
                .AddAbilities(Rebootinfo.ability)
                .SetGBCPlayable(CardTemple.Tech)
                .SetPixelPortrait(Asset.LoadTexture("pixelportrait_reboot.png"))
                .SetEnergyCost(3)
                .AddMetaCategories(Plugin.TechRegion);
        }

        private void Add_RollingStone()
        {
            // Rolling gets a pixel icon but, unlike the sigils above, no SetDefaultPart3Ability
            // call.
            AbilityInfo info = AbilityManager.New(
                PluginGuid,
                "Rolling",
                "A turn after [creature] is played, the opposing card is destroyed, and this moves to its place",
                typeof(Rolling),
                "Rolling.png").
                SetPixelAbilityIcon(Asset.LoadTexture("RollingPixel.png"));
            Rolling.ability = info.ability;
            // The card is kept in a local because its cost is set after the chain ends; it
            // combines Rolling with SplitStrike and is tagged Terrain and Uncuttable.
            CardInfo RollingCard = CardManager.New(
                PluginGuid,
                "RollingStone",
                "Rolling Stone",
                0,
                1)
                .SetDefaultPart3Card()
                .SetPortrait(Asset.LoadTexture("portrait_fire.png"))
                .SetEmissivePortrait(Asset.LoadTexture("portrait_fire.png"))
                .AddAbilities(info.ability, Ability.SplitStrike)
                .SetGBCPlayable(CardTemple.Wizard)
                .SetPixelPortrait(Asset.LoadTexture("RollingStone.png"))
                .SetTraits(Trait.Terrain, Trait.Uncuttable);
            // A one-element list, so the card requires a single orange gem.
            List<GemType> sources = new List<GemType>() { GemType.Orange };
            // The three zeros leave blood, bones and energy at nothing, so the gem list is the
            // whole cost.
            RollingCard.SetCost(0, 0, 0, sources);
        }

        /// <summary>
        /// Registers the activated GemTrade sigil and the Wizard-temple card that carries it.
        /// </summary>
        private void Add_Shady()
        {
            Texture2D bargain = Asset.LoadTexture("bargainspixel.png");
            // Same full-texture, centre-pivot sprite setup as the Reboot icon, built from the
            // merchant's pixel icon file.
            Sprite bargainp = Sprite.Create(bargain, new Rect(0f, 0f, bargain.width, bargain.height), new Vector2(0.5f, 0.5f), 100f);
            AbilityInfo info = AbilityManager.New(
                PluginGuid,
                "GemTrade",
                "Sacrifice a gem to create a different colored gem in your hand.",
                typeof(GemTrade),
                Asset.LoadTexture("bargains.png"));
            info.pixelIcon = bargainp;
            info.powerLevel = 4;
            info.activated = true;
            GemTrade.ability = info.ability;

            // Shady Merchant is a 1/1 with one blue gem as its cost, set through SetGemsCost, and
            // has no meta categories added here.
            CardManager.New(
                PluginGuid,
                "ShadyMerchant",
                "Shady Merchant",
                1,
                1)
                .SetPortrait(Asset.LoadTexture("portrait_fire.png"))
                .SetEmissivePortrait(Asset.LoadTexture("portrait_fire.png"))
                .AddAbilities(info.ability)
                .SetGBCPlayable(CardTemple.Wizard)
                .SetPixelPortrait(Asset.LoadTexture("shadymerchnat.png"))
                .SetGemsCost(GemType.Blue);

        }


        /// <summary>
        /// Registers the Gift Bearer sigil and the Sickly Queen card for the Undead temple.
        /// </summary>
        private void Add_SicklyQueen()//Grimora
        {
            // The large icon here is Rolling.png, the same file the Rolling sigil uses, while the
            // pixel icon has its own file.
            AbilityInfo info = AbilityManager.New(
                PluginGuid,
                "Gift Bearer",
                "When [creature] perishes, a random creature is created in your hand.",
                typeof(DrawRandomAlt),
                "Rolling.png").SetPixelAbilityIcon(Asset.LoadTexture("GiftBearerPixel.png"));
            DrawRandomAlt.ability = info.ability;

            // Sickly Queen is a 0/1 costing 4 bones and marked rare, with Gift Bearer and
            // BanishWhenCaptured.
            CardInfo SickQueen = CardManager.New(
                PluginGuid,
                "GrimoraMod_SicklyQueen",
                "Sickly Queen",
                0,
                1,
                "Once thought immortal, this fallen monarch.")
                .SetPortrait(Asset.LoadTexture("SicklyQueen.png"))
                .SetEmissivePortrait(Asset.LoadTexture("SicklyQueenEmission.png"))
                .AddAbilities(info.ability, Ability.BanishWhenCaptured)
                .SetGBCPlayable(CardTemple.Undead)
                .SetPixelPortrait(Asset.LoadTexture("SicklyQueenPixel.png"))
                .SetBonesCost(4)
                .SetRare();
            // After creation the card is also handed to CardManager.Add under a separate mod
            // prefix string.
            CardManager.Add("arackulele.inscryption.grimoramod", SickQueen);
        }
        /// <summary>
        /// Registers the activated Hungry sigil and a rare Wizard-temple card that needs one green
        /// gem.
        /// </summary>
        private void Add_StarvingDisciple()//Kaycee 
        {
            Texture2D hungry = Asset.LoadTexture("HungryPixel.png");
            Sprite hungrypix = Sprite.Create(hungry, new Rect(0f, 0f, hungry.width, hungry.height), new Vector2(0.5f, 0.5f), 100f);
            // Hungry is built like Reboot and GemTrade: a Texture2D icon, a hand-made pixel
            // sprite, power level 4 and the activated flag.
            AbilityInfo info = AbilityManager.New(
                PluginGuid,
                "Hungry",
                "sacrifice a creature to add it's stats to [creature]",
                typeof(Starving),
                Asset.LoadTexture("Hungry.png"));
            info.pixelIcon = hungrypix;
            info.powerLevel = 4;
            info.activated = true;
            Starving.ability = info.ability;

            CardInfo StarvingDisciple = CardManager.New(
                PluginGuid,
                "StarvingDisciple",
                "Starving Disciple",
                1,
                1)
                .SetPortrait(Asset.LoadTexture("portrait_Cartographer.png"))
                .SetEmissivePortrait(Asset.LoadTexture("CartographerEmission.png"))
                .AddAbilities(info.ability)
                .SetGBCPlayable(CardTemple.Wizard)
                .SetPixelPortrait(Asset.LoadTexture("StarvingDisciple.png"));
            List<GemType> sources = new List<GemType>() { GemType.Green };
            // SetRare is chained after SetCost because the card was already assigned to the local
            // before its cost was set.
            StarvingDisciple.SetCost(0, 0, 0, sources).SetRare();
        }

        /// <summary>
        /// Builds one rare Terrain card with the built-in Haunt and Submerge sigils and no custom
        /// ability.
        /// </summary>
        private void Add_SummonersFamiliar()//Magnificus
        {

            CardInfo SummonersFamiliar = CardManager.New(
                PluginGuid,
                "SummonersFamiliar",
                "Summoners Familiar",
                0,
                3)
                .SetDefaultPart3Card()
                .SetPortrait(Asset.LoadTexture("portrait_fire.png"))
                .SetEmissivePortrait(Asset.LoadTexture("portrait_fire.png"))
                .AddAbilities(Ability.Haunt, Ability.Submerge)
                .SetGBCPlayable(CardTemple.Wizard)
                .SetPixelPortrait(Asset.LoadTexture("SummonersFamiliar.png"));
            // The cost is a single orange gem, set the same way as for Rolling Stone.
            List<GemType> sources = new List<GemType>() { GemType.Orange };
            SummonersFamiliar.SetCost(0, 0, 0, sources);

            // The Terrain trait and rare flag are added after the cost, on the same CardInfo
            // object.
            SummonersFamiliar.AddTraits(Trait.Terrain).SetRare();
        }

        /// <summary>
        /// Registers the plain Vessel card, a 0/1 costing 1 energy with the built-in
        /// ReservoirAbility sigil.
        /// </summary>
        private void Add_Vessel()
        {
            // Vessel has no region or pool categories. The Vessel Buffer, Shielder,
            // Charger and Rioter sigils are described as acting on vessel cards.
            CardManager.New(
                PluginGuid,
                "Vessel",
                "Vessel",
                0,
                1)
                .SetPortrait(Asset.LoadTexture("portrait_fire.png"))
                .SetEmissivePortrait(Asset.LoadTexture("portrait_fire.png"))
                .AddAbilities(Ability.ReservoirAbility)
                .SetGBCPlayable(CardTemple.Tech)
                .SetPixelPortrait(Asset.LoadTexture("VesselPixel.png"))
                .SetEnergyCost(1);
        }

        private void Add_ZombieHorde()
        {
            // Horde Strike's returned ability id is attached directly to the card below and not
            // stored in a static field.
            AbilityInfo info = AbilityManager.New(
                PluginGuid,
                "Horde Strike",
                "[creature] attacks for as many zombies the owner of [creature] controls",
                typeof(HordeStrike),
                "HordeStrike.png").SetPixelAbilityIcon(Asset.LoadTexture("HordeStrikePixel.png"));

            // Zombie Horde is a 1/2 costing 4 bones; AddMetaCategories is called twice, first for
            // ChoiceNode and TraderOffer and then for GBCPlayable.
            CardInfo ZombieHorde = CardManager.New(
                PluginGuid,
                "GrimoraMod_ZombieHorde",
                "Zombie Horde",
                1,
                2,
                "Their countless numbers ever-rising, this swarm moves as one.")
                .AddMetaCategories(CardMetaCategory.ChoiceNode, CardMetaCategory.TraderOffer)
                .SetPortrait(Asset.LoadTexture("ZombieHorde.png"))
                .SetEmissivePortrait(Asset.LoadTexture("ZombieHordeEmission.png"))
                .AddAbilities(info.ability)
                .SetGBCPlayable(CardTemple.Undead)
                .SetPixelPortrait(Asset.LoadTexture("ZombieHordePixel.png"))
                .SetBonesCost(4)
                .AddMetaCategories(CardMetaCategory.GBCPlayable);
            // Like Sickly Queen, the finished card is also passed to CardManager.Add under the
            // same separate mod prefix string.
            CardManager.Add("arackulele.inscryption.grimoramod", ZombieHorde);
        }
    }
}
