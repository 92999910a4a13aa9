/*
 * Registers an Inscryption mod's content when the plugin starts and wires a scene trick for the
 * pixel (GBC) temples. Awake declares starter decks and adds more decks, pixel icons and portraits
 * when the P03 run plugin is loaded. It then applies the Harmony patches, registers the Purity
 * ability, runs the card builders, and creates a card pack if the pack manager is present. The
 * SetRoom postfix and VesselSummon pass control between the tech and wizard temples: a hidden
 * chest template is built in the wizard temple and then copied into the tech temple. The nested
 * behaviours implement ability and stat logic, each keeping its state in its own fields.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DiskCardGame;
using GBC;
using HarmonyLib;
using Infiniscryption.P03KayceeRun.Cards;
using InscryptionAPI.Ascension;
using InscryptionAPI.Card;
using InscryptionAPI.Guid;
using InscryptionAPI.Helpers;
using InscryptionAPI.Triggers;
using UnityEngine;


using BepInEx;
using BepInEx.Bootstrap;

using Infiniscryption.PackManagement;

namespace CoolMod
{
    public partial class Plugin : BaseUnityPlugin
    {
        /// <summary>
        /// Registers a special triggered ability backed by ShieldPortrait under this mod's GUID and
        /// keeps only its Id for use by cards.
        /// </summary>
        public static readonly SpecialTriggeredAbility PortraitChecker = SpecialTriggeredAbilityManager.Add("mirevel.inscryption.coolmod", "PortraitCheck", typeof(ShieldPortrait)).Id;

        /// <summary>
        /// These categories are looked up by the P03 run plugin's GUID and name, so they resolve to
        /// the same enum values that plugin assigns to its region card pools.
        /// </summary>
        public static readonly CardMetaCategory WizardRegion = GuidManager.GetEnumValue<CardMetaCategory>("zorro.inscryption.infiniscryption.p03kayceerun", "WizardRegionCards");
        public static readonly CardMetaCategory BeastRegion = GuidManager.GetEnumValue<CardMetaCategory>("zorro.inscryption.infiniscryption.p03kayceerun", "NatureRegionCards");
        public static readonly CardMetaCategory DeathRegion = GuidManager.GetEnumValue<CardMetaCategory>("zorro.inscryption.infiniscryption.p03kayceerun", "UndeadRegionCards");
        public static readonly CardMetaCategory TechRegion = GuidManager.GetEnumValue<CardMetaCategory>("zorro.inscryption.infiniscryption.p03kayceerun", "TechRegionCards");
        public static readonly CardMetaCategory CenterRegion = GuidManager.GetEnumValue<CardMetaCategory>("zorro.inscryption.infiniscryption.p03kayceerun", "NeutralRegionCards");

        /// <summary>
        /// Unity calls this once when the plugin loads; everything the mod adds to the game is
        /// registered from here, in the order written.
        /// </summary>
        void Awake()
        {
            // Load mod
            Logger.LogInfo("Loaded Coolmod!");

			// API StarterDeckManager stuff
			StarterDeckManager.New("mirevel.inscryption.coolmod", "WorldBurn", Asset.LoadTexture("fire.png"), new[] {
				"mirevel.inscryption.coolmod_Phoenix",
				"mirevel.inscryption.coolmod_BlackKite",
				"MudTurtle"
			});
			StarterDeckManager.New("mirevel.inscryption.coolmod", "Geophage", Asset.LoadTexture("geolocusts2.png"), new[] {
				"Stump",
				"mirevel.inscryption.coolmod_GeoLocusts",
				"Boulder"
			});
			StarterDeckManager.New("mirevel.inscryption.coolmod", "AntsMore", Asset.LoadTexture("antsmore.png"), new[] {
				"mirevel.inscryption.coolmod_Anteater",
				"mirevel.inscryption.coolmod_FireAnt",
				"AntFlying"
			});
			// Water
			StarterDeckManager.New("mirevel.inscryption.coolmod", "Grimiore", Asset.LoadTexture("water.png"), new[] {
				"mirevel.inscryption.coolmod_BottomFeeders",
				"Coyote",
				"mirevel.inscryption.coolmod_TubeBlenny"
			});
            // Chainloader's plugin table is keyed by GUID, so this is true only when the P03 run
            // plugin is installed; the decks below name its cards by their P03KCMXP1_ prefix.
            var p03kmod = Chainloader.PluginInfos.ContainsKey("zorro.inscryption.infiniscryption.p03kayceerun");
            if (p03kmod)
            {
                Debug.Log("P03kmod loaded");

                
                StarterDeckManager.New("mirevel.inscryption.coolmod", "TechnoMox", Asset.LoadTexture("vessel.png"), new[] {
                    "mirevel.inscryption.coolmod_HullGuard",
                    "BustedPrinter",
                    "mirevel.inscryption.coolmod_PylonZapper"
                });
                StarterDeckManager.New("mirevel.inscryption.coolmod", "TechnoConduit", Asset.LoadTexture("conduit.png"), new[] {
                    "mirevel.inscryption.coolmod_CopperConduit",
                    "P03KCMXP1_FrankenBot",
                    "P03KCMXP1_ConduitProtector"
                });
                StarterDeckManager.New("mirevel.inscryption.coolmod", "TechnoBurn", Asset.LoadTexture("fire2.png"), new[] {
                    "mirevel.inscryption.coolmod_Rioter",
                    "mirevel.inscryption.coolmod_Molotov",
                    "mirevel.inscryption.coolmod_Pyrotechnic"
                }); 
                StarterDeckManager.New("mirevel.inscryption.coolmod", "TechnoReboot", Asset.LoadTexture("skull.png"), new[] {
                    "mirevel.inscryption.coolmod_SoftwarePirate",
                    "mirevel.inscryption.coolmod_Librarian",
                    "P03KCMXP1_Executor"
                });


                // First throws if the P03 run plugin did not register an ability with this ID, so
                // these handlers rely on that plugin's ability list.
                AbilityManager.ModifyAbilityList += delegate (List<AbilityManager.FullAbility> abilities)
                {
                    abilities.First((fab) => fab.Info.ability == ConduitProtector.AbilityID).Info.SetPixelAbilityIcon(Asset.LoadTexture("pixelconduitprot.png"));
                    return abilities;
                };
                AbilityManager.ModifyAbilityList += delegate (List<AbilityManager.FullAbility> abilities)
                {
                    abilities.First((fab) => fab.Info.ability == CellEvolve.AbilityID).Info.SetPixelAbilityIcon(Asset.LoadTexture("pixelcellevolve.png"));
                    return abilities;
                };

                // Sets the portrait on the card CardLoader returns now; the ModifyCardList
                // handlers below also apply portraits to the list the API hands them, so each list
                // they return carries the change.
                CardLoader.GetCardByName("P03KCMXP1_ConduitProtector").SetPixelPortrait(Asset.LoadTexture("pixelconduitprotector.png"));
                CardManager.ModifyCardList += delegate (List<CardInfo> cards)
                {
                    cards.CardByName("P03KCMXP1_ConduitProtector").SetPixelPortrait("pixelconduitprotector.png");
                    return cards;
                };
                CardManager.ModifyCardList += delegate (List<CardInfo> cards)
                {
                    cards.CardByName("P03KCMXP1_FrankenBot").SetPixelPortrait("pixelfrankenbot.png");
                    return cards;
                };
                CardManager.ModifyCardList += delegate (List<CardInfo> cards)
                {
                    cards.CardByName("P03KCMXP1_Executor").SetPixelPortrait("pixelexecutor.png");
                    return cards;
                };



            }


            // Applies every Harmony attribute patch declared on Plugin, which includes the SetRoom
            // postfix below; the Harmony instance comes from the field initializer, which runs
            // before Awake.
            harmony.PatchAll(typeof(Plugin));

            // Only the ability's registration is made here; its returned info gets a separate
            // pixel icon for the GBC view.
            AbilityManager.New("mirevel.inscryption.coolmod",
                "Purity",
                "if a creature opposes [creature], it's sigils are negated.",
                typeof(Purity), "pixelconduitprot.png")
            .SetPixelAbilityIcon(Asset.LoadTexture("PurifyPixel.png"));



            Add_DavyJones();
            AppendRules();

            Add_Fire();
            Add_Bottomfeeders();
			Add_Executioner();
			Add_GemBomb();
			Add_GemGuard();
			Add_MoxMirage();
            Add_Vessel();
            Add_Enlightened();
            Add_Grandma();
            Add_Wrinkler();
            AppendTransform();
            AppendBloodsucker();
			Add_Guts();
            Add_Coffee();
            Add_Molotov();
            Add_Cerberus();
            Add_TubeBlenny();
            Add_SoftWarePirate();
            Add_FalseMoon();
            Add_ZombieHorde();
            Add_GemSiphon();
            Add_GeoLocusts();
            Add_PylonZapper();
            Add_Necronomicon();
            Add_RollingStone();
            Add_CopperConduit();
            Add_SummonersFamiliar();
            Add_Confectioner();
            Add_Cartographer();
            Add_FaultyMachinery();
            Add_FireAnt();
            Add_Blunderbuster();
            Add_SicklyQueen();
            Add_LochNess();
            Add_StarvingDisciple();
            Add_Anteater();
            Add_BackportAnts();
            Add_HouseMouse();
            Add_LeepbotNeo();
            Add_DrunkMage();
            Add_RebootConduit();
            Add_MellifiedMan();
            Add_Shady();

            Add_Kite();

			AddCustomDeathCard();

			Add_Librarian();

            // The pack manager is optional, so pack setup runs only when its GUID is in the loaded
            // plugin table.
            if (Chainloader.PluginInfos.ContainsKey("zorro.inscryption.infiniscryption.packmanager"))
            {
                CreatePacks();
            }
        }

        /// <summary>
        /// Fills in the pack entry that the pack manager keeps under this mod's GUID.
        /// </summary>
        public static void CreatePacks()
        {


            var info = PackManager.GetPackInfo("mirevel.inscryption.coolmod");
            info.Title = "Mirevel and Robin's Cool Mod for Attractive People";
            info.SetTexture(TextureHelper.GetImageAsTexture("CAGAMFAPpack.png", FilterMode.Point));
            info.Description = "full of cards for all acts of the game.";
            // With splitting on, the pack's cards are grouped by their CardTemple; the three
            // ValidFor entries let the pack appear in the Leshy, P03 and Grimora pack lists.
            info.SplitPackByCardTemple = true;
            info.ValidFor.Add(PackInfo.PackMetacategory.LeshyPack);
            info.ValidFor.Add(PackInfo.PackMetacategory.P03Pack);
            info.ValidFor.Add(PackInfo.PackMetacategory.GrimoraPack);

        }

        /// <summary>
        /// Uses the mod GUID as the Harmony ID, so all patches from this plugin are grouped under
        /// it.
        /// </summary>
        private Harmony harmony = new Harmony("mirevel.inscryption.coolmod");

        /// <summary>
        /// Postfix on CameraController.SetRoom: it runs after every room change and drives the
        /// tech/wizard scene round trip.
        /// </summary>
        [HarmonyPatch(typeof(CameraController), "SetRoom")]
        [HarmonyPostfix]
        public static void Room()
        {
            Debug.Log("setting room");

            // The copies are placed once a visit; a later room change finds them there.
            if (SceneLoader.ActiveSceneName == "GBC_Temple_Tech" && !GameObject.Find("tempchest(Clone)"))
            {
                Debug.Log("techroom");
                // The coroutine is started on CameraController.Instance because this method is
                // static and has no MonoBehaviour of its own.
                CameraController.Instance.StartCoroutine(VesselSummon());
            }
            else if (SceneLoader.ActiveSceneName == "GBC_Temple_Wizard")
            {
                // Walks Temple/Floor_3/Objects/Chest_Card in the wizard temple scene to get the
                // card chest used as the template source.
                dockroom = GameObject.Find("Temple");
                dockfloor = dockroom.transform.FindChild("Floor_3").gameObject;
                dockobject = dockfloor.transform.FindChild("Objects").gameObject;
                dockchest = dockobject.transform.FindChild("Chest_Card").gameObject;


                // A template kept from an earlier visit is set up again rather than cloned anew.
                GameObject tempchest = GameObject.Find("tempchest") ?? GameObject.Instantiate(dockchest);

                // The template's reward list is cleared and then given exactly one Vessel card, so
                // every copy hands out that card.
                tempchest.gameObject.GetComponent<GainSingleCards>().cards.Clear();
                tempchest.gameObject.GetComponent<GainSingleCards>().cards.Add(CardLoader.GetCardByName("mirevel.inscryption.coolmod_Vessel"));
                // Hiding the sprite and parking the object at y 99 keeps the template unseen while
                // it stays in the scene.
                tempchest.transform.FindChild("Sprite").GetComponent<SpriteRenderer>().enabled = false;
                tempchest.transform.position = new Vector3(0, 99, 0);

                ((DisplayTextVolume)tempchest.transform.FindChild("ContainerVolume").transform.gameObject.GetComponent<ContainerVolume>()).textLines.Clear();
                ((DisplayTextVolume)tempchest.transform.FindChild("ContainerVolume").transform.gameObject.GetComponent<ContainerVolume>()).textLines.Add("though not in the best condition, it appears completely operational.");
                // Renaming makes GameObject.Find("tempchest") locate it, and Unity names each
                // Instantiate copy "tempchest(Clone)", which is the name the tech branch checks
                // for.
                tempchest.name = "tempchest";

                // DontDestroyOnLoad keeps the template alive when the scene switches back to the
                // tech temple, where VesselSummon copies it.
                GameObject.DontDestroyOnLoad(tempchest);

                Debug.Log(dockchest);

                // Arriving here from the tech temple means VesselSummon sent the player over, so
                // the tech temple is loaded again. Trace: tech entered from elsewhere, wizard
                // loaded, template built, tech reloaded, and copies placed.
                if (SceneLoader.PreviousSceneName == "GBC_Temple_Tech")
                {
                    SceneLoader.Load("GBC_Temple_Tech");
                }
            }
        }

        /// <summary>
        /// Places four copies of the kept template in the tech temple, once the wizard temple visit
        /// has built it.
        /// </summary>
        public static IEnumerator VesselSummon()
        {
            // The template is built only while the wizard temple is active, so any other previous
            // scene sends the player there first; the copies are placed on the way back.
            if (SceneLoader.PreviousSceneName != "GBC_Temple_Wizard")
            {
                SceneLoader.Load("GBC_Temple_Wizard");
                yield break;
            }

            Debug.Log("summoningvessels");
            Debug.Log(GameObject.Find("tempchest"));

            // Each copy is cloned from the template found by name, so it keeps the single Vessel
            // reward, the hidden sprite and the replaced text; only its position is set here.
            GameObject tempchest = GameObject.Instantiate(GameObject.Find("tempchest"));
            tempchest.transform.position = new Vector3(8.839f, 0.6986f, 0);

            GameObject tempchest1 = GameObject.Instantiate(GameObject.Find("tempchest"));
            tempchest1.transform.position = new Vector3 (9.064f, 0.7513f, 0);

            GameObject tempchest2 = GameObject.Instantiate(GameObject.Find("tempchest"));
            tempchest2.transform.position = new Vector3 (9.7728f, 9.6998f, 0);

            GameObject tempchest3 = GameObject.Instantiate(GameObject.Find("tempchest"));
            tempchest3.transform.position = new Vector3 (1.0612f, 10.7191f, 0);

            // Yields a single frame after placing the copies; the placement itself is done
            // synchronously above.
            yield return null;
        }

        /// <summary>
        /// Variable stat whose attack value grows by 2 for each counted death of an Uncuttable
        /// card; the growth is applied when this card resolves on the board.
        /// </summary>
        public class AntFeaster : VariableStatBehaviour
        {
            public override SpecialStatIcon IconType => SpecialStatIcon.Mox;
            /// <summary>
            /// Accumulated attack bonus; it only ever increases and is never reset by this class.
            /// </summary>
            private int x = 0;
            /// <summary>
            /// The three flags count up to three qualifying deaths; a fourth death before a reset
            /// adds nothing.
            /// </summary>
            private bool ants1 = false;
            private bool ants2 = false;
            private bool ants3 = false;

            public override IEnumerator OnOtherCardDrawn(PlayableCard card)
            {
                return base.OnOtherCardDrawn(card);
            }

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

            public override bool RespondsToUpkeep(bool playerUpkeep)
            {
                return true;
            }

            /// <summary>
            /// Converts the pending flags into attack: with two flags set, x rises by 4. The flags
            /// are then cleared so the same deaths are not counted twice.
            /// </summary>
            public override IEnumerator OnResolveOnBoard()
            {
                if (ants1)
                {
                    x += 2;
                }
                if (ants2)
                {
                    x += 2;
                }
                if (ants3)
                {
                    x += 2;
                }
                ants1 = false;
                ants2 = false;
                ants3 = false;

                return base.OnResolveOnBoard();
            }

            public override IEnumerator OnOtherCardDie(PlayableCard card, CardSlot deathSlot, bool fromCombat, PlayableCard killer)
            {
                // Only a non-combat death with no killer from a card with the Uncuttable trait
                // counts, and each one sets the first flag still clear.
                if (card.HasTrait(Trait.Uncuttable)&& !fromCombat && killer == null)
                {
                    if (!ants1)
                    {
                        ants1 = true;
                    }
                    else if (!ants2)
                    {
                        ants2 = true;
                    }
                    else if (!ants3)
                    {
                        ants3 = true;
                    }
                }

                return base.OnOtherCardDie(card, deathSlot, fromCombat, killer);
            }

            /// <summary>
            /// The start of any upkeep discards deaths counted but not yet applied.
            /// </summary>
            public override IEnumerator OnUpkeep(bool playerUpkeep)
            {
                ants1 = false;
                ants2 = false;
                ants3 = false;

                return base.OnUpkeep(playerUpkeep);
            }

            /// <summary>
            /// Another card resolving on the board also discards pending deaths, so only deaths
            /// since the last such event count.
            /// </summary>
            public override IEnumerator OnOtherCardResolve(PlayableCard otherCard)
            {
                ants1 = false;
                ants2 = false;
                ants3 = false;

                return base.OnOtherCardResolve(otherCard);
            }

            /// <summary>
            /// The first entry, x, is used as attack and the second adds nothing to health.
            /// </summary>
            public override int[] GetStatValues()
            {
                return new int[]
				{
					x,
					0
				};
            }
        }

        /// <summary>
        /// Activated ability, paid for in bones, that lets the player put a Fire card into any
        /// empty slot on the board.
        /// </summary>
        public class Kite : ExtendedActivatedAbilityBehaviour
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
            /// Costs 3 bones per activation; CanActivate adds no other condition.
            /// </summary>
            public override int StartingBonesCost
            {
                get
                {
                    return 3;
                }
            }

            private List<CardSlot> emptyslots = new List<CardSlot>();


            public override bool CanActivate()
            {
                return true;
            }

            public override IEnumerator Activate()
            {
                List<CardSlot> emptyslots = new List<CardSlot>();
                // Gathers empty slots from allSlots, so both the player's and the opponent's sides
                // can be chosen.
                for (int i = 0; i < Singleton<BoardManager>.Instance.allSlots.Count; i++)
                {
                    if (Singleton<BoardManager>.Instance.allSlots[i].Card == null)
                    {
                        emptyslots.Add(Singleton<BoardManager>.Instance.allSlots[i]);
                    }
                }
                Debug.Log("pressed");
                // The chosen slot is handed to PlaceFire as a separate coroutine rather than
                // awaited here.
                Action<CardSlot> ignite = delegate (CardSlot x) { StartCoroutine(PlaceFire(x)); };
                // The cancel condition never becomes true, so this condition never ends the choice
                // early.
                Func<bool> cancelCondition = () => false;
                // On a full board the choice is skipped and the activation does nothing beyond its
                // cost.
                if (emptyslots.Count > 0)
                {
                    yield return Singleton<BoardManager>.Instance.ChooseTarget(emptyslots, emptyslots, ignite, null, null, cancelCondition, CursorType.Target);
                }
                yield break;
            }

            public CardModificationInfo Healer
            {
                get
                {
                    return new CardModificationInfo
                    {
                        healthAdjustment = 3
                    };
                }
            }

            private IEnumerator PlaceFire(CardSlot cardslot)
            {
                // The slot is checked again before creating the Fire card, so an occupied slot
                // gets no text and no card.
                if (cardslot.Card == null)
                {
                    if (Singleton<TextBox>.Instance != null)
                    {
                        yield return Singleton<TextBox>.Instance.ShowUntilInput(Card.Info.displayedName + " watched the world burn!", TextBox.Style.Descent, null, TextBox.ScreenPosition.TopRight, 0f, true, false, null, true);
                    }
                    yield return Singleton<BoardManager>.Instance.CreateCardInSlot(CardLoader.GetCardByName("mirevel.inscryption.coolmod_Fire"), cardslot, 0.1f, true);
                }
                Debug.Log(cardslot);
            }
        }

        /// <summary>
        /// Attack sigil that adds strikes on the two slots next to the opposing slot and halves
        /// attack on those diagonal strikes through a passive buff.
        /// </summary>
        public class Blunderbuststrike : AbilityBehaviour, IGetOpposingSlots, IOnPreSlotAttackSequence, IPassiveAttackBuff, IOnPostSingularSlotAttackSlot
        {
            internal static Ability ability;
            public override Ability Ability => ability;
            /// <summary>
            /// halved is the current buff (zero or minus half of attack); slottargetting counts
            /// strikes made since the last reset.
            /// </summary>
            private int halved = 0;
            private int slottargetting = 0;

            public bool RespondsToGetOpposingSlots()
            {
                return true;
            }

            public override bool RespondsToUpkeep(bool playerUpkeep)
            {
                return true;
            }

            /// <summary>
            /// Returning false keeps the normal opposing-slot strike, so a middle lane strikes
            /// three slots and an edge lane two.
            /// </summary>
            public bool RemoveDefaultAttackSlot()
            {
                return false;
            }

            /// <summary>
            /// Attacks the slots next to the opposing slot: both of them, or the one that an edge
            /// slot has.
            /// </summary>
            public List<CardSlot> GetOpposingSlots(List<CardSlot> originalSlots, List<CardSlot> otherAddedSlots)
            {
                return Singleton<BoardManager>.Instance.GetAdjacentSlots(Card.OpposingSlot());
            }

            public bool RespondsToPreSlotAttackSequence(CardSlot attackingSlot)
            {
                return true;
            }
            public IEnumerator OnPreSlotAttackSequence(CardSlot attackingSlot)
            {
                // Before attacking, the buff is set to minus half the attack, with integer
                // division: an attack of 5 gives -2. In the leftmost lane the first strike is the
                // opposing one: it goes at full attack and the counter starts one strike on.
                halved = -Card.Attack / 2;
                if (Singleton<BoardManager>.Instance.GetAdjacent(Card.OpposingSlot(), true) == null)
                {
                    halved = 0;
                    slottargetting = 1;
                }

                return null;
            }

            /// <summary>
            /// Only the player's upkeep resets the counter and the buff; the opponent's upkeep
            /// leaves them as they were.
            /// </summary>
            public override IEnumerator OnUpkeep(bool playerUpkeep)
            {
                if (playerUpkeep == true)
                {
                    halved = 0;
                    slottargetting = 0;
                }
                return null;
            }

            int IPassiveAttackBuff.GetPassiveAttackBuff(PlayableCard target)
            {
                // The buff applies only while this card is on the board and only to a target whose
                // CardInfo is this card's own, so it alters just this card's attack.
                return (Card.OnBoard && target.Info == Card.Info) ? halved : 0;
            }


            public bool RespondsToPostSingularSlotAttackSlot(CardSlot attackingSlot, CardSlot targetSlot)
            {
                return true;
            }

            /// <summary>
            /// The counter runs 1, 2, 3 across strikes and resets at the player's upkeep; strike 1
            /// clears the penalty, strike 2 reapplies the halving and strike 3 clears it again.
            /// In the leftmost lane it starts at 1, so the opposing strike is followed by the
            /// halved diagonal.
            /// </summary>
            public IEnumerator OnPostSingularSlotAttackSlot(CardSlot attackingSlot, CardSlot targetSlot)
            {
                slottargetting = slottargetting + 1;

                if (slottargetting == 1)
                {
                    halved = 0;
                }
                if (slottargetting == 2)
                {
                    halved = (-Card.Attack / 2);
                }
                if (slottargetting == 3)
                {
                    halved = 0;
                }
                return null;
            }
        }

        /// <summary>
        /// Activated ability, costing 4 bones, that draws one card for each distinct temple among
        /// the player's cards on the board.
        /// </summary>
        public class Explorer : ExtendedActivatedAbilityBehaviour
        {
            internal static Ability ability;
            public override Ability Ability
            {
                get
                {
                    return ability;
                }
            }

            public override int StartingBonesCost
            {
                get
                {
                    return 4;
                }
            }


            public override bool CanActivate()
            {
                return true;
            }

            public override IEnumerator Activate()
            {

                bool nature = false;
                bool undead = false;
                bool tech = false;
                bool wizard = false;

                // Goes through each of the player's slots and sets a flag for the temple of the
                // card in it; empty slots set nothing.
                for (int i = 0; i < Singleton<BoardManager>.Instance.playerSlots.Count; i++)
                {
                    // This message is shown inside the loop, once for each player slot, before
                    // that slot is checked.
                    if (Singleton<TextBox>.Instance != null)
                        yield return Singleton<TextBox>.Instance.ShowUntilInput(Card.Info.displayedName + " scaled the horizons!", TextBox.Style.Descent, null, TextBox.ScreenPosition.TopRight, 0f, true, false, null, true);

                    if (Singleton<BoardManager>.Instance.playerSlots[i].Card != null)
                    {
                        if (Singleton<BoardManager>.Instance.playerSlots[i].Card.Info.temple == CardTemple.Nature)
                        {
                            Debug.Log("nature");
                            nature = true;
                        }
                        if (Singleton<BoardManager>.Instance.playerSlots[i].Card.Info.temple == CardTemple.Undead)
                        {
                            Debug.Log("undead");
                            undead = true;
                        }
                        if (Singleton<BoardManager>.Instance.playerSlots[i].Card.Info.temple == CardTemple.Wizard)
                        {
                            Debug.Log("wizard");
                            wizard = true;
                        }
                        if (Singleton<BoardManager>.Instance.playerSlots[i].Card.Info.temple == CardTemple.Tech)
                        {
                            Debug.Log("tech");
                            tech = true;
                        }
                    }
                }

                // Each temple gives at most one draw, so between zero and four cards are drawn in
                // all. Example: two Nature cards and a Tech card give two draws.
                if (nature == true)
                {
                    Debug.Log("nature draw");
                    yield return Singleton<CardDrawPiles>.Instance.DrawCardFromDeck(null, null);
                    nature = false;
                    
                }
                if (undead == true)
                {
                    Debug.Log("undead draw");
                    yield return Singleton<CardDrawPiles>.Instance.DrawCardFromDeck(null, null);
                    undead = false;

                }
                if (wizard == true)
                {
                    Debug.Log("wizard draw");
                    yield return Singleton<CardDrawPiles>.Instance.DrawCardFromDeck(null, null);
                    wizard = false;
                }
                if (tech == true)
                {
                    Debug.Log("tech draw");
                    yield return Singleton<CardDrawPiles>.Instance.DrawCardFromDeck(null, null);
                    tech = false;
                }
            }
        }

        /// <summary>
        /// Behaviour that responds to its card being drawn; it only logs and defers to the base
        /// handler.
        /// </summary>
        public class Blunt : AbilityBehaviour
        {
            internal static Ability ability;
            public override Ability Ability
            {
                get
                {
                    return ability;
                }
            }

            public override bool RespondsToDrawn()
            {
                return true;
            }


            public override IEnumerator OnDrawn()
            {
                Debug.Log("coffee");
                return base.OnDrawn();
            }
        }

        public partial class Purity : AbilityBehaviour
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
            /// Responds to another card being put into a slot only while this card faces an
            /// occupied opposing slot.
            /// </summary>
            public override bool RespondsToOtherCardAssignedToSlot(PlayableCard otherCard)
            {
                if (Card.OpposingSlot().Card != null)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }

            /// <summary>
            /// Same test on resolving: with an empty opposing slot there is nothing to act on, so
            /// it does not respond.
            /// </summary>
            public override bool RespondsToResolveOnBoard()
            {
                if (Card.OpposingSlot().Card != null)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }

            public override IEnumerator OnUpkeep(bool playerupkeep)
            {
                Debug.Log("upkept");
                // Negate is added only if the opposing card does not already hold it, so repeated
                // upkeeps do not stack the mod or replay CoolFlip.
                if (!Card.OpposingSlot().Card.TemporaryMods.Contains(Negate))
                {
                    base.Card.slot.opposingSlot.Card.AddTemporaryMod(Negate);
                    StartCoroutine(CoolFlip());
                }
                return base.OnTurnEnd(playerupkeep);
            }
        }
    }
}
