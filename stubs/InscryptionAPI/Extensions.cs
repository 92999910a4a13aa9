// Small working replacement for the modding library's builder and helper extensions
// (InscryptionAPI.Card): each sets what its name says and returns what it was called on.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using DiskCardGame;
using InscryptionAPI.Helpers;
using UnityEngine;

namespace InscryptionAPI.Card
{
    public static class CardExtensions
    {
        public static CardInfo CardByName(this IEnumerable<CardInfo> cards, string name) => cards.FirstOrDefault(c => c.name == name);

        public static CardInfo SetDefaultPart1Card(this CardInfo info) => info.AddMetaCategories(CardMetaCategory.ChoiceNode, CardMetaCategory.TraderOffer);

        public static CardInfo SetDefaultPart3Card(this CardInfo info) => info.AddMetaCategories(CardMetaCategory.Part3Random);

        /// <summary>
        /// Only sets a flag in this stub, unlike the library, which also adds the Rare meta
        /// category and the rare card background.
        /// </summary>
        public static CardInfo SetRare(this CardInfo info)
        {
            info.rare = true;
            return info;
        }

        public static CardInfo SetStatIcon(this CardInfo info, SpecialStatIcon statIcon)
        {
            info.specialStatIcon = statIcon;
            return info;
        }

        public static CardInfo SetGBCPlayable(this CardInfo info, CardTemple temple)
        {
            info.temple = temple;
            return info.AddMetaCategories(CardMetaCategory.GBCPlayable);
        }

        /// <summary>
        /// Here filterMode is ignored and the texture is stored as it is, in this method and the
        /// emissive one below, unlike the library, which makes a sprite with that filter.
        /// </summary>
        public static CardInfo SetPortrait(this CardInfo info, Texture2D portrait, FilterMode? filterMode = null)
        {
            info.portraitTex = portrait;
            return info;
        }

        public static CardInfo SetEmissivePortrait(this CardInfo info, Texture2D portrait, FilterMode? filterMode = null)
        {
            info.emissivePortraitTex = portrait;
            return info;
        }

        public static CardInfo SetPixelPortrait(this CardInfo info, Texture2D portrait, FilterMode? filterMode = null)
        {
            info.pixelPortrait = TextureHelper.ConvertTexture(portrait);
            return info;
        }

        /// <summary>The pixel portrait from the image file of that name beside the plug-in.</summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static CardInfo SetPixelPortrait(this CardInfo info, string pathToArt)
        {
            return info.SetPixelPortrait(TextureHelper.FromFile(pathToArt, Assembly.GetCallingAssembly()));
        }

        public static CardInfo AddAbilities(this CardInfo info, params Ability[] abilities)
        {
            info.Abilities.AddRange(abilities);
            return info;
        }

        public static CardInfo AddMetaCategories(this CardInfo info, params CardMetaCategory[] categories)
        {
            info.metaCategories.AddRange(categories);
            return info;
        }

        public static CardInfo AddTribes(this CardInfo info, params Tribe[] tribes)
        {
            info.tribes.AddRange(tribes);
            return info;
        }

        public static CardInfo AddTraits(this CardInfo info, params Trait[] traits)
        {
            info.traits.AddRange(traits);
            return info;
        }

        public static CardInfo SetTraits(this CardInfo info, params Trait[] traits)
        {
            info.traits = traits.ToList();
            return info;
        }

        public static CardInfo SetSpecialAbilities(this CardInfo info, params SpecialTriggeredAbility[] abilities)
        {
            info.specialAbilities = abilities.ToList();
            return info;
        }

        public static CardInfo AddSpecialAbilities(this CardInfo info, params SpecialTriggeredAbility[] abilities)
        {
            info.specialAbilities.AddRange(abilities);
            return info;
        }

        public static CardInfo SetGemsCost(this CardInfo info, params GemType[] gems)
        {
            info.gemsCost = gems.ToList();
            return info;
        }

        public static CardInfo SetBloodCost(this CardInfo info, int? cost = null) => info.SetCost(bloodCost: cost ?? 0);

        public static CardInfo SetBonesCost(this CardInfo info, int? cost = null) => info.SetCost(bonesCost: cost ?? 0);

        public static CardInfo SetEnergyCost(this CardInfo info, int? cost = null) => info.SetCost(energyCost: cost ?? 0);

        /// <summary>Sets each cost that is given and leaves the others.</summary>
        public static CardInfo SetCost(this CardInfo info, int? bloodCost = null, int? bonesCost = null, int? energyCost = null, List<GemType> gemsCost = null)
        {
            info.bloodCost = bloodCost ?? info.bloodCost;
            info.bonesCost = bonesCost ?? info.bonesCost;
            info.energyCost = energyCost ?? info.energyCost;
            info.gemsCost = gemsCost ?? info.gemsCost;
            return info;
        }

        public static CardInfo SetEvolve(this CardInfo info, string evolveInto, int numberOfTurns = 1)
        {
            info.evolveIntoName = evolveInto;
            info.evolveTurns = numberOfTurns;
            return info;
        }

        /// <summary>Whether one of the card's sigils is a conduit.</summary>
        public static bool HasConduitAbility(this CardInfo info) => info.Abilities.Any(a => AbilityManager.AllAbilities.AbilityByID(a)?.Info.conduit == true);

        public static bool HasTrait(this PlayableCard card, Trait trait) => card.Info.HasTrait(trait);

        public static bool LacksTrait(this PlayableCard card, Trait trait) => !card.HasTrait(trait);

        public static bool LacksAbility(this PlayableCard card, Ability ability) => !card.HasAbility(ability);

        public static CardSlot OpposingSlot(this PlayableCard card) => card.slot.opposingSlot;

        public static PlayableCard OpposingCard(this PlayableCard card) => card.OpposingSlot().Card;

        public static bool IsPlayerCard(this PlayableCard card) => !card.OpponentCard;

        public static bool HasConduitAbility(this PlayableCard card) => card.Info.HasConduitAbility();

        public static CardModificationInfo SetNameReplacement(this CardModificationInfo mod, string name)
        {
            mod.nameReplacement = name;
            return mod;
        }

        public static CardModificationInfo SetSingletonId(this CardModificationInfo mod, string id)
        {
            mod.singletonId = id;
            return mod;
        }

        public static CardModificationInfo SetBloodCost(this CardModificationInfo mod, int cost)
        {
            mod.bloodCostAdjustment = cost;
            return mod;
        }

        public static CardModificationInfo SetBonesCost(this CardModificationInfo mod, int cost)
        {
            mod.bonesCostAdjustment = cost;
            return mod;
        }

        public static CardModificationInfo AddAbilities(this CardModificationInfo mod, params Ability[] abilities)
        {
            mod.abilities.AddRange(abilities);
            return mod;
        }

        public static CardModificationInfo SetAttackAndHealth(this CardModificationInfo mod, int attack, int health)
        {
            mod.attackAdjustment = attack;
            mod.healthAdjustment = health;
            return mod;
        }

        public static CardModificationInfo SetDeathCardPortrait(this CardModificationInfo mod, CompositeFigurine.FigurineType figurine, int first, int second, bool flag)
        {
            mod.deathCardPortrait = (figurine, first, second, flag);
            return mod;
        }

        public static bool LacksAbility(this CardModificationInfo mod, Ability ability) => !mod.abilities.Contains(ability);

        public static AbilityManager.FullAbility AbilityByID(this IEnumerable<AbilityManager.FullAbility> abilities, Ability id) => abilities.FirstOrDefault(a => a.Id == id);

        public static AbilityInfo SetDefaultPart1Ability(this AbilityInfo info)
        {
            info.defaultPart1 = true;
            return info;
        }

        public static AbilityInfo SetDefaultPart3Ability(this AbilityInfo info)
        {
            info.defaultPart3 = true;
            return info;
        }

        public static AbilityInfo SetPixelAbilityIcon(this AbilityInfo info, Texture2D icon)
        {
            info.pixelIcon = icon == null ? null : TextureHelper.ConvertTexture(icon);
            return info;
        }

        public static AbilityInfo SetCustomFlippedTexture(this AbilityInfo info, Texture2D texture)
        {
            info.customFlippedTexture = texture;
            return info;
        }

        public static AbilityInfo SetPassive(this AbilityInfo info)
        {
            info.passive = true;
            return info;
        }

        public static StatIconInfo SetDefaultPart1Ability(this StatIconInfo info)
        {
            info.defaultPart1 = true;
            return info;
        }

        public static StatIconInfo SetIcon(this StatIconInfo info, Texture2D icon)
        {
            info.iconGraphic = icon;
            return info;
        }

        public static StatIconInfo SetPixelIcon(this StatIconInfo info, Texture2D icon)
        {
            info.pixelIconGraphic = icon;
            return info;
        }
    }
}
