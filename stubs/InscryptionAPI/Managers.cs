// Small working replacement for the modding library (InscryptionAPI): enum values per mod, the
// managers that keep the cards, sigils, stat icons, special abilities, starter decks and death
// cards a mod adds, the rebuilt card and ability lists, and image loading.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using BepInEx;
using DiskCardGame;
using InscryptionAPI.Helpers;
using UnityEngine;

namespace InscryptionAPI
{
    /// <summary>
    /// Empty in this stub, unlike the library's plug-in, which sets up its managers and patches the
    /// game when it loads.
    /// </summary>
    [BepInPlugin("cyantist.inscryption.api", "InscryptionAPI", "2.0.0")]
    public class InscryptionAPIPlugin : BaseUnityPlugin
    {
    }
}

namespace InscryptionAPI.Guid
{
    public static class GuidManager
    {
        private static readonly Dictionary<(Type, string, string), int> values = new Dictionary<(Type, string, string), int>();

        /// <summary>A new value above all base values of the enum, the same for the same pair.</summary>
        public static T GetEnumValue<T>(string guid, string value)
        {
            if (!values.TryGetValue((typeof(T), guid, value), out int number))
            {
                number = Enum.GetValues(typeof(T)).Cast<object>().Select(Convert.ToInt32)
                    .Concat(values.Where(v => v.Key.Item1 == typeof(T)).Select(v => v.Value)).DefaultIfEmpty(-1).Max() + 1;
                values[(typeof(T), guid, value)] = number;
            }
            return (T)Enum.ToObject(typeof(T), number);
        }
    }
}

namespace InscryptionAPI.Card
{
    using InscryptionAPI.Guid;

    public static class CardManager
    {
        public static readonly List<CardInfo> NewCards = new List<CardInfo>();

        /// <summary>The cards recorded under each mod prefix.</summary>
        public static readonly Dictionary<string, List<CardInfo>> CardsByModPrefix = new Dictionary<string, List<CardInfo>>();

        public static IReadOnlyList<CardInfo> BaseGameCards => CardLoader.BaseCards;

        public static event Func<List<CardInfo>, List<CardInfo>> ModifyCardList;

        public static CardInfo New(string modPrefix, string name, string displayName, int attack, int health, string description = null)
        {
            CardInfo card = new CardInfo { name = modPrefix + "_" + name, displayedName = displayName, baseAttack = attack, baseHealth = health, description = description };
            NewCards.Add(card);
            Add(modPrefix, card);
            return card;
        }

        public static void Add(string modPrefix, CardInfo newCard)
        {
            if (!CardsByModPrefix.TryGetValue(modPrefix, out List<CardInfo> cards))
            {
                CardsByModPrefix[modPrefix] = cards = new List<CardInfo>();
            }
            cards.Add(newCard);
        }

        /// <summary>A fresh game: the base data anew and nothing added by mods.</summary>
        internal static void Reset()
        {
            CardLoader.Reset();
            NewCards.Clear();
            CardsByModPrefix.Clear();
            ModifyCardList = null;
            AbilityManager.Reset();
            StatIconManager.NewStatIcons.Clear();
            InscryptionAPI.Ascension.StarterDeckManager.NewDecks.Clear();
            DeathCardManager.DefaultDeathCards.Clear();
        }

        /// <summary>Once loading ends, the card and ability lists are rebuilt through the mods' handlers.</summary>
        internal static void RebuildLists()
        {
            // The list the handlers return is dropped here, unlike the library, which makes it the
            // card list the game then uses.
            List<CardInfo> cards = CardLoader.AllCards.ToList();
            foreach (Func<List<CardInfo>, List<CardInfo>> handler in ModifyCardList?.GetInvocationList() ?? new Delegate[0])
            {
                cards = handler(cards);
            }
            AbilityManager.RebuildList();
        }
    }

    public static class AbilityManager
    {
        public class FullAbility
        {
            public Ability Id { get; internal set; }
            public AbilityInfo Info { get; internal set; }
            public Type AbilityBehavior { get; internal set; }
            public Texture Texture { get; internal set; }
        }

        public static readonly List<FullAbility> NewAbilities = new List<FullAbility>();

        public static IReadOnlyList<FullAbility> BaseGameAbilities { get; private set; }

        public static event Func<List<FullAbility>, List<FullAbility>> ModifyAbilityList;

        internal static IEnumerable<FullAbility> AllAbilities => NewAbilities.AsEnumerable().Reverse().Concat(BaseGameAbilities);

        public static AbilityInfo New(string guid, string rulebookName, string rulebookDescription, Type behavior, Texture2D tex)
        {
            AbilityInfo info = new AbilityInfo { ability = GuidManager.GetEnumValue<Ability>(guid, rulebookName), rulebookName = rulebookName, rulebookDescription = rulebookDescription };
            NewAbilities.Add(new FullAbility { Id = info.ability, Info = info, AbilityBehavior = behavior, Texture = tex });
            return info;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static AbilityInfo New(string guid, string rulebookName, string rulebookDescription, Type behavior, string pathToArt)
        {
            return New(guid, rulebookName, rulebookDescription, behavior, TextureHelper.FromFile(pathToArt, Assembly.GetCallingAssembly()));
        }

        internal static void Reset()
        {
            NewAbilities.Clear();
            ModifyAbilityList = null;
            // Base sigils here carry only their enum name as rulebook name, with no description,
            // behaviour or texture, unlike the library, which takes them from the game's own
            // ability data.
            BaseGameAbilities = Enum.GetValues(typeof(Ability)).Cast<Ability>()
                .Select(a => new FullAbility { Id = a, Info = new AbilityInfo { ability = a, rulebookName = a.ToString() } }).ToList();
        }

        internal static void RebuildList()
        {
            // As with cards, the handlers' result is dropped here, unlike the library, which makes
            // it the ability list the game then uses.
            List<FullAbility> abilities = BaseGameAbilities.Concat(NewAbilities).ToList();
            foreach (Func<List<FullAbility>, List<FullAbility>> handler in ModifyAbilityList?.GetInvocationList() ?? new Delegate[0])
            {
                abilities = handler(abilities);
            }
        }
    }

    public static class StatIconManager
    {
        public class FullStatIcon
        {
            public SpecialStatIcon Id { get; internal set; }
            public StatIconInfo Info { get; internal set; }
            public Type VariableStatBehavior { get; internal set; }
        }

        public static readonly List<FullStatIcon> NewStatIcons = new List<FullStatIcon>();

        public static StatIconInfo New(string guid, string rulebookName, string rulebookDescription, Type behavior)
        {
            StatIconInfo info = new StatIconInfo { iconType = GuidManager.GetEnumValue<SpecialStatIcon>(guid, rulebookName), rulebookName = rulebookName, rulebookDescription = rulebookDescription };
            NewStatIcons.Add(new FullStatIcon { Id = info.iconType, Info = info, VariableStatBehavior = behavior });
            return info;
        }
    }

    public static class SpecialTriggeredAbilityManager
    {
        public class FullSpecialTriggeredAbility
        {
            public SpecialTriggeredAbility Id { get; internal set; }
            public string AbilityName { get; internal set; }
            public Type AbilityBehaviour { get; internal set; }
        }

        /// <summary>Kept for the whole process: mods may add these while their types initialise.</summary>
        public static readonly List<FullSpecialTriggeredAbility> NewSpecialTriggers = new List<FullSpecialTriggeredAbility>();

        public static FullSpecialTriggeredAbility Add(string guid, string abilityName, Type behavior)
        {
            FullSpecialTriggeredAbility full = new FullSpecialTriggeredAbility { Id = GuidManager.GetEnumValue<SpecialTriggeredAbility>(guid, abilityName), AbilityName = abilityName, AbilityBehaviour = behavior };
            NewSpecialTriggers.RemoveAll(s => s.Id == full.Id);
            NewSpecialTriggers.Add(full);
            return full;
        }
    }

    public static class DeathCardManager
    {
        public static readonly List<CardModificationInfo> DefaultDeathCards = new List<CardModificationInfo>();

        public static void AddDefaultDeathCard(CardModificationInfo deathCard, bool playerCanSeeIt) => DefaultDeathCards.Add(deathCard);
    }
}

namespace InscryptionAPI.Ascension
{
    public static class StarterDeckManager
    {
        public class FullStarterDeck
        {
            public string Title { get; internal set; }
            public Texture2D Icon { get; internal set; }
            public List<string> CardNames { get; internal set; }
        }

        public static readonly List<FullStarterDeck> NewDecks = new List<FullStarterDeck>();

        public static FullStarterDeck New(string guid, string title, Texture2D iconTexture, string[] cardNames)
        {
            FullStarterDeck deck = new FullStarterDeck { Title = title, Icon = iconTexture, CardNames = cardNames.ToList() };
            NewDecks.Add(deck);
            return deck;
        }
    }
}

namespace InscryptionAPI.Helpers
{
    public static class TextureHelper
    {
        /// <summary>The embedded resource of that file name in that assembly.</summary>
        public static Texture2D GetImageAsTexture(string pathCardArt, Assembly target, FilterMode filterMode = FilterMode.Point)
        {
            using Stream stream = target.GetManifestResourceStream(pathCardArt) ?? throw new FileNotFoundException("No embedded image " + pathCardArt);
            using MemoryStream bytes = new MemoryStream();
            stream.CopyTo(bytes);
            // The filterMode argument is not applied in this stub, unlike the library, which sets
            // it on the texture it returns.
            return new Texture2D(bytes.ToArray()) { name = pathCardArt };
        }

        /// <summary>The image file of that name shipped beside the plug-in.</summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Texture2D GetImageAsTexture(string pathCardArt, FilterMode filterMode = FilterMode.Point)
        {
            return FromFile(pathCardArt, Assembly.GetCallingAssembly());
        }

        internal static Texture2D FromFile(string path, Assembly plugin)
        {
            return new Texture2D(File.ReadAllBytes(Path.Combine(Path.GetDirectoryName(plugin.Location), path))) { name = path };
        }

        public static Sprite ConvertTexture(Texture2D texture, Vector2? pivot = null)
        {
            return Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), pivot ?? new Vector2(0.5f, 0.5f), 100f);
        }
    }
}
