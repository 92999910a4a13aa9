// Stand-in for the card game's cards on the board (DiskCardGame): a playable card with its
// behaviours, stats, damage and death, and the card slot.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using InscryptionAPI.Card;
using InscryptionAPI.Triggers;
using UnityEngine;

namespace DiskCardGame
{
    public class Card : MonoBehaviour
    {
    }

    public class PlayableCard : Card
    {
        private readonly Dictionary<Ability, TriggerReceiver> abilityBehaviours = new Dictionary<Ability, TriggerReceiver>();
        private int damage;

        public CardInfo Info { get; private set; }
        public CardSlot slot;
        public CardSlot Slot => slot;
        public CardAnimationController Anim { get; } = new CardAnimationController();
        public List<CardModificationInfo> TemporaryMods { get; } = new List<CardModificationInfo>();
        public bool Dead { get; private set; }
        public bool FaceDown { get; private set; }
        public bool OnBoard => slot != null && !Dead;
        public bool OpponentCard => slot != null && !slot.IsPlayerSlot;
        /// <summary>
        /// This is always false in this stub, which has no opponent queue. In the game it is true
        /// for a card waiting in the opponent's queue.
        /// </summary>
        public bool InOpponentQueue => false;

        public int Attack => Info.baseAttack + GetAttackModifications() + StatValue(0) + Battle.BoardBehaviours<IPassiveAttackBuff>().Sum(b => b.GetPassiveAttackBuff(this));

        public int Health => Info.baseHealth + TemporaryMods.Sum(m => m.healthAdjustment) + StatValue(1) + Battle.BoardBehaviours<IPassiveHealthBuff>().Sum(b => b.GetPassiveHealthBuff(this)) - damage;

        internal IEnumerable<TriggerReceiver> Receivers => gameObject.components.OfType<TriggerReceiver>();

        /// <summary>A new card with a behaviour for each sigil, stat icon and special ability that has one.</summary>
        internal static PlayableCard Create(CardInfo info)
        {
            PlayableCard card = new GameObject(info.name).AddComponent<PlayableCard>();
            card.name = info.name;
            card.Info = info.Clone();
            card.Info.Abilities.ForEach(card.AddAbilityBehaviour);
            StatIconManager.FullStatIcon icon = StatIconManager.NewStatIcons.FirstOrDefault(i => i.Id == card.Info.specialStatIcon);
            if (icon != null)
            {
                card.gameObject.AddComponent(icon.VariableStatBehavior);
            }
            foreach (SpecialTriggeredAbility special in card.Info.specialAbilities)
            {
                SpecialTriggeredAbilityManager.FullSpecialTriggeredAbility full = SpecialTriggeredAbilityManager.NewSpecialTriggers.FirstOrDefault(s => s.Id == special);
                if (full != null)
                {
                    card.gameObject.AddComponent(full.AbilityBehaviour);
                }
            }
            return card;
        }

        private void AddAbilityBehaviour(Ability ability)
        {
            Type behaviour = AbilityManager.AllAbilities.AbilityByID(ability)?.AbilityBehavior;
            if (behaviour != null && !abilityBehaviours.ContainsKey(ability))
            {
                abilityBehaviours[ability] = (TriggerReceiver)gameObject.AddComponent(behaviour);
            }
        }

        /// <summary>The stat icon's value, where the icon applies to that stat.</summary>
        private int StatValue(int index)
        {
            StatIconInfo icon = StatIconManager.NewStatIcons.FirstOrDefault(i => i.Id == Info.specialStatIcon)?.Info;
            VariableStatBehaviour behaviour = GetComponent<VariableStatBehaviour>();
            bool applies = icon != null && (index == 0 ? icon.appliesToAttack : icon.appliesToHealth);
            return applies && behaviour != null ? behaviour.GetStatValues()[index] : 0;
        }

        public int GetAttackModifications() => TemporaryMods.Sum(m => m.attackAdjustment);

        public bool HasAbility(Ability ability)
        {
            return (Info.Abilities.Contains(ability) || TemporaryMods.Any(m => m.abilities.Contains(ability))) && !TemporaryMods.Any(m => m.negateAbilities.Contains(ability));
        }

        public void AddTemporaryMod(CardModificationInfo mod)
        {
            TemporaryMods.Add(mod);
            mod.abilities.ForEach(AddAbilityBehaviour);
        }

        /// <summary>
        /// Only the flag changes here. The game's flip animation is skipped and immediate is
        /// ignored.
        /// </summary>
        public void SetFaceDown(bool faceDown, bool immediate = false) => FaceDown = faceDown;

        public IEnumerator TakeDamage(int amount, PlayableCard attacker = null) => TakeDamage(amount, attacker, false);

        internal IEnumerator TakeDamage(int amount, PlayableCard attacker, bool fromCombat)
        {
            // The damage is always taken here, since no shield is checked. In the game, an
            // armoured card's shield blocks the hit and breaks instead.
            damage += amount;
            if (attacker != null)
            {
                yield return Battle.Fire(new[] { attacker }, r => r.RespondsToDealDamage(amount, this), r => r.OnDealDamage(amount, this));
            }
            yield return Battle.Fire(Battle.BoardCards.Where(c => c != attacker && c != this), r => r.RespondsToOtherCardDealtDamage(attacker, amount, this), r => r.OnOtherCardDealtDamage(attacker, amount, this));
            if (Health <= 0)
            {
                yield return DieFrom(false, attacker, fromCombat);
            }
        }

        /// <summary>
        /// playSound is ignored in this stub, and no death animation or sound is played as in the
        /// game.
        /// </summary>
        public IEnumerator Die(bool wasSacrifice, PlayableCard killer = null, bool playSound = true) => DieFrom(wasSacrifice, killer, false);

        /// <summary>
        /// The pre-death triggers while the card is still in its slot, then it leaves the slot (it
        /// still names it), its own death triggers, then those of the other cards on the board and
        /// in the hand.
        /// </summary>
        private IEnumerator DieFrom(bool wasSacrifice, PlayableCard killer, bool fromCombat)
        {
            if (Dead)
            {
                yield break;
            }
            PlayableCard[] self = { this };
            yield return Battle.Fire(self, r => r.RespondsToPreDeathAnimation(wasSacrifice), r => r.OnPreDeathAnimation(wasSacrifice));
            Dead = true;
            if (slot != null && slot.Card == this)
            {
                slot.Card = null;
            }
            yield return Battle.Fire(self, r => r.RespondsToDie(wasSacrifice, killer), r => r.OnDie(wasSacrifice, killer));
            CardSlot deathSlot = slot;
            yield return Battle.Fire(Battle.BoardCards.Concat(Battle.Hand).Where(c => c != this), r => r.RespondsToOtherCardDie(this, deathSlot, fromCombat, killer), r => r.OnOtherCardDie(this, deathSlot, fromCombat, killer));
        }
    }

    /// <summary>Card animations do nothing here.</summary>
    public class CardAnimationController
    {
        public void NegationEffect() { }
        public void LightNegationEffect() { }
        public void PlayAttackAnimation(bool attackPlayer, CardSlot targetSlot) { }
    }

    public class CardSlot
    {
        public PlayableCard Card { get; internal set; }
        public CardSlot opposingSlot;
        public int Index;
        public bool IsPlayerSlot;

        /// <summary>Cards with a conduit sigil stand on both sides of this slot in its row.</summary>
        public bool WithinConduitCircuit
        {
            get
            {
                List<CardSlot> row = IsPlayerSlot ? BoardManager.Instance.playerSlots : BoardManager.Instance.opponentSlots;
                bool Conduit(CardSlot s) => s.Card != null && s.Card.HasConduitAbility();
                return row.Any(s => s.Index < Index && Conduit(s)) && row.Any(s => s.Index > Index && Conduit(s));
            }
        }

        public override string ToString() => (IsPlayerSlot ? "player slot " : "opponent slot ") + Index;
    }
}
