// Stand-in for the card game's enums (DiskCardGame): only the members the mod names, plus None
// for a card without a stat icon.
namespace DiskCardGame
{
    /// <summary>
    /// Members are numbered from zero in this order, so their values differ from the game's, whose
    /// enum holds many more sigils.
    /// </summary>
    public enum Ability
    {
        BanishWhenCaptured, Brittle, Burrower, CorpseEater, DeathShield, Deathtouch, DebuffEnemy, ExplodeGems,
        ExplodeOnDeath, Flying, GainAttackOnKill, GainGemBlue, GainGemGreen, GainGemOrange, GainGemTriple,
        GemDependant, Haunt, LatchFireHandler, MadeOfStone, Reach, ReservoirAbility, SharpQuills, ShieldGems,
        SkeletonStrafe, SplitStrike, Submerge, SwapStats, Transformer, TriStrike
    }

    public enum CardMetaCategory { ChoiceNode, TraderOffer, GBCPack, GBCPlayable, Part3Random }

    public enum CardTemple { Nature, Tech, Undead, Wizard }

    public enum Tribe { Bird, Insect }

    public enum Trait { Ant, Conduit, Gem, NoSacrifices, Terrain, Uncuttable }

    public enum GemType { Blue, Green, Orange }

    public enum SpecialStatIcon { None, Ants, Mox }

    public enum SpecialTriggeredAbility { Ant }

    public enum View { BoardCentered, PlayerQueue }

    public enum CursorType { Target }

    public enum Emotion { Neutral }

    public enum Trigger { }

    public class CompositeFigurine
    {
        public enum FigurineType { Enchantress, SettlerMan }
    }
}
