// Stand-in for the card game's behaviour classes (DiskCardGame): the singleton managers' base,
// the trigger receiver every card behaviour derives from, ability and special behaviours, and
// the two base behaviours the mod derives from or names.
using System.Collections;
using UnityEngine;

namespace DiskCardGame
{
    public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        private static T instance;

        protected Singleton()
        {
            instance = this as T;
        }

        /// <summary>The live manager of that type.</summary>
        public static T Instance => instance ? instance : null;
    }

    /// <summary>Every trigger a card behaviour can answer; the board fires them.</summary>
    public class TriggerReceiver : MonoBehaviour
    {
        public virtual bool RespondsToResolveOnBoard() => false;
        public virtual IEnumerator OnResolveOnBoard() { yield break; }
        public virtual bool RespondsToOtherCardResolve(PlayableCard otherCard) => false;
        public virtual IEnumerator OnOtherCardResolve(PlayableCard otherCard) { yield break; }
        public virtual bool RespondsToOtherCardDie(PlayableCard card, CardSlot deathSlot, bool fromCombat, PlayableCard killer) => false;
        public virtual IEnumerator OnOtherCardDie(PlayableCard card, CardSlot deathSlot, bool fromCombat, PlayableCard killer) { yield break; }
        public virtual bool RespondsToUpkeep(bool playerUpkeep) => false;
        public virtual IEnumerator OnUpkeep(bool playerUpkeep) { yield break; }
        public virtual bool RespondsToDie(bool wasSacrifice, PlayableCard killer) => false;
        public virtual IEnumerator OnDie(bool wasSacrifice, PlayableCard killer) { yield break; }
        public virtual bool RespondsToOtherCardAssignedToSlot(PlayableCard otherCard) => false;
        public virtual IEnumerator OnOtherCardAssignedToSlot(PlayableCard otherCard) { yield break; }
        public virtual bool RespondsToDealDamage(int amount, PlayableCard target) => false;
        public virtual IEnumerator OnDealDamage(int amount, PlayableCard target) { yield break; }
        public virtual bool RespondsToDealDamageDirectly(int amount) => false;
        public virtual IEnumerator OnDealDamageDirectly(int amount) { yield break; }
        public virtual bool RespondsToDrawn() => false;
        public virtual IEnumerator OnDrawn() { yield break; }
        public virtual bool RespondsToPreDeathAnimation(bool wasSacrifice) => false;
        public virtual IEnumerator OnPreDeathAnimation(bool wasSacrifice) { yield break; }
        public virtual bool RespondsToOtherCardDrawn(PlayableCard card) => false;
        public virtual IEnumerator OnOtherCardDrawn(PlayableCard card) { yield break; }
        public virtual bool RespondsToOtherCardDealtDamage(PlayableCard attacker, int amount, PlayableCard target) => false;
        public virtual IEnumerator OnOtherCardDealtDamage(PlayableCard attacker, int amount, PlayableCard target) { yield break; }
        public virtual IEnumerator OnTurnEnd(bool playerTurnEnd) { yield break; }

        /// <summary>The player's click on the card's activated sigil.</summary>
        public virtual IEnumerator OnActivatedAbility() { yield break; }

        /// <summary>Whether this behaviour triggers while its card is face down.</summary>
        internal virtual bool TriggersFaceDown => false;

        protected PlayableCard Card => GetComponent<PlayableCard>();
    }

    public abstract class AbilityBehaviour : TriggerReceiver
    {
        private static int seed;

        public abstract Ability Ability { get; }

        protected int GetRandomSeed() => ++seed;

        protected IEnumerator PreSuccessfulTriggerSequence() { yield break; }

        protected IEnumerator LearnAbility(float startDelay) { yield break; }
    }

    public class SpecialCardBehaviour : TriggerReceiver
    {
    }

    public abstract class VariableStatBehaviour : SpecialCardBehaviour
    {
        public abstract SpecialStatIcon IconType { get; }

        /// <summary>The attack and health the stat icon stands for.</summary>
        public abstract int[] GetStatValues();
    }

    /// <summary>The null conduit: a conduit sigil that does nothing else.</summary>
    public abstract class ConduitNull : AbilityBehaviour
    {
    }

    public class Transformer : AbilityBehaviour
    {
        public override Ability Ability => Ability.Transformer;
    }
}
