// Stand-in for the card game's battle flow (DiskCardGame): the host's part that the game itself
// plays — starting a battle, the hand, playing a card, firing triggers, a turn's upkeep, combat,
// the player's queued choice and the click on an activated sigil.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using GBC;
using InscryptionAPI.Triggers;
using UnityEngine;

namespace DiskCardGame
{
    public static class Battle
    {
        public static readonly List<PlayableCard> Hand = new List<PlayableCard>();

        /// <summary>The slots the player will pick at the next choices, in order.</summary>
        public static readonly Queue<CardSlot> Choices = new Queue<CardSlot>();

        internal static IEnumerable<PlayableCard> BoardCards
        {
            get
            {
                BoardManager board = BoardManager.Instance;
                return board == null ? Enumerable.Empty<PlayableCard>() : board.allSlots.Where(s => s.Card != null).Select(s => s.Card).ToList();
            }
        }

        internal static IEnumerable<T> BoardBehaviours<T>() => BoardCards.SelectMany(c => c.Receivers).OfType<T>();

        /// <summary>Creates the managers and the hand, sets the deck, and begins the battle.</summary>
        public static void Start(IEnumerable<CardInfo> deck, bool threeD = false)
        {
            GameObject.DestroyScene();
            Hand.Clear();
            Choices.Clear();
            GameObject managers = new GameObject("Battle");
            managers.AddComponent(threeD ? typeof(BoardManager3D) : typeof(BoardManager));
            CardDrawPiles piles = (CardDrawPiles)managers.AddComponent(threeD ? typeof(CardDrawPiles3D) : typeof(CardDrawPiles));
            if (threeD)
            {
                ((CardDrawPiles3D)piles).pile = new CardPile();
            }
            else
            {
                managers.AddComponent<PixelScales>();
            }
            foreach (Type manager in new[] { typeof(TextBox), typeof(ResourcesManager), typeof(LifeManager), typeof(CardSpawner), typeof(ViewManager), typeof(AudioController), typeof(InteractionCursor), typeof(CameraController) })
            {
                managers.AddComponent(manager);
            }
            piles.Deck = deck.ToList();
            BoardManager.Instance.Initialize();
        }

        /// <summary>Runs a trigger on each behaviour of a snapshot of the cards that responds to it.</summary>
        internal static IEnumerator Fire(IEnumerable<PlayableCard> cards, Func<TriggerReceiver, bool> respondsTo, Func<TriggerReceiver, IEnumerator> trigger)
        {
            foreach (PlayableCard card in cards.ToList())
            {
                foreach (TriggerReceiver receiver in card.Receivers.ToList())
                {
                    if ((!card.FaceDown || receiver.TriggersFaceDown) && respondsTo(receiver))
                    {
                        yield return trigger(receiver);
                    }
                }
            }
        }

        /// <summary>Playing a card into a slot: assign it, then it resolves and the others see it.</summary>
        internal static IEnumerator PlayCard(PlayableCard card, CardSlot slot, bool resolveTriggers = true)
        {
            // In this stub no cost is checked or paid: blood, bones, energy and gems stay
            // untouched. In the game, a card's cost is taken before it is placed.
            Hand.Remove(card);
            yield return BoardManager.Instance.AssignCardToSlot(card, slot, 0.1f, null, resolveTriggers);
            if (resolveTriggers)
            {
                yield return Fire(new[] { card }, r => r.RespondsToResolveOnBoard(), r => r.OnResolveOnBoard());
                yield return Fire(BoardCards.Where(c => c != card), r => r.RespondsToOtherCardResolve(card), r => r.OnOtherCardResolve(card));
            }
        }

        public static void Play(PlayableCard card, CardSlot slot) => Coroutine.Run(PlayCard(card, slot));

        public static void Upkeep(bool playerUpkeep) => Coroutine.Run(Fire(BoardCards, r => r.RespondsToUpkeep(playerUpkeep), r => r.OnUpkeep(playerUpkeep)));

        /// <summary>The player's click on the card's activated sigil.</summary>
        public static void Activate(PlayableCard card) => card.Receivers.ToList().ForEach(r => Coroutine.Run(r.OnActivatedAbility()));

        /// <summary>One side's attack, card by card from left to right.</summary>
        public static void Combat(bool playerSide) => Coroutine.Run(CombatPhase(playerSide));

        private static IEnumerator CombatPhase(bool playerSide)
        {
            foreach (CardSlot slot in playerSide ? BoardManager.Instance.PlayerSlotsCopy : BoardManager.Instance.OpponentSlotsCopy)
            {
                PlayableCard attacker = slot.Card;
                // In this stub, only an empty slot keeps a card from attacking. A card with 0
                // attack still strikes for 0, and a flying card hits its opposing slot like any
                // other. In the game, a card with no attack does not strike, and a flying card
                // hits the opponent directly unless it meets Reach.
                if (attacker == null)
                {
                    continue;
                }
                List<TriggerReceiver> behaviours = attacker.Receivers.ToList();
                List<IGetOpposingSlots> redirects = behaviours.OfType<IGetOpposingSlots>().Where(b => b.RespondsToGetOpposingSlots()).ToList();
                List<CardSlot> original = redirects.Any(b => b.RemoveDefaultAttackSlot()) ? new List<CardSlot>() : new List<CardSlot> { slot.opposingSlot };
                List<CardSlot> added = new List<CardSlot>();
                redirects.ForEach(b => added.AddRange(b.GetOpposingSlots(original, new List<CardSlot>(added))));
                foreach (IOnPreSlotAttackSequence pre in behaviours.OfType<IOnPreSlotAttackSequence>().Where(b => b.RespondsToPreSlotAttackSequence(slot)))
                {
                    yield return pre.OnPreSlotAttackSequence(slot);
                }
                foreach (CardSlot target in original.Concat(added).OrderBy(s => s.Index).ToList())
                {
                    if (attacker.Dead)
                    {
                        break;
                    }
                    int damage = attacker.Attack;
                    if (target.Card != null)
                    {
                        yield return target.Card.TakeDamage(damage, attacker, true);
                    }
                    else
                    {
                        yield return LifeManager.Instance.ShowDamageSequence(damage, damage, attacker.OpponentCard);
                        yield return Fire(new[] { attacker }, r => r.RespondsToDealDamageDirectly(damage), r => r.OnDealDamageDirectly(damage));
                    }
                    foreach (IOnPostSingularSlotAttackSlot post in behaviours.OfType<IOnPostSingularSlotAttackSlot>().Where(b => b.RespondsToPostSingularSlotAttackSlot(slot, target)))
                    {
                        yield return post.OnPostSingularSlotAttackSlot(slot, target);
                    }
                }
            }
        }
    }
}
