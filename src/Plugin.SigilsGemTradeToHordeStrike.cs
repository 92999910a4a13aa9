/*
 * Defines card sigil behaviours for the game plus a small loader for embedded images. GemTrade
 * lets the player pick one of their gem-trait cards, gives them a Mox card chosen by that card's
 * abilities, then deals the card heavy damage. DrawRandomAlt puts a random Undead-temple pixel
 * card into the hand when its card dies. Starving records the stats of each card that dies and,
 * when activated, adds them to its own card's passive attack and health. HordeStrike rebuilds a
 * list of repeated strike slots on board events and hands that list to the attack step.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using BepInEx;
using DiskCardGame;
using HarmonyLib;
using InscryptionAPI.Card;
using InscryptionAPI.Triggers;
using InscryptionAPI.Helpers;
using UnityEngine;

namespace CoolMod
{
	public partial class Plugin : BaseUnityPlugin
	{
		public partial class GemTrade : ExtendedActivatedAbilityBehaviour
		{
			/// <summary>
			/// Collects the gem-trait cards, then lets the player target one of them; with no gem
			/// cards on the board the ability ends without a prompt.
			/// </summary>
			public override IEnumerator Activate()
			{
				List<CardSlot> gemslots = new List<CardSlot>();
				int i;
				for (i = 0; i < Singleton<BoardManager>.Instance.playerSlots.Count; i++)
				{
					if (Singleton<BoardManager>.Instance.allSlots[i].Card != null)
					{
						if (Singleton<BoardManager>.Instance.allSlots[i].Card.HasTrait(Trait.Gem))
						{
							gemslots.Add(Singleton<BoardManager>.Instance.allSlots[i]);
						}
					}
				}
				Debug.Log("pressed");
				// The callback starts TradeGem as its own coroutine, so Activate does not wait for
				// the spawn and the damage to finish.
				Action<CardSlot> trade = delegate (CardSlot x)
				{
					base.StartCoroutine(GemTrade.TradeGem(x));
				};
				// Always false, so the target prompt cannot be cancelled once it opens.
				Func<bool> cancelCondition = () => false;
				if (gemslots.Count > 0)
				{
					// The gem slots serve as both the full target set and the valid targets, so
					// only gem cards can be picked.
					yield return Singleton<BoardManager>.Instance.ChooseTarget(gemslots, gemslots, trade, null, null, cancelCondition, CursorType.Target);
				}
				yield break;
			}

			private List<CardSlot> emptyslots = new List<CardSlot>();

			/// <summary>
			/// Picks the Mox by the card's abilities: SkeletonStrafe with both Flying and
			/// SharpQuills gives MoxRuby, SkeletonStrafe without that full pair gives MoxEmerald,
			/// and no SkeletonStrafe gives MoxRuby. For example, a gem with SkeletonStrafe and
			/// Flying but no SharpQuills yields MoxEmerald.
			/// </summary>
			internal static IEnumerator TradeGem(CardSlot cardslot)
			{
				if (cardslot.Card != null)
				{
					if (cardslot.Card.HasAbility(Ability.SkeletonStrafe))
					{
						if (cardslot.Card.HasAbility(Ability.Flying))
						{
							if (cardslot.Card.HasAbility(Ability.SharpQuills))
							{
								yield return Singleton<CardSpawner>.Instance.SpawnCardToHand(CardLoader.GetCardByName("MoxRuby"), 0.25f, null);
							}
							else
							{
								yield return Singleton<CardSpawner>.Instance.SpawnCardToHand(CardLoader.GetCardByName("MoxEmerald"), 0.25f, null);
							}
						}
						else
						{
							yield return Singleton<CardSpawner>.Instance.SpawnCardToHand(CardLoader.GetCardByName("MoxEmerald"), 0.25f, null);
						}
					}
					else
					{
						yield return Singleton<CardSpawner>.Instance.SpawnCardToHand(CardLoader.GetCardByName("MoxRuby"), 0.25f, null);
					}
				}
				// Deals 222 damage after the spawn, which is enough to destroy any card whose
				// health is 222 or less.
				yield return cardslot.Card.TakeDamage(222, null);
				Debug.Log(cardslot);
				yield break;
			}
		}

		/// <summary>
		/// Death-triggered sigil that responds to every death of its own card, whether by sacrifice
		/// or not.
		/// </summary>
		public class DrawRandomAlt : AbilityBehaviour
		{
			internal static Ability ability;
			public override Ability Ability
			{
				get
				{
					return ability;
				}
			}

			public override bool RespondsToDie(bool wasSacrifice, PlayableCard killer)
			{
				return true;
			}

			public override IEnumerator OnDie(bool wasSacrifice, PlayableCard killer)
			{
				// The pool is rebuilt on each death, so it reflects whatever pixel cards are
				// loaded at that moment.
				this.RebuildPool();
				// Picks an index in the range from 0 up to the pool size, excluding the size,
				// driven by the ability's random seed, so the same seed gives the same card.
				yield return Singleton<CardSpawner>.Instance.SpawnCardToHand(this.cards[SeededRandom.Range(0, this.cards.Count, base.GetRandomSeed())], 0.25f, null);
			}

			private void RebuildPool()
			{
				this.seed++;
				this.cards.Clear();
				// Keeps only pixel cards whose temple is Undead, in the loader's order.
				for (int i = 0; i < CardLoader.GetPixelCards().Count; i++)
				{
					if (CardLoader.GetPixelCards()[i].temple==CardTemple.Undead)
					{
						this.cards.Add(CardLoader.GetPixelCards()[i]);
					}
				}
			}

			public int seed = 234;

			private List<CardInfo> cards = new List<CardInfo>();
		}

		/// <summary>
		/// Activated sigil that lets its card absorb the stats of fallen cards; x and y hold its
		/// running attack and health bonus.
		/// </summary>
		public class Starving : ExtendedActivatedAbilityBehaviour, IPassiveHealthBuff, IPassiveAttackBuff
		{
			public override Ability Ability
			{
				get
				{
					return Plugin.Starving.ability;
				}
			}

			/// <summary>
			/// Each activation costs one blood.
			/// </summary>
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
			/// Returns true for every other card's death, so the stored stats always come from the
			/// latest such death.
			/// </summary>
			public override bool RespondsToOtherCardDie(PlayableCard card, CardSlot deathSlot, bool fromCombat, PlayableCard killer)
			{
				return true;
			}

			public override IEnumerator Activate()
			{  
				Debug.Log("pressed");
				// Adds the stored stats to the running totals without resetting them, so
				// activating twice after a single death of a 2/3 card gives +4 attack and +6
				// health.
				x = x + sacX;
				y = y + sacY;
				yield return Singleton<GBC.TextBox>.Instance.ShowUntilInput(this.Card.Info.displayedName+" Feasted on the flesh of "+this.deadcardname+"!", GBC.TextBox.Style.Magic, null, GBC.TextBox.ScreenPosition.ForceBottom, 0f, true, false, null, true, Emotion.Neutral);
				// Clears any forced cursor type once the text box has been dismissed.
				Singleton<InteractionCursor>.Instance.ClearForcedCursorType();
				yield break;
			}

			public override IEnumerator OnOtherCardDie(PlayableCard card, CardSlot deathSlot, bool fromCombat, PlayableCard killer)
			{
				// Captures the dead card's stats; the enumerator from the base call is returned
				// directly rather than iterated here.
				this.sacX = card.Attack;
				this.sacY = card.Health;
				this.deadcardname = card.Info.displayedName;
				return base.OnOtherCardDie(card, deathSlot, fromCombat, killer);
			}
	       
			private int x = 0;
			private int y = 0;
			private int sacX = 0; 
			private int sacY = 0; 
			private string deadcardname = "";
			/// <summary>
			/// Only a target sharing this card's CardInfo instance gets the bonus; any other target
			/// gets 0.
			/// </summary>
			public int GetPassiveAttackBuff(PlayableCard target)
			{
				return (target.Info != this.Card.Info) ? 0 : this.x;
			}

			public int GetPassiveHealthBuff(PlayableCard target)
			{
				return (target.Info != this.Card.Info) ? 0 : this.y;
			}

			internal static Ability ability;
		}
		
		/// <summary>
		/// Replaces its card's normal attack with a list of strikes on its opposing slot, one
		/// strike for each matching card on its own side.
		/// </summary>
		public class HordeStrike : ExtendedAbilityBehaviour, IGetOpposingSlots
		{
	        public override Ability Ability{get { return Plugin.HordeStrike.ability; }}

	        /// <summary>
	        /// Rebuilt from scratch on each of the three board events below; between those events
	        /// it keeps the last computed strikes.
	        /// </summary>
	        public List<CardSlot> hitslots = new List<CardSlot>();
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
			/// Ignores the incoming slots and returns only the slots gathered by the last rebuild.
			/// </summary>
			public List<CardSlot> GetOpposingSlots(List<CardSlot> originalSlots, List<CardSlot> otherAddedSlots)
			{
				return this.hitslots;
			}
	        
			/// <summary>
			/// True drops the default opposing slot, leaving hitslots as the whole attack.
			/// </summary>
			public bool RemoveDefaultAttackSlot()
			{
				return true;
			}
	        
			public bool RespondsToGetOpposingSlots()
			{
				return true;
			}
			/// <summary>
			/// Scans only this card's own side. Each card whose object name matches this card's
			/// adds one copy of the opposing slot, and this card counts itself when it is on the
			/// board. Each card whose Info.name is Zombie adds another copy. Example: this card
			/// plus two Zombies gives three entries, so three strikes on the same slot.
			/// </summary>
			public override IEnumerator OnOtherCardResolve(PlayableCard otherCard)
			{
				this.hitslots.Clear();
				if (base.Card.IsPlayerCard())
				{
					int i;
					for (i = 0; i < Singleton<BoardManager>.Instance.playerSlots.Count; i++)
					{
						if (Singleton<BoardManager>.Instance.playerSlots[i].Card != null)
						{
							// Compares GameObject names, not CardInfo names as the Zombie check
							// below does.
							if (Singleton<BoardManager>.Instance.playerSlots[i].Card.name == base.Card.name)
							{
								this.hitslots.Add(base.Card.OpposingSlot());
							}
						}
					}
					for (i = 0; i < Singleton<BoardManager>.Instance.playerSlots.Count; i++)
					{
						if (Singleton<BoardManager>.Instance.playerSlots[i].Card != null)
						{
							// A card that passes both checks adds two entries.
							if (Singleton<BoardManager>.Instance.playerSlots[i].Card.Info.name == "Zombie")
							{
								this.hitslots.Add(base.Card.OpposingSlot());
							}
						}
					}
				}
				// Mirrors the player branch over opponentSlots for a card on the opponent's side.
				if (!base.Card.IsPlayerCard())
				{
					int i;
					for (i = 0; i < Singleton<BoardManager>.Instance.opponentSlots.Count; i++)
					{
						if (Singleton<BoardManager>.Instance.opponentSlots[i].Card != null)
						{
							if (Singleton<BoardManager>.Instance.opponentSlots[i].Card.name == base.Card.name)
							{
								this.hitslots.Add(base.Card.OpposingSlot());
							}
						}
					}
					for (i = 0; i < Singleton<BoardManager>.Instance.opponentSlots.Count; i++)
					{
						if (Singleton<BoardManager>.Instance.opponentSlots[i].Card != null)
						{
							if (Singleton<BoardManager>.Instance.opponentSlots[i].Card.Info.name == "Zombie")
							{
								this.hitslots.Add(base.Card.OpposingSlot());
							}
						}
					}
				}
				yield return base.OnOtherCardResolve(otherCard);
				yield break;
			}
			/// <summary>
			/// Same rebuild as OnOtherCardResolve, run after any other card dies so that the strike
			/// count follows the board.
			/// </summary>
			public override IEnumerator OnOtherCardDie(PlayableCard card, CardSlot deathSlot, bool fromCombat, PlayableCard killer)
			{
				this.hitslots.Clear();
				if (base.Card.IsPlayerCard())
				{
					int i;
					for (i = 0; i < Singleton<BoardManager>.Instance.playerSlots.Count; i++)
					{
						if (Singleton<BoardManager>.Instance.playerSlots[i].Card != null)
						{
							if (Singleton<BoardManager>.Instance.playerSlots[i].Card.name == base.Card.name)
							{
								this.hitslots.Add(base.Card.OpposingSlot());
							}
						}
					}
					for (i = 0; i < Singleton<BoardManager>.Instance.playerSlots.Count; i++)
					{
						if (Singleton<BoardManager>.Instance.playerSlots[i].Card != null)
						{
							if (Singleton<BoardManager>.Instance.playerSlots[i].Card.Info.name == "Zombie")
							{
								this.hitslots.Add(base.Card.OpposingSlot());
							}
						}
					}
				}
				if (!base.Card.IsPlayerCard())
				{
					int i;
					for (i = 0; i < Singleton<BoardManager>.Instance.opponentSlots.Count; i++)
					{
						if (Singleton<BoardManager>.Instance.opponentSlots[i].Card != null)
						{
							if (Singleton<BoardManager>.Instance.opponentSlots[i].Card.name == base.Card.name)
							{
								this.hitslots.Add(base.Card.OpposingSlot());
							}
						}
					}
					for (i = 0; i < Singleton<BoardManager>.Instance.opponentSlots.Count; i++)
					{
						if (Singleton<BoardManager>.Instance.opponentSlots[i].Card != null)
						{
							if (Singleton<BoardManager>.Instance.opponentSlots[i].Card.Info.name == "Zombie")
							{
								this.hitslots.Add(base.Card.OpposingSlot());
							}
						}
					}
				}
				yield return base.OnOtherCardDie(card, deathSlot, fromCombat, killer);
				yield break;
			}
			/// <summary>
			/// Same rebuild when this card itself lands on the board, giving it a strike list
			/// before any other event.
			/// </summary>
			public override IEnumerator OnResolveOnBoard()
			{
				this.hitslots.Clear();
				if (base.Card.IsPlayerCard())
				{
					int i;
					for (i = 0; i < Singleton<BoardManager>.Instance.playerSlots.Count; i++)
					{
						if (Singleton<BoardManager>.Instance.playerSlots[i].Card != null)
						{
							if (Singleton<BoardManager>.Instance.playerSlots[i].Card.name == base.Card.name)
							{
								this.hitslots.Add(base.Card.OpposingSlot());
							}
						}
					}
					for (i = 0; i < Singleton<BoardManager>.Instance.playerSlots.Count; i++)
					{
						if (Singleton<BoardManager>.Instance.playerSlots[i].Card != null)
						{
							if (Singleton<BoardManager>.Instance.playerSlots[i].Card.Info.name == "Zombie")
							{
								this.hitslots.Add(base.Card.OpposingSlot());
							}
						}
					}
				}
				if (!base.Card.IsPlayerCard())
				{
					int i;
					for (i = 0; i < Singleton<BoardManager>.Instance.opponentSlots.Count; i++)
					{
						if (Singleton<BoardManager>.Instance.opponentSlots[i].Card != null)
						{
							if (Singleton<BoardManager>.Instance.opponentSlots[i].Card.name == base.Card.name)
							{
								this.hitslots.Add(base.Card.OpposingSlot());
							}
						}
					}
					for (i = 0; i < Singleton<BoardManager>.Instance.opponentSlots.Count; i++)
					{
						if (Singleton<BoardManager>.Instance.opponentSlots[i].Card != null)
						{
							if (Singleton<BoardManager>.Instance.opponentSlots[i].Card.Info.name == "Zombie")
							{
								this.hitslots.Add(base.Card.OpposingSlot());
							}
						}
					}
				}
				yield return base.OnResolveOnBoard();
				yield break;
			}
	       	
			internal static Ability ability;
		}
	}

	/// <summary>
	/// Loads PNG images embedded in this plugin's assembly, with point filtering.
	/// </summary>
	internal class Asset
	{
		private static Assembly _assembly;

		public static Assembly CurrentAssembly
		{
			get
			{
				// Cached on first use; later calls reuse the same assembly.
				if (Asset._assembly == null)
				{
					Asset._assembly = Assembly.GetExecutingAssembly();
				}
				return Asset._assembly;
			}
		}

		public static Texture2D LoadTexture(string name)
		{
			// Adds .png only when it is missing: "icon" becomes "icon.png", while "icon.png" stays
			// as given.
			return TextureHelper.GetImageAsTexture(name + (name.EndsWith(".png") ? "" : ".png"), Asset.CurrentAssembly, FilterMode.Point);
		}

		public static Sprite LoadSprite(string name)
		{
			// Same lookup as LoadTexture, with the texture converted to a sprite.
			return TextureHelper.ConvertTexture(TextureHelper.GetImageAsTexture(name + (name.EndsWith(".png") ? "" : ".png"), Asset.CurrentAssembly, FilterMode.Point), null);
		}
	}
}
