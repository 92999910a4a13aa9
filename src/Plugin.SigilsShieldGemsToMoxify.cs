/*
 * Card sigils for the mod, each an ability behaviour nested in the plugin class that the game runs
 * when its triggers fire. Each RespondsTo override decides whether a trigger applies, and the
 * matching On method does the work as a coroutine the game yields through. Most classes hold a
 * static ability field that their Ability property returns, so that field must be set before cards
 * carrying the sigil are played. All of them act on the shared BoardManager slots, and they show
 * messages only when a TextBox singleton exists. Some also feed passive attack or health buffs
 * that are queried while their card is on the board.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DiskCardGame;
using UnityEngine;
using InscryptionAPI.Card;
using GBC;
using HarmonyLib;
using BepInEx;
using InscryptionAPI;
using InscryptionAPI.Helpers;
using InscryptionAPI.Triggers;
using static InscryptionAPI.Card.AbilityManager;
using System.Runtime.CompilerServices;
using Infiniscryption.P03KayceeRun.Cards;

namespace CoolMod
{
    public partial class Plugin : BaseUnityPlugin
    {

        public partial class ShieldGems : AbilityBehaviour

        {
            /// <summary>
            /// Runs when any other card resolves on the board. A Gem card that arrives later is
            /// shielded without a DeathShield check, so a Gem card that already has one gets
            /// another modification.
            /// </summary>
            public override IEnumerator OnOtherCardResolve(PlayableCard otherCard)
            {
                if (otherCard.HasTrait(Trait.Gem))
                {
                    
                    // Every message in this file is guarded like this, so the ability still takes
                    // effect when no TextBox exists, just silently.
                    if (Singleton<TextBox>.Instance != null)
                    {
                        yield return Singleton<TextBox>.Instance.ShowUntilInput(Card.Info.displayedName + " guarded " + otherCard.Info.displayedName + "!");
                    }
                    // Each read of Shield builds a new modification, so cards never share one
                    // modification instance.
                    otherCard.AddTemporaryMod(Shield);
                }
                // The base handler is yielded after the sigil's own work, so its effects come
                // second.
                yield return base.OnOtherCardResolve(otherCard);
                yield break;
            }

            /// <summary>
            /// When this card enters play, it scans every player slot and shields each Gem card
            /// that does not already have DeathShield. Opponent slots are left alone.
            /// </summary>
            public override IEnumerator OnResolveOnBoard()
            {
                for (int i = 0; i < BoardManager.Instance.playerSlots.Count; i++)
                {
                    if (BoardManager.Instance.playerSlots[i].Card != null)
                    {
                        // Empty slots are skipped by the check above, because the card is read
                        // from the slot before its traits are tested.
                        if (BoardManager.Instance.playerSlots[i].Card.Info.HasTrait(Trait.Gem) && BoardManager.Instance.playerSlots[i].Card.LacksAbility(Ability.DeathShield))
                        {
                            if (Singleton<TextBox>.Instance != null)
                            {
                                yield return Singleton<TextBox>.Instance.ShowUntilInput(Card.Info.displayedName + " guarded your gems!");
                            }
                            BoardManager.Instance.playerSlots[i].Card.AddTemporaryMod(Shield);
                        }
                        // This repeats the first test. It adds a second shield only if the card
                        // still lacks DeathShield after the first block.
                        if (BoardManager.Instance.playerSlots[i].Card.Info.HasTrait(Trait.Gem) && BoardManager.Instance.playerSlots[i].Card.LacksAbility(Ability.DeathShield))
                        {
                            if (Singleton<TextBox>.Instance != null)
                            {
                                yield return Singleton<TextBox>.Instance.ShowUntilInput(Card.Info.displayedName + " guarded your gems!");
                            }
                            BoardManager.Instance.playerSlots[i].Card.AddTemporaryMod(Shield);
                        }

                    }
                }
                yield return base.OnResolveOnBoard();
                yield break;
            }

            /// <summary>
            /// Each read starts from a modification with an empty ability list, so the DeathShield
            /// test passes and the getter returns a new modification that grants DeathShield.
            /// </summary>
            public CardModificationInfo Shield
            {
                get
                {
                    CardModificationInfo shieldmod = new CardModificationInfo()
                    {
                        abilities = new List<Ability>(),
                    };

                    CardModificationInfo shieldmod2 = new CardModificationInfo()
                    {
                        abilities = new List<Ability>(),
                    };
                    if (shieldmod.LacksAbility(Ability.DeathShield))
                    {
                        shieldmod.AddAbilities(Ability.DeathShield);
                        return shieldmod;
                    }
                    else
                    {
                        return shieldmod2;
                    }
                }
            }
        }


        public class ShieldPortrait : SpecialCardBehaviour
        {
        }

        /// <summary>
        /// Draws one card for each point of damage this card deals straight to the opponent, then
        /// plays the matching 3D pile animations.
        /// </summary>
        public class LootersDraw : AbilityBehaviour
        {
            internal static Ability ability;

            public override Ability Ability => ability;
            public override bool RespondsToDealDamageDirectly(int amount)
            {
                return true;
            }

            public override IEnumerator OnDealDamageDirectly(int amount)
            {
                // Real draws happen first, one per damage point. For example, 3 damage gives 3
                // DrawCardFromDeck calls, while 0 or negative damage draws nothing.
                for (int i = 0; i < amount; i++)
                {
                    yield return Singleton<CardDrawPiles>.Instance.DrawCardFromDeck();
                }
                // The 3D pile is checked once, after the draws. This decides whether the animation
                // loop below has a pile to act on.
                bool drawPile3DIsActive = CardDrawPiles3D.Instance && CardDrawPiles3D.Instance.pile;
                // The camera pauses and turns to the player queue only when something was drawn,
                // so 0 damage causes no view change.
                if (amount > 0)
                {
                    yield return new WaitForSeconds(0.75f);
                    Singleton<ViewManager>.Instance.SwitchToView(View.PlayerQueue, false, true);
                    yield return new WaitForSeconds(0.5f);
                }
                // Each pile Draw call here plays an animation only. The cards were already drawn
                // in the first loop, so the two loops run the same number of times.
                for (int i = 0; i < amount; i++)
                {
                    if (drawPile3DIsActive)
                    {
                        CardDrawPiles3D.Instance.pile.Draw();
                    }

                }
                yield break;
            }
        }

        /// <summary>
        /// Shoots any card that lands opposite it, even while this card is face down.
        /// </summary>
        public class SentrySubmerge : ExtendedAbilityBehaviour
        {
            internal static Ability ability;

            public override Ability Ability => ability;
            /// <summary>
            /// Returning true lets the sigil fire while its card is face down. Without it, a
            /// submerged card would ignore new arrivals.
            /// </summary>
            public override bool ShouldTriggerWhenFaceDown(Trigger trigger, object[] otherArgs)
            {
                return true;
            }
            public override bool RespondsToOtherCardAssignedToSlot(PlayableCard otherCard)
            {
                return true;
            }

            /// <summary>
            /// Every slot assignment reaches this method, and the filter is done here. Only a card
            /// placed in this card's opposing slot is hit.
            /// </summary>
            public override IEnumerator OnOtherCardAssignedToSlot(PlayableCard otherCard)
            {
                if (otherCard.slot == Card.OpposingSlot())
                {
                    if (Singleton<TextBox>.Instance != null)
                    {
                        yield return Singleton<TextBox>.Instance.ShowUntilInput(Card.Info.displayedName + " takes a free shot.");
                    }
                    // The attack animation is started without waiting on it, and then exactly 1
                    // damage is dealt with this card as the source.
                    Card.Anim.PlayAttackAnimation(false, Card.OpposingSlot());
                    yield return otherCard.TakeDamage(1, Card);
                }
                yield return base.OnOtherCardAssignedToSlot(otherCard);
                yield break;
            }
        }


        /// <summary>
        /// While on the board, gives every player card +1 attack, this card included if it belongs
        /// to the player. At the start of the opponent's turn, it deals 1 damage to each other card
        /// in the player's slots.
        /// </summary>
        public class GemsSiphon : AbilityBehaviour, IPassiveAttackBuff
        {
            internal static Ability ability;
            public override Ability Ability => ability;
            public override bool RespondsToUpkeep(bool playerUpkeep)
            {
                return true;
            }

            /// <summary>
            /// The API asks this for every card. For example, with this card on the board, a player
            /// card gets 1 and an opponent card gets 0.
            /// </summary>
            public int GetPassiveAttackBuff(PlayableCard target)
            {
                return (this.Card.OnBoard && target.IsPlayerCard()) ? 1 : 0;
            }

            /// <summary>
            /// Responds on both upkeeps, but acts only when playerUpkeep is false. The base handler
            /// runs either way.
            /// </summary>
            public override IEnumerator OnUpkeep(bool playerUpkeep)
            {
                if (!playerUpkeep)
                {
                    if (Singleton<TextBox>.Instance != null)
                        yield return Singleton<TextBox>.Instance.ShowUntilInput(Card.Info.displayedName + " had nasty aftereffects!");
                    // Slots 0 to 3 are indexed directly, so the player side must have at least
                    // four slots. The slot holding this card is skipped so it does not hurt
                    // itself, and empty slots are passed over.
                    if ((BoardManager.Instance.playerSlots[0].Card != null) && (this.Card.slot != BoardManager.Instance.playerSlots[0]))
                    {
                        yield return BoardManager.Instance.playerSlots[0].Card.TakeDamage(1, this.Card);
                    }
                    if ((BoardManager.Instance.playerSlots[1].Card != null) && (this.Card.slot != BoardManager.Instance.playerSlots[1]))
                    {
                        yield return BoardManager.Instance.playerSlots[1].Card.TakeDamage(1, this.Card);
                    }
                    if ((BoardManager.Instance.playerSlots[2].Card != null) && (this.Card.slot != BoardManager.Instance.playerSlots[2]))
                    {
                        yield return BoardManager.Instance.playerSlots[2].Card.TakeDamage(1, this.Card);
                    }
                    if ((BoardManager.Instance.playerSlots[3].Card != null) && (this.Card.slot != BoardManager.Instance.playerSlots[3]))
                    {
                        yield return BoardManager.Instance.playerSlots[3].Card.TakeDamage(1, this.Card);
                    }
                }

                yield return base.OnUpkeep(playerUpkeep);

            }
        }

            /// <summary>
            /// On entering play, destroys every Terrain card on both sides and gains 1 attack for
            /// each one destroyed.
            /// </summary>
            public class Geophagia : AbilityBehaviour, IPassiveAttackBuff
            {
                internal static Ability ability;
                public override Ability Ability => ability;
                /// <summary>
                /// This holds the number of Terrain cards destroyed. It is only ever added to, so a
                /// second resolve of the same behaviour adds to the earlier total.
                /// </summary>
                private int damage = 0;
                public override bool RespondsToResolveOnBoard()
                {
                    return true;
                }
                /// <summary>
                /// Player slots are cleared before opponent slots, and each death is awaited before
                /// the scan moves on.
                /// </summary>
                public override IEnumerator OnResolveOnBoard()
                {
                    if (Singleton<TextBox>.Instance != null)
                    {
                        yield return Singleton<TextBox>.Instance.ShowUntilInput(Card.Info.displayedName + " ate through the terrain!");
                    }
                    for (int i = 0; i < BoardManager.Instance.playerSlots.Count; i++)
                    {
                        if (BoardManager.Instance.playerSlots[i].Card != null)
                        {
                            if (BoardManager.Instance.playerSlots[i].Card.HasTrait(Trait.Terrain))
                            {
                                // Kills the card as a non-sacrifice with no killer card, then
                                // counts it toward the attack bonus.
                                yield return BoardManager.Instance.playerSlots[i].Card.Die(false, null, true);
                                damage += 1;
                            }
                        }
                    }
                    for (int i = 0; i < BoardManager.Instance.opponentSlots.Count; i++)
                    {
                        if (BoardManager.Instance.opponentSlots[i].Card != null)
                        {
                            if (BoardManager.Instance.opponentSlots[i].Card.HasTrait(Trait.Terrain))
                            {
                                yield return BoardManager.Instance.opponentSlots[i].Card.Die(false, null, true);
                                damage += 1;
                            }
                        }
                    }
                    // Writes the final count to the Unity log.
                    Debug.Log(damage);

                    yield return base.OnResolveOnBoard();
                    yield break;
                }

                /// <summary>
                /// Only this card itself gets the bonus. For example, 2 player Terrain cards and 1
                /// opponent Terrain card give it +3 attack while it stays on the board.
                /// </summary>
                public int GetPassiveAttackBuff(PlayableCard target)
                {
                    return (this.Card.OnBoard && target == this.Card) ? damage : 0;
                }
            }

            /// <summary>
            /// Gains 1 health each time this card deals damage, whether to a card or directly to
            /// the opponent.
            /// </summary>
            public class BloodSucker : AbilityBehaviour
            {
                internal static Ability ability;

                public override Ability Ability => ability;
                public override bool RespondsToDealDamage(int amount, PlayableCard target)
                {
                    return true;
                }
                public override bool RespondsToDealDamageDirectly(int amount)
                {
                    return true;
                }

                public override bool RespondsToResolveOnBoard()
                {
                    return true;
                }

                public override bool RespondsToOtherCardDie(PlayableCard card, CardSlot deathSlot, bool fromCombat, PlayableCard killer)
                {
                    return true;
                }
                private Card damagedcard = null;
                /// <summary>
                /// Stores the most recent damaged target in damagedcard, then returns the base
                /// handler unchanged.
                /// </summary>
                public override IEnumerator OnOtherCardDealtDamage(PlayableCard attacker, int amount, PlayableCard target)
                {

                    damagedcard = target;
                    return base.OnOtherCardDealtDamage(attacker, amount, target);
                }


                public override IEnumerator OnResolveOnBoard()
                {

                    return base.OnResolveOnBoard();
                }

                /// <summary>
                /// Shows the drain message and then adds a permanent-for-battle +1 health
                /// modification before the base handler runs.
                /// </summary>
                public override IEnumerator OnDealDamage(int amount, PlayableCard target)
                {
                    if (Singleton<TextBox>.Instance != null)
                        yield return Singleton<TextBox>.Instance.ShowUntilInput(Card.Info.displayedName + " drained the life force of " + target.Info.displayedName + "!");
                    // A new Heal modification is added on every hit, so three hits stack to +3
                    // health.
                    Card.AddTemporaryMod(this.Heal);
                    yield return base.OnDealDamage(amount, target);
                    yield break;
                }

                public override IEnumerator OnDealDamageDirectly(int amount)
                {
                    if (Singleton<TextBox>.Instance != null)
                        yield return Singleton<TextBox>.Instance.ShowUntilInput(Card.Info.displayedName + " drained the opponent's life force!");
                    Card.AddTemporaryMod(this.Heal);
                    yield return base.OnDealDamageDirectly(amount);
                    yield break;
                }


                /// <summary>
                /// Each read returns a new modification that adjusts health by 1, so stacked heals
                /// stay separate.
                /// </summary>
                public CardModificationInfo Heal
                {
                    get
                    {

                        return new CardModificationInfo()
                        {
                            healthAdjustment = 1
                        };
                    }
                }
            }

            /// <summary>
            /// On death, spawns a card named by the mod's Guts identifier into every empty slot
            /// among the first four on each side.
            /// </summary>
            public class ExplodingCorpse : AbilityBehaviour
            {
                internal static Ability ability;
                public override Ability Ability => ability;
                public override bool RespondsToDie(bool wasSacrifice, PlayableCard killer)
                {
                    return true;
                }

                /// <summary>
                /// Player slots 0 to 3 are filled first, then opponent slots 0 to 3. Each spawn is
                /// awaited, and occupied slots are skipped, so both sides need at least four slots.
                /// </summary>
                public override IEnumerator OnDie(bool wasSacrifice, PlayableCard killer)
                {
                    if (BoardManager.Instance.playerSlots[0].Card == null)
                    {
                        yield return BoardManager.Instance.CreateCardInSlot(CardLoader.GetCardByName("mirevel.inscryption.coolmod_Guts"), BoardManager.Instance.playerSlots[0]);
                    }
                    if (BoardManager.Instance.playerSlots[1].Card == null)
                    {
                        yield return BoardManager.Instance.CreateCardInSlot(CardLoader.GetCardByName("mirevel.inscryption.coolmod_Guts"), BoardManager.Instance.playerSlots[1]);
                    }
                    if (BoardManager.Instance.playerSlots[2].Card == null)
                    {
                        yield return BoardManager.Instance.CreateCardInSlot(CardLoader.GetCardByName("mirevel.inscryption.coolmod_Guts"), BoardManager.Instance.playerSlots[2]);
                    }
                    if (BoardManager.Instance.playerSlots[3].Card == null)
                    {
                        yield return BoardManager.Instance.CreateCardInSlot(CardLoader.GetCardByName("mirevel.inscryption.coolmod_Guts"), BoardManager.Instance.playerSlots[3]);
                    }
                    if (BoardManager.Instance.opponentSlots[0].Card == null)
                    {
                        yield return BoardManager.Instance.CreateCardInSlot(CardLoader.GetCardByName("mirevel.inscryption.coolmod_Guts"), BoardManager.Instance.opponentSlots[0]);
                    }
                    if (BoardManager.Instance.opponentSlots[1].Card == null)
                    {
                        yield return BoardManager.Instance.CreateCardInSlot(CardLoader.GetCardByName("mirevel.inscryption.coolmod_Guts"), BoardManager.Instance.opponentSlots[1]);
                    }
                    if (BoardManager.Instance.opponentSlots[2].Card == null)
                    {
                        yield return BoardManager.Instance.CreateCardInSlot(CardLoader.GetCardByName("mirevel.inscryption.coolmod_Guts"), BoardManager.Instance.opponentSlots[2]);
                    }
                    if (BoardManager.Instance.opponentSlots[3].Card == null)
                    {
                        yield return BoardManager.Instance.CreateCardInSlot(CardLoader.GetCardByName("mirevel.inscryption.coolmod_Guts"), BoardManager.Instance.opponentSlots[3]);
                    }
                    yield return base.OnDie(wasSacrifice, killer);
                }
            }

            /// <summary>
            /// Carries only its ability id and adds no trigger behaviour of its own.
            /// </summary>
            public class HouseMouse : AbilityBehaviour
            {
                public override Ability Ability => ability;
                internal static Ability ability;
            }

            /// <summary>
            /// At the start of the opponent's turn, lets the player move this card into any empty
            /// player slot.
            /// </summary>
            public class Hopper : AbilityBehaviour
            {
                internal static Ability ability;
                public override Ability Ability => ability;

                private List<CardSlot> emptyslots = new List<CardSlot>();

                /// <summary>
                /// Only the opponent's upkeep triggers the hop, so this card does not move on the
                /// player's own upkeep.
                /// </summary>
                public override bool RespondsToUpkeep(bool playerUpkeep)
                {
                    if (!playerUpkeep)
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }

                /// <summary>
                /// The local list here hides the field of the same name. Targets come from a fresh
                /// scan of empty player slots each upkeep.
                /// </summary>
                public override IEnumerator OnUpkeep(bool playerUpkeep)
                {
                    List<CardSlot> emptyslots = new List<CardSlot>();
                    for (int i = 0; i < BoardManager.Instance.playerSlots.Count; i++)
                    {
                        if (BoardManager.Instance.playerSlots[i].Card == null)
                        {
                            emptyslots.Add(BoardManager.Instance.playerSlots[i]);
                        }
                    }
                    // The choice does not move the card inline. It starts HopTo as a separate
                    // coroutine, and the cancel condition always returns false, so the player
                    // cannot back out.
                    Action<CardSlot> hop = (CardSlot x) => base.StartCoroutine(HopTo(x));
                    Func<bool> cancelCondition = () => false;
                    yield return BoardManager.Instance.ChooseTarget(emptyslots, emptyslots, hop, null, null, cancelCondition, CursorType.Target);
                    yield break;
                }

                /// <summary>
                /// The slot is checked again because HopTo runs apart from the target choice, so a
                /// slot taken in between is left alone.
                /// </summary>
                private IEnumerator HopTo(CardSlot cardslot)
                {
                    if (cardslot.Card == null)
                    {
                        yield return BoardManager.Instance.AssignCardToSlot(Card, cardslot);
                    }
                    yield break;
                }
            }

            /// <summary>
            /// When this card dies, 3 damage goes onto the scale.
            /// </summary>
            public class DeadByte : AbilityBehaviour
            {
                public override Ability Ability => ability;
                internal static Ability ability;

                public override bool RespondsToDie(bool wasSacrifice, PlayableCard killer)
                {
                    return true;
                }

                public override IEnumerator OnDie(bool wasSacrifice, PlayableCard killer)
                {

                    // Shows 3 damage as 3 weights, with the toward-player flag set to true.
                    yield return LifeManager.Instance.ShowDamageSequence(3, 3, true);
                    yield return base.OnDie(wasSacrifice, killer);

                }
            }

            /// <summary>
            /// Sends damage beyond the target's base health onto the scale.
            /// </summary>
            public class Trample : AbilityBehaviour
            {
                internal static Ability ability;
                public override Ability Ability => ability;
                public override bool RespondsToDealDamage(int amount, PlayableCard target)
                {
                    return true;
                }

                /// <summary>
                /// Overkill is worked out from the target's Info health, not its current health.
                /// For example, 5 damage to a card with base health 2 puts 3 on the scale, and 2
                /// damage to it puts nothing.
                /// </summary>
                public override IEnumerator OnDealDamage(int amount, PlayableCard target)
                {
                    // No overkill is applied when the target sits in the opponent's queue.
                    if ((amount - target.Info.Health > 0) && !target.InOpponentQueue)
                    {
                        // The third argument is this card's OpponentCard flag, so an opponent's
                        // trampler sends overkill toward the player.
                        yield return LifeManager.Instance.ShowDamageSequence(amount - target.Info.Health, amount - target.Info.Health, Card.OpponentCard);
                        // The message is shown only when a PixelScales instance exists, even
                        // though it is written through the TextBox.
                        if (Singleton<PixelScales>.Instance != null)
                        {
                            yield return Singleton<TextBox>.Instance.ShowUntilInput(Card.Info.displayedName + "'s overkill was added to the scale!");
                        }
                    }
                    yield return base.OnDealDamage(amount, target);
                    yield break;
                }
            }

            /// <summary>
            /// Activated ability that costs 1 health and gives +3 health to a chosen card anywhere
            /// on the board.
            /// </summary>
            public class Tasty : ExtendedActivatedAbilityBehaviour
            {
                public override Ability Ability => ability;


                internal static Ability ability;

                private List<CardSlot> emptyslots = new List<CardSlot>();
                /// <summary>
                /// Using the ability costs 1 of this card's health each time.
                /// </summary>
                public override int StartingHealthCost => 1;

                /// <summary>
                /// Always returns true, so the ability can be used whenever the game allows an
                /// activation.
                /// </summary>
                public override bool CanActivate()
                {
                    return true;
                }
                public override IEnumerator Activate()
                {
                    List<CardSlot> targetslots = new List<CardSlot>();
                    // Every occupied slot on both sides is a valid target except the one holding
                    // this card, so it cannot heal itself.
                    for (int i = 0; i < BoardManager.Instance.allSlots.Count; i++)
                    {
                        if (BoardManager.Instance.allSlots[i].Card != null)
                        {
                            if (BoardManager.Instance.allSlots[i].Card != this.Card)
                            {
                                targetslots.Add(BoardManager.Instance.allSlots[i]);
                            }
                        }
                    }
                    Debug.Log("pressed");
                    Action<CardSlot> healer = (CardSlot x) => base.StartCoroutine(Heal(x));
                    Func<bool> cancelCondition = () => false;
                    // The target choice is skipped when no other card is on the board, and the
                    // activation then ends with no effect.
                    if (targetslots.Count > 0)
                    {
                        yield return BoardManager.Instance.ChooseTarget(targetslots, targetslots, healer, null, null, cancelCondition, CursorType.Target);
                    }
                    yield break;
                }
                /// <summary>
                /// Each read returns a new modification that adds 3 health.
                /// </summary>
                public CardModificationInfo Healer
                {
                    get
                    {

                        return new CardModificationInfo()
                        {
                            healthAdjustment = 3
                        };
                    }
                }
                /// <summary>
                /// The slot is checked again because the heal runs as its own coroutine after the
                /// choice, and the slot may be empty by then.
                /// </summary>
                private IEnumerator Heal(CardSlot cardslot)
                {
                    if (cardslot.Card != null)
                    {
                        cardslot.Card.AddTemporaryMod(this.Healer);
                    }
                    Debug.Log(cardslot);
                    yield break;
                }
            }


            public partial class Moxify : AbilityBehaviour, IPassiveAttackBuff, IPassiveHealthBuff
            {
                internal static Ability ability;
                public override Ability Ability => ability;
                public override bool RespondsToOtherCardResolve(PlayableCard otherCard)
                {
                    return true;
                }
                public override bool RespondsToOtherCardDie(PlayableCard card, CardSlot deathSlot, bool fromCombat, PlayableCard killer)
                {
                    return true;
                }
                public override bool RespondsToResolveOnBoard()
                {
                    return true;
                }

                /// <summary>
                /// After any other card dies, syncs this card's Gem trait with whether the player
                /// holds a blue gem.
                /// </summary>
                public override IEnumerator OnOtherCardDie(PlayableCard card, CardSlot deathSlot, bool fromCombat, PlayableCard killer)
                {

                    // A blue gem adds the Gem trait to this card's Info only if the trait is
                    // missing, so it is never added twice.
                    if (Singleton<ResourcesManager>.Instance.HasGem(GemType.Blue))
                    {
                        if (Card.LacksTrait(Trait.Gem))
                        {
                            Card.Info.AddTraits(Trait.Gem);
                        }
                    }
                    else
                    {
                        // Without a blue gem, SetTraits is called with no arguments. This leaves
                        // Info with an empty trait list, so any other traits are dropped along
                        // with Gem.
                        if (Card.HasTrait(Trait.Gem))
                        {
                            Card.Info.SetTraits();
                        }
                    }

                    // Returns the base coroutine, which the game then runs as this handler's
                    // result.
                    return base.OnOtherCardDie(card, deathSlot, fromCombat, killer);


                }
            }

        }




    }
