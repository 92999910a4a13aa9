/*
 * Loads the mod through Game.Load, alone or with one companion plugin, and checks what lands in
 * the card, sigil, stat icon, special trigger, starter deck, death card and pack registries.
 * Output captures console text so a test can check the load message or the example program's
 * listing. The assembly turns off test parallelization, so one test's console redirect and
 * registry state never overlap another's.
 */
using System;
using System.IO;
using System.Linq;
using DiskCardGame;
using Infiniscryption.P03KayceeRun;
using Infiniscryption.P03KayceeRun.Cards;
using Infiniscryption.PackManagement;
using InscryptionAPI.Ascension;
using InscryptionAPI.Card;
using Xunit;
using static CoolMod.Tests.Game;

namespace CoolMod.Tests
{
    public class LoadingTests
    {
        /// <summary>
        /// Swaps Console.Out for a StringWriter around the action and returns whatever was written.
        /// </summary>
        private static string Output(Action action)
        {
            TextWriter console = Console.Out;
            StringWriter output = new StringWriter();
            Console.SetOut(output);
            try
            {
                action();
            }
            finally
            {
                // Restoring in finally means a throwing action still leaves the real console in
                // place for later tests.
                Console.SetOut(console);
            }
            return output.ToString();
        }

        [Fact]
        public void LoadWithoutCompanionsRegistersEverything()
        {
            Assert.Contains("Loaded Coolmod!", Output(() => Load()));

            // Pins how many cards are registered under the mod's own prefix, so an added or
            // dropped card fails here.
            Assert.Equal(63, CardManager.CardsByModPrefix[Mod].Count);
            CardInfo kite = Info("BlackKite");
            // Comparing a tuple checks four fields in one assertion, and a failure prints the
            // whole tuple.
            Assert.Equal((2, 2, 2, CardTemple.Nature), (kite.baseAttack, kite.baseHealth, kite.bloodCost, kite.temple));
            // Sigil takes the last added ability with that rulebook name, so this also requires
            // the kite to carry exactly that one sigil.
            Assert.Equal(new[] { Sigil("Pyromania") }, kite.Abilities);
            Assert.Contains(CardMetaCategory.GBCPlayable, kite.metaCategories);
            CardInfo enlightened = Info("Enlightened");
            Assert.Equal((1, 1, CardTemple.Wizard), (enlightened.baseAttack, enlightened.baseHealth, enlightened.temple));
            Assert.Equal(new[] { GemType.Blue }, enlightened.gemsCost);
            Assert.Contains(CardMetaCategory.TraderOffer, Info("DrunkMage").metaCategories);
            // The evolve target is stored as a card name, so it is resolved through CardLoader
            // before its displayed name is checked.
            Assert.Equal("Grandma", CardLoader.GetCardByName(Info("Wrinkler").evolveIntoName).displayedName);
            Assert.All(new[] { "CargoLoaderProtect", "CargoLoaderBuff", "CargoLoaderCost" }, name => Assert.Contains(Ability.Transformer, Info(name).Abilities));

            // Order matters: index 0 must be Shanty and index 1 AntFeaster, which the next two
            // lines rely on.
            Assert.Equal(new[] { typeof(Plugin.Shanty), typeof(Plugin.AntFeaster) }, StatIconManager.NewStatIcons.Select(i => i.VariableStatBehavior));
            Assert.Equal(StatIconManager.NewStatIcons[1].Id, Info("Anteater").specialStatIcon);
            Assert.Equal(StatIconManager.NewStatIcons[0].Id, Info("DavyJones").specialStatIcon);
            Assert.Contains(SpecialTriggeredAbilityManager.NewSpecialTriggers, s => s.AbilityName == "PortraitCheck" && s.AbilityBehaviour == typeof(Plugin.ShieldPortrait));
            Assert.Contains(SpecialTriggeredAbilityManager.NewSpecialTriggers, s => s.AbilityName == "Special" && s.AbilityBehaviour == typeof(Plugin.Blunt));

            // Only the four starter decks added without companions; the P03 test skips these four
            // to reach its own.
            Assert.Equal(new[] { "WorldBurn", "Geophage", "AntsMore", "Grimiore" }, StarterDeckManager.NewDecks.Select(d => d.Title));
            Assert.Equal(new[] { Mod + "_Phoenix", Mod + "_BlackKite", "MudTurtle" }, StarterDeckManager.NewDecks[0].CardNames);
            Assert.All(StarterDeckManager.NewDecks, d => Assert.Equal(3, d.CardNames.Count));

            // Default death cards are checked by position, so registration order matters.
            CardModificationInfo gold = DeathCardManager.DefaultDeathCards[0], mirevel = DeathCardManager.DefaultDeathCards[1];
            Assert.Equal(("Gold", 2, 4, 4), (gold.nameReplacement, gold.attackAdjustment, gold.healthAdjustment, gold.bonesCostAdjustment));
            Assert.Equal(new[] { Sigil("Inverse Fireman"), Sigil("Flammable") }, gold.abilities);
            Assert.Equal(("Mirevel", 5, 5, 3), (mirevel.nameReplacement, mirevel.attackAdjustment, mirevel.healthAdjustment, mirevel.bloodCostAdjustment));
            Assert.Equal(new[] { Sigil("Purity") }, mirevel.abilities);

            // Reads from the base-game ability list, so these checks cover text on existing sigils
            // rather than new ones.
            string Rules(Ability ability) => AbilityManager.BaseGameAbilities.AbilityByID(ability).Info.rulebookDescription;
            Assert.StartsWith("When [creature] is played, all Gems", Rules(Ability.ShieldGems));
            Assert.StartsWith("at the end of your turn", Rules(Ability.Transformer));
            Assert.StartsWith("When Gems on your side of the field die", Rules(Ability.ExplodeGems));
            Assert.StartsWith("When [creature] deals damage", Rules(Ability.GainAttackOnKill));

            // None of these names has a mod-prefixed card, so Info falls back to the base cards of
            // the same name.
            Assert.All(new[] { "Ant", "AntQueen", "AntFlying" }, name => Assert.Contains(CardMetaCategory.GBCPlayable, Info(name).metaCategories));
            Assert.All(new[] { "CellBuff", "LatcherShield", "XformerPorcupineBot" }, name => Assert.Equal(CardTemple.Tech, Info(name).temple));
            Assert.All(new[] { "MoxRuby", "MoxSapphire", "MoxEmerald" }, name => Assert.Contains(Plugin.PortraitChecker, Info(name).specialAbilities));
            // Both sides are sorted, so registration order under this other prefix does not
            // matter, only the set of names.
            Assert.Equal(
                new[] { "Blunderbuster", "Cartographer", "Executioner", "Grandma", "Bloated Body", "Mellified Man", "Necronomicon", "Excorcist", "Sickly Queen", "Zombie Horde" }.OrderBy(n => n),
                CardManager.CardsByModPrefix["arackulele.inscryption.grimoramod"].Select(c => c.displayedName).OrderBy(n => n));
            // Without the pack plugin, the mod's pack info has no title.
            Assert.Null(PackManager.GetPackInfo(Mod).Title);
        }

        [Fact]
        public void LoadWithP03CompanionAddsTechDecksAndPixelArt()
        {
            // Game.Load puts the companion between the API plugin and the mod's plugin in the
            // start order.
            Load(typeof(P03Plugin));

            Assert.Equal(new[] { "TechnoMox", "TechnoConduit", "TechnoBurn", "TechnoReboot" }, StarterDeckManager.NewDecks.Skip(4).Select(d => d.Title));
            Assert.NotNull(AbilityManager.NewAbilities.AbilityByID(ConduitProtector.AbilityID).Info.pixelIcon);
            Assert.NotNull(AbilityManager.NewAbilities.AbilityByID(CellEvolve.AbilityID).Info.pixelIcon);
            // These cards come from the companion, under its prefix, and must have pixel portraits
            // after the mod loads.
            Assert.All(new[] { "P03KCMXP1_ConduitProtector", "P03KCMXP1_FrankenBot", "P03KCMXP1_Executor" }, name => Assert.NotNull(CardManager.NewCards.CardByName(name).pixelPortrait));
        }

        [Fact]
        public void LoadWithPackManagerDescribesThePack()
        {
            Load(typeof(PackPlugin));

            PackInfo pack = PackManager.GetPackInfo(Mod);
            Assert.Equal("Mirevel and Robin's Cool Mod for Attractive People", pack.Title);
            Assert.Equal("full of cards for all acts of the game.", pack.Description);
            Assert.NotNull(pack.Texture);
            Assert.True(pack.SplitPackByCardTemple);
            // Order-sensitive: the pack must list exactly these three metacategories in this
            // order.
            Assert.Equal(new[] { PackInfo.PackMetacategory.LeshyPack, PackInfo.PackMetacategory.P03Pack, PackInfo.PackMetacategory.GrimoraPack }, pack.ValidFor);
        }

        [Fact]
        public void ExampleLoadsTheModAndListsItsCards()
        {
            // Runs the Example assembly's entry point with an empty argument array and keeps
            // everything it printed.
            string output = Output(() => System.Reflection.Assembly.Load("Example").EntryPoint.Invoke(null, new object[] { new string[0] }));

            Assert.Contains("Loaded Coolmod!", output);
            Assert.Contains("TechnoReboot: mirevel.inscryption.coolmod_SoftwarePirate", output);
            Assert.Contains("Pack: Mirevel and Robin's Cool Mod", output);
            // Fixes the listing format: name, internal name, attack/health, each cost and the
            // sigils.
            Assert.Contains("Black Kite (mirevel.inscryption.coolmod_BlackKite) 2/2; 2 blood, 0 bones, 0 energy, gems []; sigils: Pyromania", output);
        }
    }
}
