// Stand-in for the card game's battle managers (DiskCardGame): the board with its slots and the
// player's choice, the draw piles, the card spawner, resources, the scales, the view, the cursor
// and the sound.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace DiskCardGame
{
    public class BoardManager : Singleton<BoardManager>
    {
        public List<CardSlot> playerSlots = new List<CardSlot>();
        public List<CardSlot> opponentSlots = new List<CardSlot>();
        public List<CardSlot> allSlots = new List<CardSlot>();

        public List<CardSlot> PlayerSlotsCopy => new List<CardSlot>(playerSlots);
        public List<CardSlot> OpponentSlotsCopy => new List<CardSlot>(opponentSlots);

        /// <summary>Called by the game when a battle begins.</summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual void Initialize() => CreateSlots();

        /// <summary>Four slots a side, each facing the other side's slot of the same index.</summary>
        protected void CreateSlots()
        {
            for (int i = 0; i < 4; i++)
            {
                CardSlot player = new CardSlot { Index = i, IsPlayerSlot = true };
                CardSlot opponent = new CardSlot { Index = i, opposingSlot = player };
                player.opposingSlot = opponent;
                playerSlots.Add(player);
                opponentSlots.Add(opponent);
            }
            allSlots = playerSlots.Concat(opponentSlots).ToList();
        }

        /// <summary>The player's choice: the slot the run queued, else the first valid slot.</summary>
        public IEnumerator ChooseTarget(List<CardSlot> allTargets, List<CardSlot> validTargets, Action<CardSlot> targetSelectedCallback, Action<CardSlot> invalidTargetCallback, Action<CardSlot> slotCursorEnterCallback, Func<bool> cancelCondition, CursorType cursor)
        {
            if (validTargets.Count > 0)
            {
                // In this stub the choice never waits for the player. It takes the next queued
                // slot or the first valid one, and it ignores the cursor, the hover and invalid
                // callbacks and the cancel condition. The game waits for a click.
                targetSelectedCallback(Battle.Choices.Count > 0 ? Battle.Choices.Dequeue() : validTargets[0]);
            }
            yield break;
        }

        public IEnumerator CreateCardInSlot(CardInfo info, CardSlot slot, float transitionLength = 0.1f, bool resolveTriggers = true)
        {
            yield return Battle.PlayCard(PlayableCard.Create(info), slot, resolveTriggers);
        }

        /// <summary>Moves a card into a slot, emptying its old one.</summary>
        public IEnumerator AssignCardToSlot(PlayableCard card, CardSlot slot, float transitionDuration = 0.1f, Action tweenCompleteCallback = null, bool resolveTriggers = true)
        {
            // The transition time and the tween callback are ignored here, while the game calls
            // that callback once the card has moved.
            if (card.slot != null && card.slot.Card == card)
            {
                card.slot.Card = null;
            }
            card.slot = slot;
            slot.Card = card;
            if (resolveTriggers)
            {
                yield return Battle.Fire(Battle.BoardCards.Where(c => c != card), r => r.RespondsToOtherCardAssignedToSlot(card), r => r.OnOtherCardAssignedToSlot(card));
            }
        }

        public List<CardSlot> GetAdjacentSlots(CardSlot slot)
        {
            return new[] { GetAdjacent(slot, true), GetAdjacent(slot, false) }.Where(s => s != null).ToList();
        }

        public CardSlot GetAdjacent(CardSlot slot, bool adjacentOnLeft)
        {
            List<CardSlot> row = slot.IsPlayerSlot ? playerSlots : opponentSlots;
            int index = slot.Index + (adjacentOnLeft ? -1 : 1);
            return index >= 0 && index < row.Count ? row[index] : null;
        }
    }

    public class BoardManager3D : BoardManager
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void Initialize() => CreateSlots();
    }

    public class CardDrawPiles : Singleton<CardDrawPiles>
    {
        public List<CardInfo> Deck = new List<CardInfo>();

        /// <summary>Takes that card, else the top one, from the deck into the hand.</summary>
        public IEnumerator DrawCardFromDeck(CardInfo specificCard = null, Action<PlayableCard> cardDrawnCallback = null)
        {
            CardInfo info = specificCard ?? Deck.FirstOrDefault();
            if (info == null || !Deck.Remove(info))
            {
                yield break;
            }
            PlayableCard card = PlayableCard.Create(info);
            Battle.Hand.Add(card);
            yield return Battle.Fire(new[] { card }, r => r.RespondsToDrawn(), r => r.OnDrawn());
            yield return Battle.Fire(Battle.BoardCards, r => r.RespondsToOtherCardDrawn(card), r => r.OnOtherCardDrawn(card));
            cardDrawnCallback?.Invoke(card);
        }
    }

    public class CardDrawPiles3D : CardDrawPiles
    {
        public CardPile pile;

        public new static CardDrawPiles3D Instance => Singleton<CardDrawPiles>.Instance as CardDrawPiles3D;
    }

    /// <summary>The 3D draw pile; its animation does nothing.</summary>
    public class CardPile : UnityEngine.Object
    {
        public void Draw() { }
    }

    public class CardSpawner : Singleton<CardSpawner>
    {
        public IEnumerator SpawnCardToHand(CardInfo info, float onDrawnTriggerDelay, Action<PlayableCard> cardSpawnedCallback)
        {
            PlayableCard card = PlayableCard.Create(info);
            Battle.Hand.Add(card);
            cardSpawnedCallback?.Invoke(card);
            yield break;
        }
    }

    public class ResourcesManager : Singleton<ResourcesManager>
    {
        public int PlayerBones { get; private set; }
        public int PlayerEnergy { get; private set; }

        public IEnumerator AddBones(int amount) { PlayerBones += amount; yield break; }
        public IEnumerator SpendBones(int amount) { PlayerBones -= amount; yield break; }
        public IEnumerator AddEnergy(int amount) { PlayerEnergy += amount; yield break; }
        public IEnumerator SpendEnergy(int amount) { PlayerEnergy -= amount; yield break; }

        /// <summary>A player card on the board has that gem's sigil (or all three gems).</summary>
        public bool HasGem(GemType gem)
        {
            Ability sigil = gem == GemType.Orange ? Ability.GainGemOrange : gem == GemType.Green ? Ability.GainGemGreen : Ability.GainGemBlue;
            return Battle.BoardCards.Any(c => !c.OpponentCard && (c.HasAbility(sigil) || c.HasAbility(Ability.GainGemTriple)));
        }

        /// <summary>
        /// This is empty here because HasGem reads the board on each call, whereas the game
        /// refreshes its gem list through this call.
        /// </summary>
        public void ForceGemsUpdate() { }
    }

    public class LifeManager : Singleton<LifeManager>
    {
        public int PlayerDamage { get; private set; }
        public int OpponentDamage { get; private set; }

        public IEnumerator ShowDamageSequence(int damage, int numWeights, bool toPlayer)
        {
            // numWeights is ignored here, and only the damage total is kept. The game adds that
            // many weights to its scales.
            if (toPlayer)
            {
                PlayerDamage += damage;
            }
            else
            {
                OpponentDamage += damage;
            }
            yield break;
        }
    }

    public class ViewManager : Singleton<ViewManager>
    {
        public void SwitchToView(View view, bool immediate = false, bool lockAfter = false) { }
    }

    public class InteractionCursor : Singleton<InteractionCursor>
    {
        public void ClearForcedCursorType() { }
    }

    public class AudioController : Singleton<AudioController>
    {
        public void PlaySound2D(string soundId) { }
    }
}
