// Does the loader's part: starts the modding library, both companion mods and the mod through the
// stand-in loader, then prints what the mod registered.
using System;
using System.Linq;
using BepInEx.Bootstrap;
using DiskCardGame;
using Infiniscryption.PackManagement;
using InscryptionAPI.Ascension;
using InscryptionAPI.Card;

// The order matters: Start skips any plug-in whose hard dependency was not started earlier in this
// list. Both companions name the modding library's GUID as a hard dependency. Start also clears
// earlier plug-ins, patches, cards and packs.
Chainloader.Start(typeof(InscryptionAPI.InscryptionAPIPlugin), typeof(Infiniscryption.P03KayceeRun.P03Plugin), typeof(PackPlugin), typeof(CoolMod.Plugin));

Console.WriteLine("\nStarter decks:");
foreach (StarterDeckManager.FullStarterDeck deck in StarterDeckManager.NewDecks)
{
    Console.WriteLine($"  {deck.Title}: {string.Join(", ", deck.CardNames)}");
}

// GetPackInfo makes an empty pack for an unknown prefix, so an unregistered pack prints blank
// fields instead of failing.
PackInfo pack = PackManager.GetPackInfo("mirevel.inscryption.coolmod");
Console.WriteLine($"\nPack: {pack.Title} - {pack.Description} (split by temple: {pack.SplitPackByCardTemple}; for {string.Join(", ", pack.ValidFor)})");

Console.WriteLine("\nCards:");
foreach (CardInfo card in CardManager.CardsByModPrefix["mirevel.inscryption.coolmod"])
{
    string costs = $"{card.bloodCost} blood, {card.bonesCost} bones, {card.energyCost} energy, gems [{string.Join(" ", card.gemsCost)}]";
    // Where the lookup gives null, the sigil prints as its enum value.
    string sigils = string.Join(", ", card.Abilities.Select(a => AbilityManager.NewAbilities.AbilityByID(a)?.Info.rulebookName ?? a.ToString()));
    Console.WriteLine($"  {card.displayedName} ({card.name}) {card.baseAttack}/{card.baseHealth}; {costs}; sigils: {sigils}");
}
