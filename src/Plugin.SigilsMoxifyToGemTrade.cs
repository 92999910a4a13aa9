/*
 * Card sigils for an Inscryption mod built on InscryptionAPI: each nested class is an
 * AbilityBehaviour that the game calls at set points, such as when a card resolves, when another
 * card dies, at upkeep, just before a death animation, or when the player activates it. Most of
 * the classes keep their Ability id in a static field that the Ability override returns. Cards
 * whose names contain "Vessel" are the targets of Pylon, Shielder, CostReduct and Riot. Riot links
 * to Molotov2 by granting Molotov2.ability, and several sigils place the mod's Fire card by name.
 * Moxify reads the player's gems through ResourcesManager to change its card's traits and stats.
 */
using System.Collections;
using System.Collections.Generic;
using BepInEx;
using DiskCardGame;
using InscryptionAPI;
using UnityEngine;
using System.Linq;
using InscryptionAPI.Card;
using InscryptionAPI.Triggers;
using InscryptionAPI.Ascension;
using InscryptionAPI.Helpers;
using GBC;
using System;
using BepInEx.Bootstrap;
using Mono.Cecil;
using Mono.Cecil.Cil;
using MonoMod.Cil;
using Infiniscryption.P03KayceeRun.Cards;
using Infiniscryption.P03KayceeRun;

namespace CoolMod
{
    public partial class Plugin : BaseUnityPlugin
    {
        public partial class Moxify : AbilityBehaviour, IPassiveAttackBuff, IPassiveHealthBuff
    {
        /// <summary>
        /// Rechecks the blue gem each time another card resolves, so the Conduit trait follows the
        /// gems as cards come and go. The trait is added only when it is missing, so repeated
        /// resolves never stack duplicate Conduit entries.
        /// </summary>
        public override IEnumerator OnOtherCardResolve(PlayableCard otherCard)
        {
            if (ResourcesManager.Instance.HasGem(GemType.Blue))
            {
                if (Card.LacksTrait(Trait.Conduit))
                {
                    Card.Info.AddTraits(Trait.Conduit);
                }
            }
            else if (Card.HasTrait(Trait.Conduit))
            {
                // Only Conduit is taken away; any other trait the card has stays.
                Card.Info.traits.Remove(Trait.Conduit);
            }
            // This method is not an iterator, so the trait change runs as soon as it is called and
            // happens before any step of the returned base coroutine.
            return base.OnOtherCardResolve(otherCard);
        }
        /// <summary>
        /// Runs the same check when this card lands, so the card has the right trait before any
        /// other card resolves.
        /// </summary>
        public override IEnumerator OnResolveOnBoard()
        {
            if (ResourcesManager.Instance.HasGem(GemType.Blue))
            {
                if (Card.LacksTrait(Trait.Conduit))
                {
                    Card.Info.AddTraits(Trait.Conduit);
                }
            }
            else if (Card.HasTrait(Trait.Conduit))
            {
                Card.Info.traits.Remove(Trait.Conduit);
            }
            return base.OnResolveOnBoard();
        }
        /// <summary>
        /// Gives +2 attack while the player holds an orange gem. The Info comparison limits the
        /// buff to a target whose Info is this card's own Info, so neighbours get nothing. For
        /// example, with an orange gem held and the target being this card, the result is 2; with
        /// no orange gem it is 0.
        /// </summary>
        public int GetPassiveAttackBuff(PlayableCard target)
        {
            return (ResourcesManager.Instance.HasGem(GemType.Orange) && target.Info == Card.Info) ? 2 : 0;
        }

        /// <summary>
        /// Follows the attack buff's pattern for health: +1 while a green gem is held, 0 otherwise,
        /// and only for a target sharing this card's Info.
        /// </summary>
        public int GetPassiveHealthBuff(PlayableCard target)
        {
            return (ResourcesManager.Instance.HasGem(GemType.Green) && target.Info == Card.Info) ? 1 : 0;
        }
    }
        /// <summary>
        /// Puts a Skeleton in the slot of any other card that dies, on either side of the board,
        /// while this card is on the board.
        /// </summary>
        public class SecondChance : AbilityBehaviour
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
            /// Always true, so every other card's death reaches OnOtherCardDie, which does all of
            /// the filtering.
            /// </summary>
            public override bool RespondsToOtherCardDie(PlayableCard card, CardSlot deathSlot, bool fromCombat, PlayableCard killer)
            {
                return true;
            }

            public override IEnumerator OnOtherCardDie(PlayableCard card, CardSlot deathSlot, bool fromCombat, PlayableCard killer)
            {   
                // Comparing against the Skeleton's name means a Skeleton that dies is not replaced
                // by another one.
                bool notASkeleton = card.Info.name != CardLoader.GetCardByName("Skeleton").name;

                // OnBoard keeps the sigil from acting while this card is in hand or after it has
                // left the board.
                if(notASkeleton && Card.OnBoard)
                {
                    Debug.Log("spawn");

                    // The short pause lets the death play out before the new card appears in the
                    // same slot.
                    yield return new WaitForSeconds(0.4f);
                    yield return BoardManager.Instance.CreateCardInSlot(CardLoader.GetCardByName("Skeleton"), deathSlot, 0.1f, true);
                }
                else
                {
                    Debug.Log("do not");
                }
                yield return base.OnOtherCardDie(card, deathSlot, fromCombat, killer); 
            }

           
        }

        /// <summary>
        /// When a card with the Conduit trait dies on this card's own side, a Pupil is created in
        /// the slot it left.
        /// </summary>
        public class OnTheRocks : AbilityBehaviour
        {
            internal static Ability ability;

            public override Ability Ability
            {
                get
                {
                    return ability;
                }
            }

            public override bool RespondsToOtherCardDie(PlayableCard card, CardSlot deathSlot, bool fromCombat, PlayableCard killer)
            {
                return true;
            }

            public override IEnumerator OnOtherCardDie(PlayableCard card, CardSlot deathSlot, bool fromCombat, PlayableCard killer)
            {
                bool isConduit = card.Info.HasTrait(Trait.Conduit);
                        // All three conditions must hold: the dead card is a conduit, this card is
                        // on the board, and both cards belong to the same side. The death of an
                        // opposing conduit spawns nothing.
                        if(isConduit && Card.OnBoard && card.IsPlayerCard() == Card.IsPlayerCard())
                {
                    Debug.Log("spawn");

                    yield return new WaitForSeconds(0.4f);
                    yield return BoardManager.Instance.CreateCardInSlot(CardLoader.GetCardByName("Pupil"), deathSlot, 0.1f, true);
                }
                else
                {
                    Debug.Log("do not");
                }
                yield return base.OnOtherCardDie(card, deathSlot, fromCombat, killer); 
            }

           
        }

        /// <summary>
        /// Passive +1 attack for the player's cards whose displayed name contains "Vessel".
        /// </summary>
        public class Pylon : AbilityBehaviour, IPassiveAttackBuff
        {
            internal static Ability ability;

            public override Ability Ability
            {
                get
                {
                    return ability;
                }
            }

            public int GetPassiveAttackBuff(PlayableCard target)
            {
                // Returns 1 only when this card is on the board, the target's displayed name
                // contains "Vessel", and both cards are the player's; if any of these fails, the
                // result is 0. For example, a player card with "Vessel" in its name gets +1 while
                // this card is on the player's side, and 0 while this card is still in hand.
                return (!base.Card.OnBoard || !target.Info.displayedName.Contains("Vessel") || !target.IsPlayerCard() || !base.Card.IsPlayerCard()) ? 0 : 1;
            }
        }
        /// <summary>
        /// When this card resolves, each card on its own side whose name contains "Vessel" gets a
        /// temporary Death Shield.
        /// </summary>
        public class Shielder : AbilityBehaviour
        {
            internal static Ability ability;

            public override Ability Ability => ability;
            public override bool RespondsToResolveOnBoard()
            {
                return true;
            }

            public override IEnumerator OnResolveOnBoard()
            {
                // The side is chosen from this card's owner, so an opponent's Shielder shields the
                // opponent's cards.
                List<CardSlot> relevantSlots = base.Card.OpponentCard ? BoardManager.Instance.OpponentSlotsCopy : BoardManager.Instance.PlayerSlotsCopy;
                // This matches on the PlayableCard's own name, not on displayedName as Pylon and
                // CostReduct do.
                List<CardSlot> validSlots = relevantSlots.FindAll(x => x.Card != null && x.Card.name.Contains("Vessel"));
                // With no matching card, nothing plays, not even the animation.
                if(validSlots.Count > 0)
            {
                yield return new WaitForSeconds(0.25f);
                base.Card.Anim.LightNegationEffect();
                yield return new WaitForSeconds(0.1f);
                List<PlayableCard> validCards = new List<PlayableCard>();
                validSlots.ForEach(x => validCards.Add(x.Card));
                for (int i = 0; i < validCards.Count; i++)
                {
                    // Each read of Shield builds a new mod, so every card gets its own instance
                    // instead of sharing one.
                    validCards[i].AddTemporaryMod(Shield);
                }

                
        }
        }
        /// <summary>
        /// Builds a fresh temporary mod on each read whose only ability is DeathShield.
        /// </summary>
        public CardModificationInfo Shield
        {
            get
            {
                CardModificationInfo CMI = new CardModificationInfo();
                CMI.abilities = new List<Ability>();
                CMI.AddAbilities(Ability.DeathShield);
                return CMI;
            }
        }
    }

        /// <summary>
        /// Whenever another card whose displayed name contains "Vessel" resolves, one card is drawn
        /// from the deck.
        /// </summary>
        public class CostReduct : AbilityBehaviour
        {
            internal static Ability ability;
            public override Ability Ability => ability;
            public override bool RespondsToOtherCardResolve(PlayableCard otherCard)
            {
                return true;
            }
            public override IEnumerator OnOtherCardResolve(PlayableCard otherCard)
            {
                // The check runs on the resolving card's displayed name only; which side that card
                // is on does not matter.
                if(otherCard.Info.displayedName.Contains("Vessel"))
            {
                // Only the message depends on TextBox being present; the draw below runs either
                // way.
                if (TextBox.Instance != null)
                    yield return TextBox.Instance.ShowUntilInput(base.Card.Info.displayedName + " drew on the vessel's power!");
                    yield return CardDrawPiles.Instance.DrawCardFromDeck();
                    yield return base.OnResolveOnBoard();
        }
        }
    }

        /// <summary>
        /// Works like Shielder, but the temporary mod grants Molotov2.ability to each Vessel card
        /// on this card's side, so those cards burst into Fire when they die on the board.
        /// </summary>
        public class Riot : AbilityBehaviour
        {
            internal static Ability ability;

            public override Ability Ability => ability;
            public override bool RespondsToResolveOnBoard()
            {
                return true;
            }

            public override IEnumerator OnResolveOnBoard()
            {
                List<CardSlot> relevantSlots = base.Card.OpponentCard ? BoardManager.Instance.OpponentSlotsCopy : BoardManager.Instance.PlayerSlotsCopy;
                List<CardSlot> validSlots = relevantSlots.FindAll(x => x.Card != null && x.Card.name.Contains("Vessel"));
                if(validSlots.Count > 0)
            {
                yield return new WaitForSeconds(0.25f);
                base.Card.Anim.LightNegationEffect();
                yield return new WaitForSeconds(0.1f);
                List<PlayableCard> validCards = new List<PlayableCard>();
                validSlots.ForEach(x => validCards.Add(x.Card));
                for (int i = 0; i < validCards.Count; i++)
                {
                    validCards[i].AddTemporaryMod(Shield);
                }
            }
        }
        /// <summary>
        /// Builds a new mod on each read that carries Molotov2.ability.
        /// </summary>
        public CardModificationInfo Shield
        {
            get
            {
                CardModificationInfo CMI = new CardModificationInfo();
                CMI.abilities = new List<Ability>();
                CMI.AddAbilities(Plugin.Molotov2.ability);
                return CMI;
            }
        }
    }
        /// <summary>
        /// Just before this card's death animation, strikes its left neighbour, the card opposite
        /// and its right neighbour for 3 damage each. It then places Fire in those of the three
        /// slots that are empty.
        /// </summary>
        public class Molotov2 : AbilityBehaviour
        {
            private const string BOMB_PREFAB_PATH = "Prefabs/Cards/SpecificCardModels/DetonatorHoloBomb";

            private GameObject bombPrefab;

            internal static Ability ability;

            public override Ability Ability => ability;

            private void Awake()
            {
                bombPrefab = ResourceBank.Get<GameObject>(BOMB_PREFAB_PATH);
            }

            /// <summary>
            /// Reacts only while this card is still on the board, so a card dying from hand or
            /// elsewhere does not explode.
            /// </summary>
            public override bool RespondsToPreDeathAnimation(bool wasSacrifice)
            {
                return base.Card.OnBoard;
            }

            /// <summary>
            /// The message, the trigger effect, the explosion and the learning step run in that
            /// order, and each one finishes before the next starts.
            /// </summary>
            public override IEnumerator OnPreDeathAnimation(bool wasSacrifice)
            {
                if (TextBox.Instance != null)
            {
                yield return TextBox.Instance.ShowUntilInput(base.Card.Info.displayedName + " bursts into flames!");
            }
            base.Card.Anim.LightNegationEffect();
                yield return base.PreSuccessfulTriggerSequence();
                yield return this.ExplodeFromSlot(this.Card.Slot);
                yield return base.LearnAbility(0.25f);
                yield break;
        }

        /// <summary>
        /// Strikes in a fixed order: left neighbour, opposite card, right neighbour; then it places
        /// Fire in the slots.
        /// </summary>
        protected IEnumerator ExplodeFromSlot(CardSlot slot)
        {
            List<CardSlot> adjacentSlots = BoardManager.Instance.GetAdjacentSlots(slot);
            // The first adjacent slot is treated as the left neighbour only if its index is lower
            // than this slot's. For example, from index 2 with the list holding slots 1 and 3 in
            // that order, slot 1 is struck and removed, and slot 3 is struck after the opposite
            // card. From index 0, the only neighbour is slot 1; it fails this test and is struck
            // in the last step instead.
            if (adjacentSlots.Count > 0 && adjacentSlots[0].Index < slot.Index)
            {
                // Dead cards and cards whose displayed name is "Fire" are skipped, so Fire already
                // beside the card is not blown up.
                if (adjacentSlots[0].Card != null && !adjacentSlots[0].Card.Dead && adjacentSlots[0].Card.Info.displayedName != "Fire")
                {
                    yield return BombCard(adjacentSlots[0].Card, slot.Card);
                }
                // Removing the left entry leaves only the right neighbour at index 0 for the third
                // strike.
                adjacentSlots.RemoveAt(0);
            }
            // No name check is made for the opposite card, so it is struck even if it is a Fire.
            if(slot.opposingSlot.Card != null && !slot.opposingSlot.Card.Dead)
            {
                yield return BombCard(slot.opposingSlot.Card, slot.Card);
            }
            if (adjacentSlots.Count > 0 && adjacentSlots[0].Card != null && !adjacentSlots[0].Card.Dead && adjacentSlots[0].Card.Info.displayedName != "Fire")
            {
                yield return BombCard(adjacentSlots[0].Card, slot.Card);
            }
            yield return new WaitForSeconds(0.3f);
            // If the opposite slot is empty at this point, including when the strike has just
            // killed its card, a Fire is placed there.
            if (slot.opposingSlot.Card == null)
            {
                yield return PlaceCard(slot.opposingSlot);
            }
            ViewManager.Instance.SwitchToView(View.BoardCentered, false, false);
            // Uses this.Card.Slot, which is the same slot that OnPreDeathAnimation passed in.
            CardSlot toLeft = BoardManager.Instance.GetAdjacent(this.Card.Slot, true);
            CardSlot toRight = BoardManager.Instance.GetAdjacent(this.Card.Slot, false);
            // Both sides are checked before any Fire is created, so the Fire placed on the left
            // cannot change the result for the right.
            bool toLeftValid = toLeft != null && toLeft.Card == null;
            bool toRightValid = toRight != null && toRight.Card == null;
            yield return base.PreSuccessfulTriggerSequence();
            if (toLeftValid)
            {
                yield return new WaitForSeconds(0.1f);
                yield return BoardManager.Instance.CreateCardInSlot(CardLoader.GetCardByName("mirevel.inscryption.coolmod_Fire"), toLeft, 0.1f, true);
            }
            if (toRightValid)
            {
                yield return new WaitForSeconds(0.1f);
                yield return BoardManager.Instance.CreateCardInSlot(CardLoader.GetCardByName("mirevel.inscryption.coolmod_Fire"), toRight, 0.1f, true);
            }
            // LearnAbility runs only when a side Fire was placed; a Fire placed only in the
            // opposite slot does not count.
            if (toLeftValid || toRightValid)
            {
                yield return base.LearnAbility(0.0f);
            }
            yield break;
        }
        
        
        /// <summary>
        /// Each hit deals 3 damage and names the exploding card as the attacker.
        /// </summary>
        private IEnumerator BombCard(PlayableCard target, PlayableCard attacker)
        {
            yield return target.TakeDamage(3, attacker);
            yield break;
        }

        /// <summary>
        /// Checks again for an empty slot, so a call on an occupied slot does nothing.
        /// </summary>
        private IEnumerator PlaceCard(CardSlot target)
        {
            if (target.Card == null)
            {
                yield return BoardManager.Instance.CreateCardInSlot(CardLoader.GetCardByName("mirevel.inscryption.coolmod_Fire"), target, 0.1f, true);
            }
            yield break;
        }
    }
        /// <summary>
        /// When this card dies, deals 3 damage to its right neighbour, its left neighbour and the
        /// card opposite, unless they fly or are Terrain. It then places Fire in any of those slots
        /// left empty.
        /// </summary>
        public class Molotov : AbilityBehaviour
        {

            internal static Ability ability;

            public override Ability Ability => ability;
            /// <summary>
            /// Always true, so the effect also runs when the card is sacrificed.
            /// </summary>
            public override bool RespondsToDie(bool wasSacrifice, PlayableCard killer)
            {
                return true;
            }
            public override IEnumerator OnDie(bool wasSacrifice, PlayableCard killer)
            {
                CardSlot up = this.Card.OpposingSlot();
                CardSlot left = BoardManager.Instance.GetAdjacent(this.Card.Slot, true);
                CardSlot right = BoardManager.Instance.GetAdjacent(this.Card.Slot, false);
                yield return TextBox.Instance.ShowUntilInput(base.Card.Info.displayedName + " Burst into flames!");
            // An edge slot has no neighbour on that side, on either side of the board.
            if(right != null)
            {
                if(right.Card != null)
                {
                    // Flying and Terrain cards are spared. Unlike in Molotov2, Fire cards are not
                    // skipped, and the damage comes with no attacker.
                    if(right.Card.LacksAbility(Ability.Flying) && right.Card.LacksTrait(Trait.Terrain))
                    {
                        yield return right.Card.TakeDamage(3, null);
                    }
                }
            }
            if(left != null)
            {
                if(left.Card != null)
                {
                    if(left.Card.LacksAbility(Ability.Flying) && left.Card.LacksTrait(Trait.Terrain))
                    {
                        yield return left.Card.TakeDamage(3, null);
                    }
                }
            }
            if(up.Card != null)
            {
                if(up.Card.LacksAbility(Ability.Flying) && up.Card.LacksTrait(Trait.Terrain))
                {
                    yield return up.Card.TakeDamage(3, null);
                }
            }
            // After the pause, each of the three slots that is now empty gets a Fire. For example,
            // an opposite card with 2 health takes 3 damage, dies, and a Fire takes its slot.
            yield return new WaitForSeconds(0.3f);
            if(right != null)
            {
                if(right.Card == null)
                {
                    yield return BoardManager.Instance.CreateCardInSlot(CardLoader.GetCardByName("mirevel.inscryption.coolmod_Fire"), right, 0.1f, true);   
                }
            }
            if(left != null)
            {
                if(left.Card == null)
                {
                    yield return BoardManager.Instance.CreateCardInSlot(CardLoader.GetCardByName("mirevel.inscryption.coolmod_Fire"), left, 0.1f, true);   
                }
            }
            if(up.Card == null)
                {
                    yield return BoardManager.Instance.CreateCardInSlot(CardLoader.GetCardByName("mirevel.inscryption.coolmod_Fire"), up, 0.1f, true);   
                }
            yield return base.OnDie(wasSacrifice, killer);
            }
        }
        /// <summary>
        /// When this card resolves, every empty slot on both sides of the board gets a Fire.
        /// </summary>
        public class InverseFireman : AbilityBehaviour
        {
            internal static Ability ability;

            public override Ability Ability => ability;
            public override bool RespondsToResolveOnBoard()
            {
                return true;
            }

            public override IEnumerator OnResolveOnBoard()
            {
                if (TextBox.Instance != null)
            {
                yield return TextBox.Instance.ShowUntilInput(base.Card.Info.displayedName + "Set the board on fire!");
            }
            // The fixed indexes 0 to 3 need at least four slots on each side. A fifth slot is
            // filled only when a side has exactly five, and this card's own slot is skipped
            // because it is occupied.
            if(BoardManager.Instance.playerSlots[0].Card == null)
            {
                yield return BoardManager.Instance.CreateCardInSlot(CardLoader.GetCardByName("mirevel.inscryption.coolmod_Fire"), BoardManager.Instance.playerSlots[0], 0.1f, true); 
            }
            if(BoardManager.Instance.playerSlots[1].Card == null)
            {
                yield return BoardManager.Instance.CreateCardInSlot(CardLoader.GetCardByName("mirevel.inscryption.coolmod_Fire"), BoardManager.Instance.playerSlots[1], 0.1f, true); 
            }
            if(BoardManager.Instance.playerSlots[2].Card == null)
            {
                yield return BoardManager.Instance.CreateCardInSlot(CardLoader.GetCardByName("mirevel.inscryption.coolmod_Fire"), BoardManager.Instance.playerSlots[2], 0.1f, true); 
            }
            if(BoardManager.Instance.playerSlots[3].Card == null)
            {
                yield return BoardManager.Instance.CreateCardInSlot(CardLoader.GetCardByName("mirevel.inscryption.coolmod_Fire"), BoardManager.Instance.playerSlots[3], 0.1f, true); 
            }
            if(BoardManager.Instance.playerSlots.Count == 5)
            {
                if(BoardManager.Instance.playerSlots[4].Card == null)
            {
                yield return BoardManager.Instance.CreateCardInSlot(CardLoader.GetCardByName("mirevel.inscryption.coolmod_Fire"), BoardManager.Instance.playerSlots[4], 0.1f, true); 
            }
            }
            // The opponent's side follows the same pattern as the player's side.
            if(BoardManager.Instance.opponentSlots[0].Card == null)
            {
                yield return BoardManager.Instance.CreateCardInSlot(CardLoader.GetCardByName("mirevel.inscryption.coolmod_Fire"), BoardManager.Instance.opponentSlots[0], 0.1f, true); 
            }
            if(BoardManager.Instance.opponentSlots[1].Card == null)
            {
                yield return BoardManager.Instance.CreateCardInSlot(CardLoader.GetCardByName("mirevel.inscryption.coolmod_Fire"), BoardManager.Instance.opponentSlots[1], 0.1f, true); 
            }
            if(BoardManager.Instance.opponentSlots[2].Card == null)
            {
                yield return BoardManager.Instance.CreateCardInSlot(CardLoader.GetCardByName("mirevel.inscryption.coolmod_Fire"), BoardManager.Instance.opponentSlots[2], 0.1f, true); 
            }
            if(BoardManager.Instance.opponentSlots[3].Card == null)
            {
                yield return BoardManager.Instance.CreateCardInSlot(CardLoader.GetCardByName("mirevel.inscryption.coolmod_Fire"), BoardManager.Instance.opponentSlots[3], 0.1f, true); 
            }
            if(BoardManager.Instance.opponentSlots.Count == 5)
            {
                if(BoardManager.Instance.opponentSlots[4].Card == null)
            {
                yield return BoardManager.Instance.CreateCardInSlot(CardLoader.GetCardByName("mirevel.inscryption.coolmod_Fire"), BoardManager.Instance.opponentSlots[4], 0.1f, true); 
            }
            }
             yield return base.OnResolveOnBoard();
            }
        }
        /// <summary>
        /// For 3 energy, kills every other player card in this card's conduit circuit and recreates
        /// it.
        /// </summary>
        public class Rebooter : ExtendedActivatedAbilityBehaviour
        {

            internal static Ability ability;

            public override Ability Ability => ability;

            /// <summary>
            /// Activation costs 3 energy; CanActivate adds no further condition.
            /// </summary>
            public override int StartingEnergyCost => 3;

            public override bool CanActivate() => true;

            /// <summary>
            /// Holds the card being rebooted; after Activate it still points at the last card
            /// handled.
            /// </summary>
            public PlayableCard rebootedcard = null;

            public override IEnumerator Activate()
            {

                // Empty slots and this card's own slot are skipped. For example, with three other
                // cards in the circuit, all three are rebooted in slot order from left to right.
                for (int i = 0; i < BoardManager.Instance.PlayerSlotsCopy.Count; i++)
                {
                    if (BoardManager.Instance.PlayerSlotsCopy[i].Card != null && BoardManager.Instance.PlayerSlotsCopy[i] != this.Card.slot)
                    {
                        if (BoardManager.Instance.PlayerSlotsCopy[i].WithinConduitCircuit)
                    {
                        yield return new WaitForSeconds(0.1f);
                        // The card is kept in rebootedcard before it dies, because its slot will be
                        // empty once it has died.
                        this.rebootedcard = BoardManager.Instance.PlayerSlotsCopy[i].Card;
                        // 44 damage is enough to kill nearly any card. A fresh copy from the same
                        // info is then made in the same slot, which drops any mods or damage the
                        // card had picked up on the board; a card that survives keeps its slot.
                        yield return BoardManager.Instance.PlayerSlotsCopy[i].Card.TakeDamage(44, null);
                        yield return new WaitForSeconds(0.05f);
                        Debug.Log(this.rebootedcard);
                        if (this.rebootedcard.Dead)
                            yield return BoardManager.Instance.CreateCardInSlot(rebootedcard.Info, rebootedcard.slot, 0.1f, true);
                        // One bone is spent for each card in the circuit. The bone count is not
                        // checked first.
                        yield return ResourcesManager.Instance.SpendBones(1);
                    }
                    }
                }
            }
        }

        /// <summary>
        /// On the opponent's upkeep, this card kills the card opposite it and moves into that slot,
        /// once for each time it resolves.
        /// </summary>
        public class Rolling : AbilityBehaviour
        {
            internal static Ability ability;
            public override Ability Ability => ability;
            public override bool RespondsToUpkeep(bool playerUpkeep)
            {
                return true;
            }
            public override bool RespondsToResolveOnBoard()
            {
                return true;
            }
            /// <summary>
            /// Set in OnResolveOnBoard. Until then it is null, so OnUpkeep does nothing for a card
            /// that is on the board.
            /// </summary>
            private CardSlot slot = null;

            public override IEnumerator OnUpkeep(bool playerUpkeep)
            {
                // Acts only on the opponent's upkeep and only while the card still sits in the
                // slot recorded on resolve. After the move that is no longer true, so later
                // upkeeps skip the roll.
                if(!playerUpkeep && base.Card.slot == this.slot)
                {
                    if (this.Card.OpposingSlot().Card != null)
                {
                    // Die(false) kills the opposite card outright, with no damage dealt.
                    yield return this.Card.OpposingSlot().Card.Die(false);
                }
                if (TextBox.Instance != null)
                    yield return TextBox.Instance.ShowUntilInput(base.Card.Info.displayedName + " rolled over!");
                // Moves this card into the opposite slot, which the kill above has just emptied.
                yield return BoardManager.Instance.AssignCardToSlot(base.Card, this.Card.OpposingSlot(), 0.1f, null, true);
                // The gems are counted again because a card has changed sides, which can change
                // the gems the player holds.
                ResourcesManager.Instance.ForceGemsUpdate();
            }
                yield return base.OnUpkeep(playerUpkeep);
            }
            public override IEnumerator OnResolveOnBoard()
            {
                // Records the slot the card lands in; OnUpkeep compares against it.
                this.slot = base.Card.Slot;
                return base.OnResolveOnBoard();
            }
        }

        public partial class GemTrade : ExtendedActivatedAbilityBehaviour
        {
            internal static Ability ability;
                /// <summary>
                /// Always true, so this sigil adds no condition of its own on activation.
                /// </summary>
                public override bool CanActivate()
        {
            return true;
        }
        public override Ability Ability => ability;
        }
    }
}
