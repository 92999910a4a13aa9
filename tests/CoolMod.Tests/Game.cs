using System;
using System.Collections;
using System.Linq;
using BepInEx.Bootstrap;
using DiskCardGame;
using InscryptionAPI;
using InscryptionAPI.Card;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CoolMod.Tests
{
    /// <summary>Starts the mod through the stand-in loader and plays cards on a stand-in board.</summary>
    internal static class Game
    {
        public const string Mod = "mirevel.inscryption.coolmod";

        public static void Load(params Type[] companions)
        {
            Chainloader.Start(new[] { typeof(InscryptionAPIPlugin) }.Concat(companions).Append(typeof(Plugin)).ToArray());
        }

        /// <summary>A fresh load and a battle on a 2D board (or a 3D one) with that deck.</summary>
        public static void Battle(bool threeD = false, params string[] deck)
        {
            Load();
            DiskCardGame.Battle.Start(deck.Select(Info), threeD);
        }

        /// <summary>A mod card by its name after the prefix, else a base card.</summary>
        public static CardInfo Info(string name)
        {
            return CardLoader.GetCardByName(CardManager.NewCards.Any(c => c.name == Mod + "_" + name) ? Mod + "_" + name : name);
        }

        /// <summary>A sigil the mod added, by its rulebook name.</summary>
        public static Ability Sigil(string rulebookName)
        {
            return AbilityManager.NewAbilities.Last(a => a.Info.rulebookName == rulebookName).Id;
        }

        public static CardSlot Slot(int index, bool opponent = false)
        {
            return (opponent ? BoardManager.Instance.opponentSlots : BoardManager.Instance.playerSlots)[index];
        }

        public static PlayableCard Play(string name, int index, bool opponent = false)
        {
            Run(BoardManager.Instance.CreateCardInSlot(Info(name), Slot(index, opponent)));
            return Slot(index, opponent).Card;
        }

        public static void Run(IEnumerator routine) => BoardManager.Instance.StartCoroutine(routine);
    }
}
