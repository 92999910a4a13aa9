/*
 * Board-effect tests for the mod's cards. Most start with Battle and place cards with Play by slot
 * index, using opponent: true for the other side. They push game coroutines through Run or the
 * Battle helpers Upkeep, Combat and Play, then assert stats, traits, resources, slots or hand.
 * Several tests play the same cards in both orders, so an effect must reach both the cards already
 * in place and the cards that arrive later. The last test builds a temple scene by hand instead,
 * and steps through scene loads and room changes to check the chests they produce.
 */
using System.Linq;
using DiskCardGame;
using GBC;
using InscryptionAPI.Card;
using UnityEngine;
using Xunit;
using static CoolMod.Tests.Game;

namespace CoolMod.Tests
{
    public class BoardJobTests
    {
        [Fact]
        public void EntomophagiaCountsUpToThreeUncuttableSacrifices()
        {
            Battle();
            // The Anteater goes to hand before the four deaths and is played only afterwards, so
            // it must count deaths that happened while it was off the board. Four sacrifices are
            // made, yet the expected result is 6 attack and 3 health, the capped value the test
            // name states.
            Run(Singleton<CardSpawner>.Instance.SpawnCardToHand(Info("Anteater"), 0f, null));
            PlayableCard anteater = DiskCardGame.Battle.Hand[0];
            for (int i = 0; i < 4; i++)
            {
                // Die(true) is the sacrifice form. The next test kills the same card with false
                // and a killer and expects no gain from it.
                Run(Play("RollingStone", i).Die(true));
            }
            DiskCardGame.Battle.Play(anteater, Slot(0));

            Assert.Equal((6, 3), (anteater.Attack, anteater.Health));
        }

        [Fact]
        public void EntomophagiaIgnoresKilledAndOtherCards()
        {
            Battle();
            Run(Singleton<CardSpawner>.Instance.SpawnCardToHand(Info("Anteater"), 0f, null));
            PlayableCard anteater = DiskCardGame.Battle.Hand[0];
            // The Boulder is sacrificed but is not a Rolling Stone, and the Rolling Stone dies
            // killed by a Coyote, so neither death may count and attack stays 0.
            Run(Play("Boulder", 0).Die(true));
            PlayableCard stone = Play("RollingStone", 1);
            Run(stone.Die(false, Play("Coyote", 2)));
            DiskCardGame.Battle.Play(anteater, Slot(0));

            Assert.Equal(0, anteater.Attack);
        }

        [Fact]
        public void ShantyCountsAnchoredCards()
        {
            Battle();
            PlayableCard privateer = Play("Privateer", 0);
            PlayableCard davy = Play("DavyJones", 1);
            // Attack is 1 with the Privateer, 2 once Crossbones joins, and back to 1 after the
            // Privateer dies, so the bonus is dropped with the card that gave it.
            Assert.Equal(1, davy.Attack);
            Play("Crossbones", 2);
            Assert.Equal(2, davy.Attack);
            Run(privateer.Die(false));
            Assert.Equal((1, 3), (davy.Attack, davy.Health));
        }

        [Fact]
        public void PurityNegatesTheOpposingCard()
        {
            Battle();
            // Cerberus is already across from slot 0 when the CoffeeMage lands, while the
            // MudTurtle arrives across from the Excorcist only after the Excorcist is in play.
            // Each opposing card must end without its own sigil.
            PlayableCard cerberus = Play("Cerberus", 0, opponent: true);
            Play("CoffeeMage", 0);
            Assert.False(cerberus.HasAbility(Ability.Deathtouch));

            Play("Excorcist", 1);
            PlayableCard turtle = Play("MudTurtle", 1, opponent: true);
            Assert.False(turtle.HasAbility(Ability.DeathShield));
        }

        [Fact]
        public void RockCandyTurnsGemsIntoTreats()
        {
            Battle();
            // The Ruby is on the board before the Confectioner and the Emerald after it, so the
            // renaming must cover gems already placed and gems that come later.
            Play("MoxRuby", 0);
            PlayableCard confectioner = Play("Confectioner", 1);
            Assert.Equal("Ruby Pop", Slot(0).Card.Info.displayedName);
            // Comparing Sigil("Rock Candy") with the component's Ability ties the behaviour on the
            // card to the sigil of that name. Later tests repeat this check for their own sigils.
            Assert.Equal(Sigil("Rock Candy"), confectioner.GetComponent<Plugin.Confections>().Ability);

            Play("MoxEmerald", 2);
            Assert.Equal("Emerald Candies", Slot(2).Card.Info.displayedName);
        }

        [Fact]
        public void ConvolescenceGrowsPerOtherConduit()
        {
            Battle();
            // Upkeep(false) is the opponent's upkeep and Upkeep(true) the player's, as the Rolling
            // Stone and Hopper tests show. Health is read only after both have run.
            PlayableCard copper = Play("CopperConduit", 0);
            Play("RebootConduit", 2);
            Play("Coyote", 3, opponent: true);
            DiskCardGame.Battle.Upkeep(false);
            DiskCardGame.Battle.Upkeep(true);

            Assert.Equal(2, copper.Health);
        }

        [Fact]
        public void CrossbonesStealsEnergyAndPaysBones()
        {
            Battle();
            Run(ResourcesManager.Instance.AddEnergy(2));
            PlayableCard crossbones = Play("Crossbones", 0);
            // By the end the two cells are gone and the no-energy message has been shown, so at
            // least one upkeep found nothing left to steal.
            DiskCardGame.Battle.Upkeep(true);
            for (int i = 0; i < 3; i++)
            {
                DiskCardGame.Battle.Upkeep(false);
            }
            Assert.Equal(0, ResourcesManager.Instance.PlayerEnergy);
            Assert.Contains("Crossbones has no energy to steal.", TextBox.Instance.shownText);

            // Dying pays two bones per stored cell: 2 cells give 4 bones here, and 4 cells give 8
            // in the next test.
            Run(crossbones.Die(false));
            Assert.Equal(4, ResourcesManager.Instance.PlayerBones);
        }

        [Fact]
        public void CrossbonesStoresAtMostFourCells()
        {
            Battle();
            Run(ResourcesManager.Instance.AddEnergy(6));
            PlayableCard crossbones = Play("Crossbones", 0);
            for (int i = 0; i < 6; i++)
            {
                // Six opponent upkeeps against six cells leave 2 cells with the player, so only 4
                // were taken, and the death then pays 8 bones.
                DiskCardGame.Battle.Upkeep(false);
            }
            Run(crossbones.Die(false));

            Assert.Equal((2, 8), (ResourcesManager.Instance.PlayerEnergy, ResourcesManager.Instance.PlayerBones));
        }

        [Fact]
        public void AnchorPushesIntruderAndReturns()
        {
            Battle();
            PlayableCard privateer = Play("Privateer", 0);
            // The Privateer is moved off slot 0 to slot 2. Playing the Coyote into slot 0 brings
            // the Privateer back and pushes the Coyote to slot 1.
            Run(BoardManager.Instance.AssignCardToSlot(privateer, Slot(2)));
            Play("Coyote", 0);

            Assert.Equal((privateer, "Coyote"), (Slot(0).Card, Slot(1).Card.name));

            // Slot 3 is the last of the four lanes, so there is no room to the right. The Stump is
            // pushed left into slot 2 while the Privateer returns to slot 3.
            PlayableCard edge = Play("Privateer", 3);
            Run(BoardManager.Instance.AssignCardToSlot(edge, Slot(2)));
            Play("Stump", 3);
            Assert.Equal((edge, "Stump"), (Slot(3).Card, Slot(2).Card.name));
        }

        [Fact]
        public void DrunkMakesAttackEqualHealth()
        {
            Battle();
            PlayableCard nessie = Play("LochNess", 1, opponent: true);
            PlayableCard drunk = Play("DrunkMage", 0);

            // Nessie is in lane 1 and the mage in lane 0, so they do not face each other. Nessie
            // shows 2 attack with the mage in play and 4 after it dies, so the effect ends with
            // the mage.
            Assert.Equal((2, 1), (nessie.Attack, drunk.Attack));
            Assert.Equal(Sigil("Drunk"), drunk.GetComponent<Plugin.Drunken>().Ability);
            Run(drunk.Die(false));
            Assert.Equal(4, nessie.Attack);
        }

        [Fact]
        public void CampfireMakesFireAGem()
        {
            Battle();
            PlayableCard fire = Play("Fire", 0);
            PlayableCard ant = Play("FireAnt", 1);

            Assert.True(fire.HasTrait(Trait.Gem) && fire.HasTrait(Trait.NoSacrifices));
            Assert.Equal(Sigil("Campfire"), ant.GetComponent<Plugin.Campfire>().Ability);
        }

        [Fact]
        public void GemGuardianArmorsGems()
        {
            Battle();
            PlayableCard ruby = Play("MoxRuby", 0);
            Play("GemGuardian", 1);
            PlayableCard emerald = Play("MoxEmerald", 2);

            Assert.True(ruby.HasAbility(Ability.DeathShield) && emerald.HasAbility(Ability.DeathShield));
            // The Ruby's shield comes from a single temporary mod, and playing the Emerald
            // afterwards must not stack a second one on it.
            Assert.Single(ruby.TemporaryMods);
        }

        [Fact]
        public void SentryShootsTheNewOpposingCardWhileFaceDown()
        {
            Battle();
            // The TubeBlenny is turned face down before either opposing card is played, so the
            // effect must fire on those plays while the card is face down.
            Play("TubeBlenny", 0).SetFaceDown(true);
            PlayableCard turtle = Play("MudTurtle", 0, opponent: true);
            PlayableCard coyote = Play("Coyote", 1, opponent: true);

            Assert.Equal((1, 1), (turtle.Health, coyote.Health));
        }

        [Fact]
        public void GeophagiaEatsTerrain()
        {
            Battle();
            Play("Boulder", 0);
            Play("Stump", 2, opponent: true);
            PlayableCard coyote = Play("Coyote", 3, opponent: true);
            PlayableCard locusts = Play("GeoLocusts", 1);

            // The Boulder on the player's side and the Stump across in lane 2 are both eaten,
            // while the Coyote stays in its slot. The 2 attack is read after those two cards were
            // eaten.
            Assert.Null(Slot(0).Card);
            Assert.Null(Slot(2, opponent: true).Card);
            Assert.Equal((2, coyote), (locusts.Attack, Slot(3, opponent: true).Card));
            Assert.Equal(Sigil("Geophagia"), locusts.GetComponent<Plugin.Geophagia>().Ability);
        }

        [Fact]
        public void ExplodingCorpseFillsEmptySlotsWithGuts()
        {
            Battle();
            PlayableCard coyote = Play("Coyote", 0, opponent: true);
            PlayableCard body = Play("GrimoraMod_BloatedBody", 1);
            Run(body.Die(false));

            Assert.Equal(coyote, Slot(0, opponent: true).Card);
            Assert.Equal(Sigil("Exploding Corpse"), body.GetComponent<Plugin.ExplodingCorpse>().Ability);
            // Eight slots, four a side, minus the one the Coyote holds leaves 7 once the body is
            // gone. Every one of these must now hold Guts, including the body's own slot.
            Assert.Equal(7, BoardManager.Instance.allSlots.Count(s => s.Card?.Info.displayedName == "Guts"));
        }

        [Fact]
        public void DeadByteHurtsItsOwner()
        {
            Battle();
            Run(Play("Librarian", 0).Die(false));

            // The Librarian is the player's own card, so its death is booked against the player as
            // 3 PlayerDamage.
            Assert.Equal(3, LifeManager.Instance.PlayerDamage);
        }

        [Fact]
        public void MoxifyFollowsTheGemsHeld()
        {
            Battle();
            PlayableCard mirage = Play("MoxMirage", 0);
            Assert.Equal((0, 1), (mirage.Attack, mirage.Health));

            Play("MoxRuby", 1);
            Play("MoxEmerald", 2);
            Assert.Equal((2, 2), (mirage.Attack, mirage.Health));
            // Two gems give 2/2 but no Conduit trait; Conduit appears once the Sapphire, the third
            // gem, is played.
            Assert.False(mirage.HasTrait(Trait.Conduit));
            PlayableCard sapphire = Play("MoxSapphire", 3);
            Assert.True(mirage.HasTrait(Trait.Conduit));
            Assert.Equal(Sigil("Moxify"), mirage.GetComponent<Plugin.Moxify>().Ability);

            // Uncuttable is added to the card's Info by hand. After the Sapphire dies and a Coyote
            // refills slot 3, the traits must be exactly Uncuttable: the Conduit trait goes and
            // the hand-added trait stays.
            mirage.Info.AddTraits(Trait.Uncuttable);
            Run(sapphire.Die(false));
            Play("Coyote", 3);
            Assert.Equal(new[] { Trait.Uncuttable }, mirage.Info.traits);
        }

        [Fact]
        public void SecondChanceRaisesSkeletonsButNotFromSkeletons()
        {
            Battle();
            Play("GrimoraMod_Necronomicon", 0);
            // The Coyote belongs to the opponent, so the Skeleton is raised on the opponent's
            // side. The Skeleton's own death then leaves its slot empty.
            Run(Play("Coyote", 1, opponent: true).Die(false));
            PlayableCard skeleton = Slot(1, opponent: true).Card;
            Assert.Equal("Skeleton", skeleton.Info.name);

            Run(skeleton.Die(false));
            Assert.Null(Slot(1, opponent: true).Card);
        }

        [Fact]
        public void OnTheRocksReplacesDyingConduitWithPupil()
        {
            Battle();
            Play("Tavernkeep", 0);
            Play("MoxSapphire", 1);
            PlayableCard mirage = Play("MoxMirage", 2);
            Run(mirage.Die(false));
            // The Mirage dies next to a Sapphire and is replaced by a Pupil. The Coyote dying in
            // slot 3 is the control and leaves its slot empty.
            Run(Play("Coyote", 3).Die(false));

            Assert.Equal("Pupil", Slot(2).Card.Info.name);
            Assert.Null(Slot(3).Card);
        }

        [Fact]
        public void VesselBufferBuffsPlayerVessels()
        {
            Battle();
            PlayableCard vessel = Play("Vessel", 0);
            PlayableCard coyote = Play("Coyote", 1);
            // The PylonZapper comes last, so the buff must reach a Vessel already in play; the
            // Coyote beside it is the control. The HullGuard test below is set up the same way.
            Play("PylonZapper", 2);

            Assert.Equal((1, 2), (vessel.Attack, coyote.Attack));
        }

        [Fact]
        public void VesselShielderArmorsVessels()
        {
            Battle();
            PlayableCard vessel = Play("Vessel", 0);
            PlayableCard coyote = Play("Coyote", 1);
            Play("HullGuard", 2);

            Assert.True(vessel.HasAbility(Ability.DeathShield));
            Assert.False(coyote.HasAbility(Ability.DeathShield));
        }

        [Fact]
        public void VesselChargerDrawsForEachVessel()
        {
            Battle(false, "Coyote", "Stump");
            Play("CargoLoaderCost", 0);
            Play("Coyote", 1);
            Play("Vessel", 2);

            // With one Vessel on the board, one card, the Coyote, is drawn from the two-card deck.
            // Playing the plain Coyote draws nothing.
            Assert.Equal(new[] { "Coyote" }, DiskCardGame.Battle.Hand.Select(c => c.Info.name));
        }

        [Fact]
        public void RioterMakesVesselsFlammable()
        {
            Battle();
            PlayableCard vessel = Play("Vessel", 0);
            Play("Rioter", 1);

            Assert.True(vessel.HasAbility(Sigil("Flammable")));
            // Besides the Flammable sigil, the Vessel gets a Molotov2 behaviour component.
            Assert.NotNull(vessel.GetComponent<Plugin.Molotov2>());
        }

        [Fact]
        public void FlammableBurnsNeighboursAndOpposingCard()
        {
            Battle();
            PlayableCard boulder = Play("Boulder", 0);
            PlayableCard opposing = Play("Boulder", 1, opponent: true);
            Run(Play("Molotov", 1).Die(false));

            // The left neighbour Boulder and the opposing Boulder both end at 2 health, and the
            // empty right neighbour, slot 2, gets a Fire.
            Assert.Equal((2, 2), (boulder.Health, opposing.Health));
            Assert.Equal("Fire", Slot(2).Card.Info.displayedName);
        }

        [Fact]
        public void FlammableSparesFireAndLightsTheEmptyOpposingSlot()
        {
            Battle();
            PlayableCard left = Play("Fire", 0);
            PlayableCard right = Play("Fire", 2);
            Run(Play("Molotov", 1).Die(false));

            // With a Fire on both sides, neither Fire loses health, and the empty opposing slot is
            // lit instead.
            Assert.Equal((1, 1), (left.Health, right.Health));
            Assert.Equal("Fire", Slot(1, opponent: true).Card.Info.displayedName);
        }

        [Fact]
        public void InverseFiremanFillsTheBoardWithFire()
        {
            Battle();
            Play("Coyote", 2, opponent: true);
            Play("Pyrotechnic", 0);

            // Eight slots minus the Pyrotechnic and the opposing Coyote leaves six, so the six
            // Fires fill every empty slot without replacing a card.
            Assert.Equal(6, BoardManager.Instance.allSlots.Count(s => s.Card?.Info.displayedName == "Fire"));
        }

        [Fact]
        public void RollingCrushesTheOpposingCardOnce()
        {
            Battle();
            PlayableCard stone = Play("RollingStone", 1);
            PlayableCard coyote = Play("Coyote", 1, opponent: true);
            // The player's upkeep leaves the stone in place. The first opponent upkeep kills the
            // Coyote and moves the stone across into opposing slot 1, and the second leaves it
            // there.
            DiskCardGame.Battle.Upkeep(true);
            Assert.Equal(stone, Slot(1).Card);

            DiskCardGame.Battle.Upkeep(false);
            Assert.True(coyote.Dead);
            Assert.Equal(stone, Slot(1, opponent: true).Card);
            DiskCardGame.Battle.Upkeep(false);
            Assert.Equal(stone, Slot(1, opponent: true).Card);
        }

        [Fact]
        public void GiftBearerGivesAnUndeadPixelCard()
        {
            Battle();
            PlayableCard queen = Play("GrimoraMod_SicklyQueen", 0);
            Run(queen.Die(false));

            // After the death the gift is the only card in hand. It must be an Undead card that is
            // playable in the pixel game (GBCPlayable).
            CardInfo gift = Assert.Single(DiskCardGame.Battle.Hand).Info;
            Assert.Equal(CardTemple.Undead, gift.temple);
            Assert.Contains(CardMetaCategory.GBCPlayable, gift.metaCategories);
            Assert.Equal(Sigil("Gift Bearer"), queen.GetComponent<Plugin.DrawRandomAlt>().Ability);
        }

        [Fact]
        public void HouseMouseStartsInHandOn2DBoard()
        {
            Battle(false, "Coyote", "HouseMouse", "Stump", "HouseMouse");

            // The first Battle argument picks the 2D board here and the 3D board in the next test.
            // Both House Mice leave the deck for the hand under the Mod-prefixed name, and the
            // deck keeps its other cards in order.
            Assert.Equal(new[] { Mod + "_HouseMouse", Mod + "_HouseMouse" }, DiskCardGame.Battle.Hand.Select(c => c.Info.name));
            Assert.Equal(new[] { "Coyote", "Stump" }, CardDrawPiles.Instance.Deck.Select(c => c.name));
        }

        [Fact]
        public void HouseMouseStartsInHandOn3DBoard()
        {
            Battle(true, "Coyote", "HouseMouse");

            Assert.Equal(new[] { Mod + "_HouseMouse" }, DiskCardGame.Battle.Hand.Select(c => c.Info.name));
        }

        [Fact]
        public void DeckWithoutHouseMouseDrawsNothing()
        {
            Battle(false, "Coyote", "Stump");

            Assert.Empty(DiskCardGame.Battle.Hand);
        }

        [Fact]
        public void TechTempleGetsFourVesselChests()
        {
            Load();
            // Each call makes a fresh camera object and triggers the controller's room change. The
            // test drives the temple logic only through this and through scene loads.
            void SetRoom() => new GameObject("Camera").AddComponent<CameraController>().SetRoom();
            GameObject Child(GameObject parent, string name)
            {
                GameObject child = new GameObject(name);
                child.transform.SetParent(parent?.transform);
                return child;
            }
            GameObject WizardTempleChest()
            {
                GameObject chest = Child(Child(Child(Child(null, "Temple"), "Floor_3"), "Objects"), "Chest_Card");
                chest.AddComponent<GainSingleCards>().cards.Add(Info("Coyote"));
                Child(chest, "Sprite").AddComponent<SpriteRenderer>();
                Child(chest, "ContainerVolume").AddComponent<ContainerVolume>().textLines.Add("An old chest.");
                return chest;
            }
            SceneLoader.Load("GBC_Overworld");
            SceneLoader.Load("GBC_Temple_Tech");
            SetRoom();
            // The first room change in the Tech temple switches to the Wizard temple, where the
            // chest to copy is built next.
            Assert.Equal("GBC_Temple_Wizard", SceneLoader.ActiveSceneName);
            GameObject chest = WizardTempleChest();
            // The second room change takes the template named tempchest and returns to the Tech
            // temple. The Wizard scene's Temple root is gone, but the template is still found.
            SetRoom();

            GameObject template = GameObject.Find("tempchest");
            Assert.Equal("GBC_Temple_Tech", SceneLoader.ActiveSceneName);
            Assert.Null(GameObject.Find("Temple"));
            Assert.Equal(new[] { Mod + "_Vessel" }, template.GetComponent<GainSingleCards>().cards.Select(c => c.name));
            // Changing the template's cards left the Wizard chest's Coyote in place, so the two do
            // not share one list.
            Assert.Equal("Coyote", chest.GetComponent<GainSingleCards>().cards.Single().name);
            Assert.False(template.transform.FindChild("Sprite").GetComponent<SpriteRenderer>().enabled);
            Assert.Equal(99f, template.transform.position.y);
            Assert.Equal(new[] { "though not in the best condition, it appears completely operational." }, template.transform.FindChild("ContainerVolume").GetComponent<ContainerVolume>().textLines);

            // Two more room changes leave exactly four tempchest(Clone) objects, at these heights
            // in the order FindObjectsOfType lists them, and the Tech temple stays active.
            SetRoom();
            SetRoom();
            float[] heights = Object.FindObjectsOfType<GainSingleCards>().Where(c => c.gameObject.name == "tempchest(Clone)").Select(c => c.transform.position.y).ToArray();
            Assert.Equal(new[] { 0.6986f, 0.7513f, 9.6998f, 10.7191f }, heights);
            Assert.Equal("GBC_Temple_Tech", SceneLoader.ActiveSceneName);

            // A second pass through the Wizard temple must not add another template: afterwards
            // only one tempchest exists.
            SceneLoader.Load("GBC_Temple_Wizard");
            WizardTempleChest();
            SetRoom();
            Assert.Single(Object.FindObjectsOfType<GainSingleCards>(), c => c.gameObject.name == "tempchest");
        }
    }
}
