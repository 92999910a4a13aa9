/*
 * Card sigil behaviours for an Inscryption mod, all nested in the plugin class. Each class opts
 * into board triggers through its RespondsTo methods. The matching On coroutines then change
 * cards, slots, stats or resources through the BoardManager and ResourcesManager singletons. Most
 * of them keep per-instance state that builds up across triggers, such as counters, a remembered
 * slot or a flag. Some classes depend on each other: Campfire gives Fire cards the traits that
 * Confections' gem test looks for, and Shanty counts cards that carry Anchor's ability. Several
 * checks match cards by displayed name, so renaming a card changes which branch it takes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DiskCardGame;
using BepInEx;
using HarmonyLib;
using UnityEngine;
using InscryptionAPI.Card;
using InscryptionAPI.Triggers;
using TextBox = GBC.TextBox;

namespace CoolMod
{
    public partial class Plugin : BaseUnityPlugin
    {
        public partial class Purity : AbilityBehaviour
        {
            /// <summary>
            /// Set once the assignment handler has applied Negate, and cleared when a card lands in
            /// the opposing slot, so each new occupant there is negated at most once by that path.
            /// </summary>
            private bool alreadydone = false;

            /// <summary>
            /// This method has no yield, so its body runs as soon as the game calls it, before the
            /// returned base coroutine is stepped.
            /// </summary>
            public override IEnumerator OnResolveOnBoard()
            {
                Debug.Log("resolve");
                // Negate is rebuilt from the opposing card's current abilities every time it is
                // read, so this test, the mod added below and the one CoolFlip checks are three
                // separate objects.
                if (!Card.OpposingSlot().Card.TemporaryMods.Contains(Negate))
                {
                    AudioController.Instance.PlaySound2D("magnificus_brush_splatter_bleach");
                    Card.slot.opposingSlot.Card.AddTemporaryMod(Negate);
                    // Started as its own coroutine rather than yielded, so resolution carries on
                    // without waiting for the flip and the text box.
                    base.StartCoroutine(CoolFlip());
                }
                return base.OnResolveOnBoard();
            }

            public override IEnumerator OnOtherCardAssignedToSlot(PlayableCard otherCard)
            {
                Debug.Log("assigned");
                // A card arriving in the slot across from this one clears the flag, so the
                // newcomer can be negated by the check below.
                if (otherCard.slot == Card.OpposingSlot())
                {
                    alreadydone = false;
                }
                if (!Card.OpposingSlot().Card.TemporaryMods.Contains(Negate) && alreadydone == false)
                {
                    alreadydone = true;
                    AudioController.Instance.PlaySound2D("magnificus_brush_splatter_bleach");
                    // Unlike the resolve path, this path only adds the mod; it plays no flip or
                    // text box.
                    Card.slot.opposingSlot.Card.AddTemporaryMod(Negate);
                }
                yield return base.OnOtherCardAssignedToSlot(otherCard);
            }


            /// <summary>
            /// Builds a new modification whose negateAbilities list every ability the opposing card
            /// has, from its temporary mods first and then from its base info. For example, base
            /// abilities [A] plus a temporary mod adding [B] give negateAbilities [B, A].
            /// Duplicates are kept as they come.
            /// </summary>
            public CardModificationInfo Negate
            {
                get
                {
                    CardModificationInfo mod = new CardModificationInfo
                    {
                        negateAbilities = new List<Ability> { }
                    };
                    // Each source is added only when its list is present, so a card with neither
                    // source gives an empty negate list.
                    if (Card.OpposingSlot().Card.TemporaryMods != null)
                    {
                        foreach (CardModificationInfo item in Card.OpposingSlot().Card.TemporaryMods)
                        {
                            mod.negateAbilities.AddRange(item.abilities);
                        }
                    }
                    if (Card.OpposingSlot().Card.Info.Abilities != null)
                    {
                        mod.negateAbilities.AddRange(Card.OpposingSlot().Card.Info.Abilities);
                    }

                    return mod;
                }
            }
            /// <summary>
            /// Visual feedback for the negation. It flips the opposing card face down and back,
            /// then names both cards in a text box.
            /// </summary>
            public IEnumerator CoolFlip()
            {
                if (!Card.OpposingSlot().Card.TemporaryMods.Contains(Negate))
                {
                    Card.slot.opposingSlot.Card.SetFaceDown(true);
                    // The card stays face down for 0.4 seconds before it is turned back up.
                    yield return new WaitForSeconds(0.4f);
                    Card.slot.opposingSlot.Card.SetFaceDown(false);
                    // The message is skipped when no GBC text box instance exists.
                    if (TextBox.Instance != null)
                        yield return TextBox.Instance.ShowUntilInput($"{Card.Info.displayedName} nullified {Card.OpposingCard().Info.displayedName}!");
                    yield return null;
                }
            }
        }
        /// <summary>
        /// Turns gem cards on the player's side into treat cards. It does this when it resolves and
        /// again whenever any other card resolves.
        /// </summary>
        public class Confections : AbilityBehaviour
        {
            internal static Ability ability;
            public override Ability Ability
            {
                get
                {
                    return ability;
                }
            }
            public override bool RespondsToResolveOnBoard()
            {
                return true;

            }
            public override bool RespondsToOtherCardResolve(PlayableCard otherCard)
            {
                return true;
            }
            public override bool RespondsToUpkeep(bool playerUpkeep)
            {
                return true;    
            }

            /// <summary>
            /// Walks every player slot. Only cards that carry both the Gem trait and the
            /// NoSacrifices trait are replaced; empty slots and all other cards are left alone.
            /// </summary>
            public override IEnumerator OnResolveOnBoard()
            {
                for (int i = 0; i < BoardManager.Instance.playerSlots.Count; i++)
                {
                    if (BoardManager.Instance.playerSlots[i].Card != null)
                    {
                        if (BoardManager.Instance.playerSlots[i].Card.HasTrait(Trait.Gem) && BoardManager.Instance.playerSlots[i].Card.HasTrait(Trait.NoSacrifices))
                        {
                            // The displayed name picks the treat. For example, a "Ruby Mox"
                            // becomes the RubyTreat card in the same slot.
                            if (BoardManager.Instance.playerSlots[i].Card.Info.displayedName == "Sapphire Mox")
                            {
                                // In every branch, the gem first takes 333 damage and only then is
                                // the treat created in that slot, so the new card is placed after
                                // the hit has resolved.
                                yield return BoardManager.Instance.playerSlots[i].Card.TakeDamage(333);
                                yield return BoardManager.Instance.CreateCardInSlot(CardLoader.GetCardByName("mirevel.inscryption.coolmod_SapphireTreat"), BoardManager.Instance.playerSlots[i], 0.1f, true);
                            }
                            else if (BoardManager.Instance.playerSlots[i].Card.Info.displayedName == "Ruby Mox")
                            {
                                yield return BoardManager.Instance.playerSlots[i].Card.TakeDamage(333);
                                yield return BoardManager.Instance.CreateCardInSlot(CardLoader.GetCardByName("mirevel.inscryption.coolmod_RubyTreat"), BoardManager.Instance.playerSlots[i], 0.1f, true);

                            }
                            else if (BoardManager.Instance.playerSlots[i].Card.Info.displayedName == "Emerald Mox")
                            {
                                yield return BoardManager.Instance.playerSlots[i].Card.TakeDamage(333);
                                yield return BoardManager.Instance.CreateCardInSlot(CardLoader.GetCardByName("mirevel.inscryption.coolmod_EmeraldTreat"), BoardManager.Instance.playerSlots[i], 0.1f, true);
                            }
                            else if (BoardManager.Instance.playerSlots[i].Card.Info.displayedName == "Bleene's Mox")
                            {
                                yield return BoardManager.Instance.playerSlots[i].Card.TakeDamage(333);
                                yield return BoardManager.Instance.CreateCardInSlot(CardLoader.GetCardByName("mirevel.inscryption.coolmod_BleeneTreat"), BoardManager.Instance.playerSlots[i], 0.1f, true);
                            }
                            else if (BoardManager.Instance.playerSlots[i].Card.Info.displayedName == "Goranj's Mox")
                            {
                                yield return BoardManager.Instance.playerSlots[i].Card.TakeDamage(333);
                                yield return BoardManager.Instance.CreateCardInSlot(CardLoader.GetCardByName("mirevel.inscryption.coolmod_GoranjTreat"), BoardManager.Instance.playerSlots[i], 0.1f, true);
                            }
                            else if (BoardManager.Instance.playerSlots[i].Card.Info.displayedName == "Orlu's Mox")
                            {
                                yield return BoardManager.Instance.playerSlots[i].Card.TakeDamage(333);
                                yield return BoardManager.Instance.CreateCardInSlot(CardLoader.GetCardByName("mirevel.inscryption.coolmod_OrluTreat"), BoardManager.Instance.playerSlots[i], 0.1f, true);
                            }
                            else if (BoardManager.Instance.playerSlots[i].Card.Info.displayedName == "Rolling Stone")
                            {
                                yield return BoardManager.Instance.playerSlots[i].Card.TakeDamage(333);
                                yield return BoardManager.Instance.CreateCardInSlot(CardLoader.GetCardByName("mirevel.inscryption.coolmod_RollingTreat"), BoardManager.Instance.playerSlots[i], 0.1f, true);
                            }
                            else
                            {
                                // Any gem whose name is not listed, including a Fire card that
                                // Campfire gave both traits to, becomes a PrismTreat.
                                yield return BoardManager.Instance.playerSlots[i].Card.TakeDamage(333);
                                yield return BoardManager.Instance.CreateCardInSlot(CardLoader.GetCardByName("mirevel.inscryption.coolmod_PrismTreat"), BoardManager.Instance.playerSlots[i], 0.1f, true);
                            }
                        }

                    }
                }
                yield return base.OnResolveOnBoard();
            }
            /// <summary>
            /// Repeats the same scan so that gems played after this card are also converted. Treats
            /// created here can start further resolve triggers of their own.
            /// </summary>
            public override IEnumerator OnOtherCardResolve(PlayableCard otherCard)
            {
                for (int i = 0; i < BoardManager.Instance.playerSlots.Count; i++)
                {
                    if (BoardManager.Instance.playerSlots[i].Card != null)
                    {
                        if (BoardManager.Instance.playerSlots[i].Card.HasTrait(Trait.Gem) && BoardManager.Instance.playerSlots[i].Card.HasTrait(Trait.NoSacrifices))
                        {
                            if (BoardManager.Instance.playerSlots[i].Card.Info.displayedName == "Sapphire Mox")
                            {
                                yield return BoardManager.Instance.playerSlots[i].Card.TakeDamage(333);
                                yield return BoardManager.Instance.CreateCardInSlot(CardLoader.GetCardByName("mirevel.inscryption.coolmod_SapphireTreat"), BoardManager.Instance.playerSlots[i], 0.1f, true);
                            }
                            else if (BoardManager.Instance.playerSlots[i].Card.Info.displayedName == "Ruby Mox")
                            {
                                yield return BoardManager.Instance.playerSlots[i].Card.TakeDamage(333);
                                yield return BoardManager.Instance.CreateCardInSlot(CardLoader.GetCardByName("mirevel.inscryption.coolmod_RubyTreat"), BoardManager.Instance.playerSlots[i], 0.1f, true);

                            }
                            else if (BoardManager.Instance.playerSlots[i].Card.Info.displayedName == "Emerald Mox")
                            {
                                yield return BoardManager.Instance.playerSlots[i].Card.TakeDamage(333);
                                yield return BoardManager.Instance.CreateCardInSlot(CardLoader.GetCardByName("mirevel.inscryption.coolmod_EmeraldTreat"), BoardManager.Instance.playerSlots[i], 0.1f, true);
                            }
                            else if (BoardManager.Instance.playerSlots[i].Card.Info.displayedName == "Bleene's Mox")
                            {
                                yield return BoardManager.Instance.playerSlots[i].Card.TakeDamage(333);
                                yield return BoardManager.Instance.CreateCardInSlot(CardLoader.GetCardByName("mirevel.inscryption.coolmod_BleeneTreat"), BoardManager.Instance.playerSlots[i], 0.1f, true);
                            }
                            else if (BoardManager.Instance.playerSlots[i].Card.Info.displayedName == "Goranj's Mox")
                            {
                                yield return BoardManager.Instance.playerSlots[i].Card.TakeDamage(333);
                                yield return BoardManager.Instance.CreateCardInSlot(CardLoader.GetCardByName("mirevel.inscryption.coolmod_GoranjTreat"), BoardManager.Instance.playerSlots[i], 0.1f, true);
                            }
                            else if (BoardManager.Instance.playerSlots[i].Card.Info.displayedName == "Orlu's Mox")
                            {
                                yield return BoardManager.Instance.playerSlots[i].Card.TakeDamage(333);
                                yield return BoardManager.Instance.CreateCardInSlot(CardLoader.GetCardByName("mirevel.inscryption.coolmod_OrluTreat"), BoardManager.Instance.playerSlots[i], 0.1f, true);
                            }
                            else if (BoardManager.Instance.playerSlots[i].Card.Info.displayedName == "Rolling Stone")
                            {
                                yield return BoardManager.Instance.playerSlots[i].Card.TakeDamage(333);
                                yield return BoardManager.Instance.CreateCardInSlot(CardLoader.GetCardByName("mirevel.inscryption.coolmod_RollingTreat"), BoardManager.Instance.playerSlots[i], 0.1f, true);
                            }
                            else
                            {
                                yield return BoardManager.Instance.playerSlots[i].Card.TakeDamage(333);
                                yield return BoardManager.Instance.CreateCardInSlot(CardLoader.GetCardByName("mirevel.inscryption.coolmod_PrismTreat"), BoardManager.Instance.playerSlots[i], 0.1f, true);
                            }
                        }

                    }
                }
                yield return base.OnOtherCardResolve(otherCard);
            }
        }
        /// <summary>
        /// A conduit-null behaviour that grows this card's health each player upkeep, based on how
        /// many other conduit cards the player has.
        /// </summary>
        public class Convalesce : ConduitNull, IPassiveHealthBuff
        {
            public override Ability Ability
            {
                get
                {
                    return (Ability)50;
                }
            }
            /// <summary>
            /// The running health bonus. It only ever rises and is never reset in this class.
            /// </summary>
            public int x = 0;
            /// <summary>
            /// Reacts only on the player's own upkeep.
            /// </summary>
            public override bool RespondsToUpkeep(bool playerUpkeep)
            {
                if (playerUpkeep == true)
                {
                    return true;
                }
                else
                { return false; }
            }
            /// <summary>
            /// The bonus applies only when the target's Info is the same object as this card's
            /// Info; every other target gets 0.
            /// </summary>
            public int GetPassiveHealthBuff(PlayableCard target)
            {
                if (target.Info != Card.Info)
                    return 0;
                return x;
            }
            public override IEnumerator OnUpkeep(bool playerUpkeep)
            {

                // Each player card with a conduit ability, other than this card, adds 1 and shows
                // its own message. With two such cards, the bonus grows by 2 per upkeep, reaching
                // 6 after three upkeeps.
                for (int i = 0; i < BoardManager.Instance.playerSlots.Count; i++)
                {
                    if (BoardManager.Instance.playerSlots[i].Card != null)
                    {
                        if (BoardManager.Instance.playerSlots[i].Card.HasConduitAbility() && BoardManager.Instance.playerSlots[i].Card != Card)
                        {
                            if (TextBox.Instance != null)
                                yield return TextBox.Instance.ShowUntilInput($"{Card.Info.displayedName} grew bulkier!");
                            x += 1;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Takes one of the player's energy on each opponent upkeep, storing up to 4. When the card
        /// dies it pays out two bones for each stored energy.
        /// </summary>
        public class Crossboned : AbilityBehaviour
        {
            internal static Ability ability;
            public override Ability Ability
            {
                get
                {
                    return ability;
                }
            }
            /// <summary>
            /// The number of energy cells stolen so far, from 0 to 4.
            /// </summary>
            private int bones = 0;
            /// <summary>
            /// Fires only on the opponent's upkeep, because playerUpkeep must be false.
            /// </summary>
            public override bool RespondsToUpkeep(bool playerUpkeep)
            {
                if (playerUpkeep == false)
                {
                    return true;
                }
                else
                { return false; }
            }
            public override bool RespondsToDie(bool wasSacrifice, PlayableCard killer)
            {
                return true;
            }
            public override IEnumerator OnUpkeep(bool playerUpkeep)
            {
                // If energy is available but four cells are already stored, nothing happens and no
                // message is shown. With no energy at all, the negation animation plays instead.
                if (Singleton<ResourcesManager>.Instance.PlayerEnergy > 0)
                {
                    if (bones < 4)
                    {
                        bones++;
                        yield return TextBox.Instance.ShowUntilInput($"{Card.Info.displayedName} steals an energy cell, and stores it within. (x{bones})");
                        // The count goes up and the message shows it before the energy is spent.
                        yield return Singleton<ResourcesManager>.Instance.SpendEnergy(1);
                    }
                }
                else
                {
                    yield return TextBox.Instance.ShowUntilInput($"{Card.Info.displayedName} has no energy to steal.");
                    Card.Anim.NegationEffect();
                }
                yield return base.OnUpkeep(playerUpkeep);
            }
            public override IEnumerator OnDie(bool wasSacrifice, PlayableCard killer)
            {
                // The payout is twice the stored count. For example, 3 thefts give 6 bones, the
                // cap of 4 gives 8, and a card that stole nothing adds 0.
                yield return TextBox.Instance.ShowUntilInput($"{Card.Info.displayedName}  burst into {bones * 2} bones!");
                yield return Singleton<ResourcesManager>.Instance.AddBones(bones * 2);
                yield return base.OnDie(wasSacrifice, killer);
            }
        }
        /// <summary>
        /// Records the slot this card first resolved in and pushes out any other card that is later
        /// moved into that slot.
        /// </summary>
        public class Anchor : AbilityBehaviour
        {
            /// <summary>
            /// Stays null until the first resolve. Until then, no assignment matches it.
            /// </summary>
            public CardSlot startslot = null;
            internal static Ability ability;
            /// <summary>
            /// Makes sure only the first resolve sets startslot, so later resolves do not move the
            /// anchor point.
            /// </summary>
            private bool replayed = false;
            public override Ability Ability
            {
                get
                {
                    return ability;
                }
            }
            public override bool RespondsToOtherCardAssignedToSlot(PlayableCard otherCard)
            {
                return true;
            }
            public override bool RespondsToResolveOnBoard()
            {
                return true;
            }
            /// <summary>
            /// When another card is moved into the remembered slot, it is pushed to the slot on its
            /// right (on its left at the right edge), and after a short pause this card is put back
            /// into that slot.
            /// </summary>
            public override IEnumerator OnOtherCardAssignedToSlot(PlayableCard otherCard)
            {
                // The otherCard != Card test keeps this card's own return to startslot from
                // starting the push again.
                if (otherCard.slot == startslot && otherCard != Card)
                {
                    Debug.Log("push");
                    yield return TextBox.Instance.ShowUntilInput("...but a true pirate never loses ground!");
                    // The push must happen before this card is reassigned, so that startslot is
                    // free when the card comes back.
                    yield return Singleton<BoardManager>.Instance.AssignCardToSlot(otherCard, Singleton<BoardManager>.Instance.GetAdjacent(startslot, false) ?? Singleton<BoardManager>.Instance.GetAdjacent(startslot, true));
                    yield return new WaitForSeconds(0.2f);
                    yield return Singleton<BoardManager>.Instance.AssignCardToSlot(Card, startslot);
                }
                yield return base.OnOtherCardAssignedToSlot(otherCard);
            }
            /// <summary>
            /// Like Purity's resolve handler, this is not an iterator, so the slot is recorded as
            /// soon as the method is called.
            /// </summary>
            public override IEnumerator OnResolveOnBoard()
            {
                if (!replayed)
                {
                    startslot = Card.slot;
                    replayed = true;
                }
                return base.OnResolveOnBoard();
            }
        }
        /// <summary>
        /// A variable-stat card whose attack follows how many Anchor cards are in play. It shows
        /// the Ants stat icon.
        /// </summary>
        public class Shanty : VariableStatBehaviour
        {
            /// <summary>
            /// The Anchor count. It is seeded once from the whole board and then kept up to date as
            /// other cards resolve and die.
            /// </summary>
            private int x = 0;
            public override SpecialStatIcon IconType
            {
                get
                {
                    return SpecialStatIcon.Ants;
                }
            }
            public override bool RespondsToResolveOnBoard()
            {
                return true;
            }
            public override bool RespondsToOtherCardResolve(PlayableCard otherCard)
            {
                return true;
            }
            public override bool RespondsToOtherCardDie(PlayableCard card, CardSlot deathSlot, bool fromCombat, PlayableCard killer)
            {
                return true;
            }
            public override IEnumerator OnResolveOnBoard()
            {
                // The first count scans allSlots, so Anchor cards on both sides of the board are
                // counted, including this card if it has Anchor.
                for (int i = 0; i < BoardManager.Instance.allSlots.Count; i++)
                {
                    if (BoardManager.Instance.allSlots[i].Card != null)
                    {
                        if (BoardManager.Instance.allSlots[i].Card.HasAbility(Plugin.Anchor.ability))
                        {
                            x += 1;
                        }
                    }
                }
                return base.OnResolveOnBoard();
            }
            /// <summary>
            /// Attack is the count minus one, and the second entry, health, stays 0. For example,
            /// with two Anchor cards x is 2 and the displayed attack is 1.
            /// </summary>
            public override int[] GetStatValues()
            {
                int[] i = new int[2];
                i[0] = x - 1;
                return i;
            }
            public override IEnumerator OnOtherCardResolve(PlayableCard otherCard)
            {
                // After the first count, only Anchor cards on the player's side raise the total.
                if (otherCard.HasAbility(Plugin.Anchor.ability) && otherCard.IsPlayerCard())
                {
                    x += 1;
                }
                return base.OnOtherCardResolve(otherCard);
            }
            public override IEnumerator OnOtherCardDie(PlayableCard card, CardSlot deathSlot, bool fromCombat, PlayableCard killer)
            {
                // Likewise, only the deaths of the player's own Anchor cards lower it.
                if (card.HasAbility(Plugin.Anchor.ability) && card.IsPlayerCard())
                {
                    x -= 1;
                }
                return base.OnOtherCardDie(card, deathSlot, fromCombat, killer);
            }
        }
        /// <summary>
        /// A passive attack buff that makes a target's attack equal to its current health.
        /// </summary>
        public class Drunken : AbilityBehaviour, IPassiveAttackBuff
        {
            internal static Ability ability;
            public override Ability Ability
            {
                get
                {
                    return ability;
                }
            }
            /// <summary>
            /// The buff fills the gap between health and attack. With health 5, base attack 1 and
            /// attack modifications of 2, it returns 2, so 1 + 2 + 2 = 5.
            /// </summary>
            public int GetPassiveAttackBuff(PlayableCard target)
            {
                // While this card is off the board, it gives no buff to any target.
                if (!Card.OnBoard)
                    return 0;
                // The result can be negative when health is below attack, which lowers the attack.
                return target.Health - target.Info.baseAttack - target.GetAttackModifications();
            }
        }
        /// <summary>
        /// An activated ability costing 1 blood that places a Fire card in the slot where some
        /// other card most recently died.
        /// </summary>
        public class toaster : ExtendedActivatedAbilityBehaviour
        {
            internal static Ability ability;
            public override Ability Ability
            {
                get
                {
                    return ability;
                }
            }
            public override int StartingBloodCost
            {
                get
                {
                    return 1;
                }
            }
            public override bool CanActivate()
            {
                return true;
            }
            /// <summary>
            /// The last death slot seen. It stays null until another card has died and is
            /// overwritten by each later death.
            /// </summary>
            CardSlot slot = null;
            public override bool RespondsToOtherCardDie(PlayableCard card, CardSlot deathSlot, bool fromCombat, PlayableCard killer)
            {
                return true;
            }
            /// <summary>
            /// Activation is always allowed, so the Fire card goes into whatever slot was last
            /// recorded.
            /// </summary>
            public override IEnumerator Activate()
            {
                yield return BoardManager.Instance.CreateCardInSlot(CardLoader.GetCardByName("mirevel.inscryption.coolmod_Fire"), slot, 0.1f, true);
                if (TextBox.Instance != null)
                    yield return TextBox.Instance.ShowUntilInput($"{Card.Info.displayedName} failed to make toast!");
                // Clears any forced cursor type once the activation has finished.
                InteractionCursor.Instance.ClearForcedCursorType();
                Debug.Log("pressed");
            }

            /// <summary>
            /// Not an iterator, so the slot is stored as soon as the death trigger calls this
            /// method.
            /// </summary>
            public override IEnumerator OnOtherCardDie(PlayableCard card, CardSlot deathSlot, bool fromCombat, PlayableCard killer)
            {
                slot = deathSlot;
                return base.OnOtherCardDie(card, deathSlot, fromCombat, killer);
            }
        }
        /// <summary>
        /// While this card is on the board, cards named "Fire" on the player's side are given the
        /// Gem and NoSacrifices traits; when it dies, those Fire cards are set back to Gem only.
        /// </summary>
        public class Campfire : AbilityBehaviour
        {
            internal static Ability ability;
            public override Ability Ability
            {
                get
                {
                    return ability;
                }
            }
            /// <summary>
            /// A field initializer, so it copies Molotov's static ability value at the moment each
            /// behaviour is created.
            /// </summary>
            public Ability flammable = Plugin.Molotov.ability;
            public override bool RespondsToResolveOnBoard()
            {
                return true;
            }
            public override bool RespondsToOtherCardResolve(PlayableCard otherCard)
            {
                return true;
            }
            public override bool RespondsToDie(bool wasSacrifice, PlayableCard killer)
            {
                return true;
            }
            public override IEnumerator OnResolveOnBoard()
            {
                for (int i = 0; i < BoardManager.Instance.playerSlots.Count; i++)
                {
                    // Both conditions are checked for each slot, so nothing changes if this card
                    // is not on the board.
                    if (BoardManager.Instance.playerSlots[i].Card != null && Card.OnBoard)
                    {
                        if (BoardManager.Instance.playerSlots[i].Card.Info.displayedName == "Fire")
                        {
                            // The traits are set on the card's Info, which is also what
                            // Confections' Gem and NoSacrifices test looks at.
                            BoardManager.Instance.playerSlots[i].Card.Info.SetTraits(Trait.Gem, Trait.NoSacrifices);
                        }
                    }
                }
                yield return base.OnResolveOnBoard();
            }
            /// <summary>
            /// Runs the same update whenever any other card resolves, so Fire cards placed later
            /// also get the traits.
            /// </summary>
            public override IEnumerator OnOtherCardResolve(PlayableCard otherCard)
            {
                for (int i = 0; i < BoardManager.Instance.playerSlots.Count; i++)
                {
                    if (BoardManager.Instance.playerSlots[i].Card != null && Card.OnBoard)
                    {
                        if (BoardManager.Instance.playerSlots[i].Card.Info.displayedName == "Fire")
                        {
                            BoardManager.Instance.playerSlots[i].Card.Info.SetTraits(Trait.Gem, Trait.NoSacrifices);
                        }
                    }
                }
                return base.OnOtherCardResolve(otherCard);
            }
            /// <summary>
            /// Not an iterator, so the reset loop runs when the death trigger calls this method and
            /// before the base coroutine is stepped.
            /// </summary>
            public override IEnumerator OnDie(bool wasSacrifice, PlayableCard killer)
            {
                for (int i = 0; i < BoardManager.Instance.playerSlots.Count; i++)
                {
                    if (BoardManager.Instance.playerSlots[i].Card != null && Card.OnBoard)
                    {
                        // Only Fire cards that still carry NoSacrifices are changed; SetTraits is
                        // called with Gem alone.
                        if (BoardManager.Instance.playerSlots[i].Card.Info.displayedName == "Fire" && BoardManager.Instance.playerSlots[i].Card.HasTrait(Trait.NoSacrifices))
                        {
                            BoardManager.Instance.playerSlots[i].Card.Info.SetTraits(Trait.Gem);
                        }
                    }
                }
                return base.OnDie(wasSacrifice, killer);
            }
        }

        public partial class ShieldGems : AbilityBehaviour
        {
            /// <summary>
            /// Returns the static ability value held in the field below.
            /// </summary>
            public override Ability Ability
            {
                get
                {
                    return ability;
                }
            }
            internal static Ability ability;
            /// <summary>
            /// Both triggers answer true, so the matching On handlers run whenever this card
            /// resolves and whenever any other card resolves.
            /// </summary>
            public override bool RespondsToOtherCardResolve(PlayableCard otherCard)
            {
                return true;
            }
            public override bool RespondsToResolveOnBoard()
            {
                return true;
            }
        }
	}
}
