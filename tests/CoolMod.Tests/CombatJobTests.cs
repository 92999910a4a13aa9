/*
 * Combat and activated-sigil tests. After Battle and Play set the board, the tests queue answers
 * to target prompts in Battle.Choices, then run Activate, Combat(true) or Upkeep. They check
 * health, slots, hand, bones, energy and damage on the scale. Bones or energy are added first
 * wherever an ability has a cost to pay.
 */
using System.Linq;
using DiskCardGame;
using InscryptionAPI.Card;
using Xunit;
using static CoolMod.Tests.Game;

namespace CoolMod.Tests
{
    public class CombatJobTests
    {
        [Fact]
        public void PyromaniaLightsTheChosenEmptySlot()
        {
            Battle();
            Run(ResourcesManager.Instance.AddBones(3));
            PlayableCard kite = Play("BlackKite", 0);
            // The queued slot answers the ability's target choice, so it must be enqueued before
            // Activate runs. The 3 bones added first are the cost and end at 0.
            DiskCardGame.Battle.Choices.Enqueue(Slot(2, opponent: true));
            DiskCardGame.Battle.Activate(kite);

            Assert.Equal("Fire", Slot(2, opponent: true).Card.Info.displayedName);
            Assert.Equal(0, ResourcesManager.Instance.PlayerBones);
        }

        [Fact]
        public void PyromaniaWithNoEmptySlotStillSpendsBones()
        {
            Battle();
            Run(ResourcesManager.Instance.AddBones(3));
            PlayableCard kite = Play("BlackKite", 0);
            // Every slot except the first, which the kite holds, is filled, so no empty slot is
            // left and no choice is queued. The bones are still spent.
            foreach (CardSlot slot in BoardManager.Instance.allSlots.Skip(1))
            {
                Run(BoardManager.Instance.CreateCardInSlot(Info("Coyote"), slot));
            }
            DiskCardGame.Battle.Activate(kite);

            Assert.DoesNotContain(BoardManager.Instance.allSlots, s => s.Card.Info.displayedName == "Fire");
            Assert.Equal(0, ResourcesManager.Instance.PlayerBones);
        }

        [Fact]
        public void BlunderBusterStrikesDiagonalsAtHalfAttack()
        {
            Battle();
            PlayableCard buster = Play("GrimoraMod_Blunderbuster", 1);
            PlayableCard[] targets = Enumerable.Range(0, 3).Select(i => Play("Boulder", i, opponent: true)).ToArray();
            DiskCardGame.Battle.Combat(true);

            // Three Boulders face lanes 0 to 2 with the buster in lane 1. The centre Boulder ends
            // at 3 and both diagonals at 4, one point less damage than the straight-on hit.
            Assert.Equal(new[] { 4, 3, 4 }, targets.Select(t => t.Health));
            Assert.Equal(Sigil("Blunder Buster"), buster.GetComponent<Plugin.Blunderbuststrike>().Ability);
        }

        [Fact]
        public void BlunderBusterInEdgeLaneStrikesItsOneDiagonal()
        {
            Battle();
            Play("GrimoraMod_Blunderbuster", 0);
            PlayableCard opposing = Play("Boulder", 0, opponent: true);
            PlayableCard diagonal = Play("Boulder", 1, opponent: true);
            DiskCardGame.Battle.Combat(true);

            // From lane 0 the only diagonal is opposing lane 1, so a single diagonal Boulder takes
            // the smaller hit beside the full hit on the opposing one.
            Assert.Equal((4, 3), (diagonal.Health, opposing.Health));
        }

        [Fact]
        public void ExplorerDrawsOncePerTemple()
        {
            Battle(false, "Coyote", "Stump", "Boulder", "MudTurtle");
            Run(ResourcesManager.Instance.AddBones(4));
            PlayableCard cartographer = Play("Cartographer", 0);
            Play("Coyote", 1);
            Play("Stump", 2);
            Play("MoxRuby", 3);
            // With Coyote, Stump and Ruby Mox on the board, one activation draws three of the four
            // deck cards and spends all 4 added bones.
            DiskCardGame.Battle.Activate(cartographer);

            Assert.Equal(3, DiskCardGame.Battle.Hand.Count);
            Assert.Equal(0, ResourcesManager.Instance.PlayerBones);
        }

        [Fact]
        public void SparkingLightsTheSacrificesSlot()
        {
            Battle();
            PlayableCard machinery = Play("FaultyMachinery", 0);
            PlayableCard coyote = Play("Coyote", 1);
            Play("Stump", 2);
            // The queued slot picks the card to sacrifice: the Coyote dies and its slot gets a
            // Fire, while the Stump, which was not chosen, stays.
            DiskCardGame.Battle.Choices.Enqueue(Slot(1));
            DiskCardGame.Battle.Activate(machinery);

            Assert.True(coyote.Dead);
            Assert.Equal("Fire", Slot(1).Card.Info.displayedName);
            Assert.Equal("Stump", Slot(2).Card.Info.name);
        }

        [Fact]
        public void LooterDrawsPerDirectDamage()
        {
            Battle(false, "Coyote", "Stump", "Boulder");
            // CardModificationInfo(1, 0) adds one attack. The hit on the empty opposing lane deals
            // 2 to the scale and draws 2 cards, one per point.
            Play("SoftwarePirate", 0).AddTemporaryMod(new CardModificationInfo(1, 0));
            DiskCardGame.Battle.Combat(true);

            Assert.Equal(2, DiskCardGame.Battle.Hand.Count);
            Assert.Equal(2, LifeManager.Instance.OpponentDamage);
        }

        [Fact]
        public void GemMutantBuffsAndHurtsItsSide()
        {
            Battle();
            PlayableCard mutant = Play("StarvingMage", 0);
            PlayableCard coyote = Play("Coyote", 1);
            PlayableCard enemy = Play("Coyote", 1, opponent: true);
            // The same Coyote shows 3 attack on the mutant's side and 2 across the board, a
            // one-point difference.
            Assert.Equal((3, 1, 2), (coyote.Attack, mutant.Attack, enemy.Attack));

            DiskCardGame.Battle.Upkeep(true);
            Assert.Equal(1, coyote.Health);
            UnityEngine.Object.Destroy(GBC.TextBox.Instance);
            DiskCardGame.Battle.Upkeep(false);
            Assert.True(coyote.Dead);
            Assert.Equal((1, 1), (mutant.Health, enemy.Health));
            Assert.Equal(Sigil("Gem Mutant"), mutant.GetComponent<Plugin.GemsSiphon>().Ability);
        }

        [Fact]
        public void BloodGuzzlerHealsOnEveryHit()
        {
            Battle();
            UnityEngine.Object.Destroy(GBC.TextBox.Instance);
            PlayableCard wrinkler = Play("Wrinkler", 0);
            PlayableCard boulder = Play("Boulder", 0, opponent: true);
            DiskCardGame.Battle.Combat(true);
            // The first combat hits the Boulder and leaves the Wrinkler at 3. With the Boulder
            // dead, the second combat hits the scale directly and still heals a point, to 4.
            Assert.Equal((3, 4), (wrinkler.Health, boulder.Health));

            Run(boulder.Die(false));
            DiskCardGame.Battle.Combat(true);
            Assert.Equal(4, wrinkler.Health);
        }

        [Fact]
        public void HopperMovesToTheChosenSlotOnOpponentUpkeep()
        {
            Battle();
            PlayableCard leepbot = Play("LeepbotNeo", 0);
            DiskCardGame.Battle.Upkeep(true);
            Assert.Equal(leepbot, Slot(0).Card);

            // The card does not move on the player's upkeep. The slot queued before the opponent's
            // upkeep is where it hops to.
            DiskCardGame.Battle.Choices.Enqueue(Slot(2));
            DiskCardGame.Battle.Upkeep(false);
            Assert.Equal((null, leepbot), (Slot(0).Card, Slot(2).Card));
            Assert.Equal(Sigil("Hopper"), leepbot.GetComponent<Plugin.Hopper>().Ability);
        }

        [Fact]
        public void UnstoppableSendsOverkillToTheScale()
        {
            Battle();
            PlayableCard nessie = Play("LochNess", 0);
            Play("Coyote", 0, opponent: true);
            Play("Boulder", 1, opponent: true);
            DiskCardGame.Battle.Combat(true);

            // The overkill through the Coyote in lane 0 reaches the scale as 3 damage.
            Assert.Equal(3, LifeManager.Instance.OpponentDamage);
            Assert.Equal(Sigil("Unstoppable"), nessie.GetComponent<Plugin.Trample>().Ability);
        }

        [Fact]
        public void DeliciousFeedsTheChosenCard()
        {
            Battle();
            PlayableCard mellified = Play("GrimoraMod_MellifiedMan", 0);
            Play("Stump", 1);
            PlayableCard coyote = Play("Coyote", 2, opponent: true);
            // The chosen card can be the opponent's: the Coyote across is fed to 4 health, while
            // the MellifiedMan ends at 2.
            DiskCardGame.Battle.Choices.Enqueue(Slot(2, opponent: true));
            DiskCardGame.Battle.Activate(mellified);

            Assert.Equal((2, 4), (mellified.Health, coyote.Health));
        }

        [Fact]
        public void RebootRemakesCardsInsideTheCircuit()
        {
            Battle();
            Run(ResourcesManager.Instance.AddEnergy(3));
            Run(ResourcesManager.Instance.AddBones(2));
            PlayableCard reboot = Play("RebootConduit", 0);
            PlayableCard coyote = Play("Coyote", 1);
            // The +2 attack mod marks the old Coyote. Afterwards slot 1 holds a different Coyote
            // at 2 attack, and the Stump beyond the CopperConduit is the same card as before.
            coyote.AddTemporaryMod(new CardModificationInfo(2, 0));
            Play("CopperConduit", 2);
            PlayableCard outside = Play("Stump", 3);
            DiskCardGame.Battle.Activate(reboot);

            Assert.True(coyote.Dead);
            Assert.Equal(("Coyote", 2), (Slot(1).Card.name, Slot(1).Card.Attack));
            Assert.Equal(outside, Slot(3).Card);
            // The activation uses all 3 energy and 1 of the 2 bones.
            Assert.Equal((0, 1), (ResourcesManager.Instance.PlayerEnergy, ResourcesManager.Instance.PlayerBones));
        }

        [Fact]
        public void GemTradeSwapsTheChosenGemForAMox()
        {
            Battle();
            PlayableCard merchant = Play("ShadyMerchant", 0);
            Play("MoxSapphire", 1);
            Play("MoxEmerald", 2);
            DiskCardGame.Battle.Choices.Enqueue(Slot(2));
            DiskCardGame.Battle.Activate(merchant);

            // Choosing the Emerald removes it and puts a Ruby Mox in hand; the unchosen Sapphire
            // keeps its slot.
            Assert.Null(Slot(2).Card);
            Assert.Equal("MoxSapphire", Slot(1).Card.name);
            Assert.Equal("Ruby Mox", Assert.Single(DiskCardGame.Battle.Hand).Info.displayedName);
        }

        [Fact]
        public void HungryFeedsOnTheLastDeath()
        {
            Battle();
            PlayableCard disciple = Play("StarvingDisciple", 0);
            Play("Boulder", 1);
            DiskCardGame.Battle.Activate(disciple);

            Assert.Equal((1, 6), (disciple.Attack, disciple.Health));
        }

        [Fact]
        public void HordeStrikesPerHordeAndZombie()
        {
            Battle();
            Play("GrimoraMod_ZombieHorde", 0);
            Play("GrimoraMod_ZombieHorde", 1);
            Play("Zombie", 2);
            PlayableCard boulder = Play("Boulder", 0, opponent: true);
            Play("Boulder", 1, opponent: true);
            Play("Boulder", 2, opponent: true);
            DiskCardGame.Battle.Combat(true);

            // A Boulder blocks every attacking lane, so no damage reaches the scale.
            Assert.Equal(2, boulder.Health);
            Assert.Equal(0, LifeManager.Instance.OpponentDamage);
        }
    }
}
