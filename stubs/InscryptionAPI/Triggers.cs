// Small working replacement for the modding library's behaviour bases and trigger interfaces
// (InscryptionAPI.Triggers, InscryptionAPI.Card): the game stand-in calls the interfaces in
// combat and for stats, and the player's click pays an activated sigil's costs.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DiskCardGame;
using InscryptionAPI.Triggers;

namespace InscryptionAPI.Triggers
{
    public abstract class ExtendedAbilityBehaviour : AbilityBehaviour
    {
        public virtual bool ShouldTriggerWhenFaceDown(Trigger trigger, object[] otherArgs) => false;

        internal override bool TriggersFaceDown => ShouldTriggerWhenFaceDown(default, new object[0]);
    }

    public interface IPassiveAttackBuff
    {
        int GetPassiveAttackBuff(PlayableCard target);
    }

    public interface IPassiveHealthBuff
    {
        int GetPassiveHealthBuff(PlayableCard target);
    }

    public interface IGetOpposingSlots
    {
        bool RespondsToGetOpposingSlots();
        List<CardSlot> GetOpposingSlots(List<CardSlot> originalSlots, List<CardSlot> otherAddedSlots);
        bool RemoveDefaultAttackSlot();
    }

    public interface IOnPreSlotAttackSequence
    {
        bool RespondsToPreSlotAttackSequence(CardSlot attackingSlot);
        IEnumerator OnPreSlotAttackSequence(CardSlot attackingSlot);
    }

    public interface IOnPostSingularSlotAttackSlot
    {
        bool RespondsToPostSingularSlotAttackSlot(CardSlot attackingSlot, CardSlot targetSlot);
        IEnumerator OnPostSingularSlotAttackSlot(CardSlot attackingSlot, CardSlot targetSlot);
    }
}

namespace InscryptionAPI.Card
{
    public abstract class ExtendedActivatedAbilityBehaviour : ExtendedAbilityBehaviour
    {
        public virtual int StartingBonesCost => 0;
        public virtual int StartingEnergyCost => 0;
        public virtual int StartingBloodCost => 0;
        public virtual int StartingHealthCost => 0;

        public virtual bool CanActivate() => true;

        public abstract IEnumerator Activate();

        /// <summary>
        /// If it can activate and the costs can be met, pays them — bones, energy, blood by
        /// sacrificing other player cards the player chooses, health as damage to this card — and
        /// activates; otherwise nothing happens.
        /// </summary>
        public override IEnumerator OnActivatedAbility()
        {
            ResourcesManager resources = ResourcesManager.Instance;
            List<CardSlot> Sacrifices() => BoardManager.Instance.playerSlots.Where(s => s.Card != null && s.Card != Card).ToList();
            if (!CanActivate() || resources.PlayerBones < StartingBonesCost || resources.PlayerEnergy < StartingEnergyCost || Sacrifices().Count < StartingBloodCost || Card.Health <= StartingHealthCost)
            {
                yield break;
            }
            yield return resources.SpendBones(StartingBonesCost);
            yield return resources.SpendEnergy(StartingEnergyCost);
            for (int i = 0; i < StartingBloodCost; i++)
            {
                CardSlot chosen = null;
                yield return BoardManager.Instance.ChooseTarget(Sacrifices(), Sacrifices(), slot => chosen = slot, null, null, () => false, CursorType.Target);
                yield return chosen.Card.Die(true);
            }
            if (StartingHealthCost > 0)
            {
                yield return Card.TakeDamage(StartingHealthCost);
            }
            yield return Activate();
        }
    }
}
