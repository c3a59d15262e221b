/*
 * Keeps the player's currency amounts and currency icons, and answers lookups about them.
 * Initialize must run before anything else, because both dictionaries stay null until then. It
 * first reads the default amounts, then the saved amounts, which update those entries, and then
 * the icon paths. The commands that add or remove currency change the Amount of the stored models
 * in place, and GetCurrencyName builds display text from speed-up token configs or VIP point
 * descriptions.
 */
using System;
using jalnemex.core.extensions;
using jalnemex.core.persistance;
using jalnemex.strategy.services;
using jalnemex.strategy.speedUpToken;
using jalnemex.strategy.strings;
using jalnemex.strategy.vip;
using System.Collections.Generic;
using UnityEngine;

namespace jalnemex.strategy.currency
{
    public class CurrencySetModel
    { 
        /// <summary>
        /// Keyed by currency type. Each key holds the same model object for the whole session, and
        /// later parses only overwrite its Amount.
        /// </summary>
        public Dictionary<CurrencyType, CurrencyMutableModel> CurrencyInstances;
        public Dictionary<CurrencyType, CurrencyIconImmutable> CurrencyIcons;
        /// <summary>
        /// Set to Ruby in Initialize. IsExchangeable returns false for this type only.
        /// </summary>
        public CurrencyType SpecialCurrencyType;

        /// <summary>
        /// Maps each speed-up currency to its token type so GetCurrencyName can look up the token's
        /// config.
        /// </summary>
        protected Dictionary<CurrencyType, SpeedUpTokenType> Translation;
        
        public CurrencySetModel()
        {
            Translation = new Dictionary<CurrencyType, SpeedUpTokenType>()
            {
                {CurrencyType.Speedup1, SpeedUpTokenType.Token1},
                {CurrencyType.Speedup2, SpeedUpTokenType.Token2},
                {CurrencyType.Speedup3, SpeedUpTokenType.Token3},
                {CurrencyType.Speedup4, SpeedUpTokenType.Token4},
                {CurrencyType.Speedup5, SpeedUpTokenType.Token5},
                {CurrencyType.Speedup6, SpeedUpTokenType.Token6},
                {CurrencyType.Speedup7, SpeedUpTokenType.Token7},
                {CurrencyType.Speedup8, SpeedUpTokenType.Token8},
                {CurrencyType.Speedup9, SpeedUpTokenType.Token9},
                {CurrencyType.Speedup10, SpeedUpTokenType.Token10},
            };
        }

        [Inject]
        public CSVFileParserService csvFileParserService { get; set; }

        [Inject]
        public ResourceLoaderService ResourceLoaderService { get; set; }

        [Inject]
        public AtlasHelper AtlasHelper { get; set; }

        [Inject]
        public EnumParser EnumParser { get; set; }
        
        [Inject]
        public SpeedUpTokenSetModel SpeedUpTokenSetModel { get; set; }
        
        [Inject]
        public VipService VipService { get; set; }
        
        [Inject]
        public GameConfigs GameConfigs { get; set; }

        /// <summary>
        /// Column order of the icons file: type name, normal sprite path, grayscale sprite path.
        /// </summary>
        private enum CurrencyIconsFieldId
        {
            Type,
            Path,
            PathGrayscale,
        }

        public void Initialize()
        {
            CurrencyInstances = new Dictionary<CurrencyType, CurrencyMutableModel>();
            CurrencyIcons = new Dictionary<CurrencyType, CurrencyIconImmutable>();

            SpecialCurrencyType = CurrencyType.Ruby;

            // Default values are parsed first so that every listed currency gets an entry.
            var listData = csvFileParserService.GetRowDataListFromDataString(ResourceLoaderService.LoadFile(ResourceType.CurrencyDefaultValues), true);
            ParseCurrencyModels(listData);

            // This is the resource that SaveCurrencySetModelCommand writes. It is parsed after the
            // defaults, so saved amounts replace default ones, and a type found only here is
            // added.
            listData = csvFileParserService.GetRowDataListFromDataString(ResourceLoaderService.LoadFile(ResourceType.CurrencyModels), false);
            ParseCurrencyModels(listData);

            // A type listed twice in the icons file makes Dictionary.Add throw.
            listData = csvFileParserService.GetRowDataListFromDataString(ResourceLoaderService.LoadFile(ResourceType.CurrencyIcons), true);
            ParseCurrencyIcons(listData);
        }

        /// <summary>
        /// Returns null for an unknown type, while GetCurrencyAmount returns 0 for the same case.
        /// </summary>
        public CurrencyMutableModel GetCurrencyInstanceByType(CurrencyType currencyType)
        {
            return CurrencyInstances.ContainsKey(currencyType) ? CurrencyInstances[currencyType] : null;
        }

        internal int GetCurrencyAmount(CurrencyType currencyType)
        {
            return CurrencyInstances.ContainsKey(currencyType) ? CurrencyInstances[currencyType].Amount : 0;
        }

        public bool IsExchangeable(CurrencyType currencyType)
        {
            return currencyType != SpecialCurrencyType;
        }

        /// <summary>
        /// TryGetValue leaves the local null on a miss, so a type with no icon row returns null.
        /// Otherwise the grayscale flag picks which path is sent to the atlas.
        /// </summary>
        public Sprite GetIcon(CurrencyType currencyType, bool grayscale = false)
        {
            CurrencyIconImmutable currencyIconByType = null;
            CurrencyIcons.TryGetValue(currencyType, out currencyIconByType);
            
            if (currencyIconByType != null)
            {
                if (grayscale)
                {
                    return AtlasHelper.GetSprite(currencyIconByType.PathGrayscale);
                }
                
                return AtlasHelper.GetSprite(currencyIconByType.Path);           
            }
            
            return null;
        }
        
        /// <summary>
        /// The first row for a type is added as is. Later rows, including rows from a later file,
        /// only copy their Amount onto that first model. For example, defaults of Gold 100 followed
        /// by saved Gold 250 leave one model with 250.
        /// </summary>
        private void ParseCurrencyModels(List<string[]> list)
        {
            CurrencyMutableModel model;
            foreach (string[] entry in list)
            {
                model = new CurrencyMutableModel(entry, EnumParser);

                //added primary keys as they wont be changed
                if (!CurrencyInstances.ContainsKey(model.Type))
                {
                    CurrencyInstances.Add(model.Type, model);
                }
                else
                {
                    CurrencyInstances[model.Type].Amount = model.Amount;
                }
            }
        }

        private void ParseCurrencyIcons(List<string[]> list)
        {
            foreach (string[] entry in list)
            {
                // The enum name is parsed from column 0. The model set up in CurrencyIconImmutable
                // takes both paths straight from the row.
                CurrencyType currencyType = EnumParser.GetEnumElementFromName<CurrencyType>(entry[(int)CurrencyIconsFieldId.Type]);
                CurrencyIcons.Add(currencyType, new CurrencyIconImmutable(currencyType, entry[(int)CurrencyIconsFieldId.Path], entry[(int)CurrencyIconsFieldId.PathGrayscale]));
            }
        }

        /// <summary>
        /// Speed-up currencies give either their duration or their config name, VIP point
        /// currencies give either their points or their name, and any other type falls back to its
        /// enum name. The shortName flag chooses between the two options.
        /// </summary>
        public string GetCurrencyName(CurrencyType type, bool shortName)
        {
            switch (type)
            {
                case CurrencyType.Speedup1:
                case CurrencyType.Speedup2:
                case CurrencyType.Speedup3:
                case CurrencyType.Speedup4:
                case CurrencyType.Speedup5:
                case CurrencyType.Speedup6:
                case CurrencyType.Speedup7:
                case CurrencyType.Speedup8:
                case CurrencyType.Speedup9:
                case CurrencyType.Speedup10:
                    // Every case label above has an entry in Translation, so these types find
                    // their own token type.
                    var id = Translation.TryGet(type, SpeedUpTokenType.Token1);
                    var cfg = GameConfigs.Get<SpeedupTokenConfig>(id);
                    // cfg.Time is treated as seconds and formatted as a duration for the short
                    // form.
                    return shortName ? TimeViewExtension.Default.DisplayTime(TimeSpan.FromSeconds(cfg.Time), 0, true, false) : cfg.Name;
                case CurrencyType.VipPoint1:
                    return shortName ? VipService.GetVipPointsInfoDescription(VipPointType.VipPoint1).Points.ToSpaceString() : VipService.GetVipPointsInfoDescription(VipPointType.VipPoint1).Name;
                case CurrencyType.VipPoint2:
                    return shortName ? VipService.GetVipPointsInfoDescription(VipPointType.VipPoint2).Points.ToSpaceString() : VipService.GetVipPointsInfoDescription(VipPointType.VipPoint2).Name;
                case CurrencyType.VipPoint3:
                    return shortName ? VipService.GetVipPointsInfoDescription(VipPointType.VipPoint3).Points.ToSpaceString() : VipService.GetVipPointsInfoDescription(VipPointType.VipPoint3).Name;
                case CurrencyType.VipPoint4:
                    return shortName ? VipService.GetVipPointsInfoDescription(VipPointType.VipPoint4).Points.ToSpaceString() : VipService.GetVipPointsInfoDescription(VipPointType.VipPoint4).Name;
                case CurrencyType.VipPoint5:
                    return shortName ? VipService.GetVipPointsInfoDescription(VipPointType.VipPoint5).Points.ToSpaceString() : VipService.GetVipPointsInfoDescription(VipPointType.VipPoint5).Name;
                case CurrencyType.VipPoint6:
                    return shortName ? VipService.GetVipPointsInfoDescription(VipPointType.VipPoint6).Points.ToSpaceString() : VipService.GetVipPointsInfoDescription(VipPointType.VipPoint6).Name;
                case CurrencyType.VipPoint7:
                    return shortName ? VipService.GetVipPointsInfoDescription(VipPointType.VipPoint7).Points.ToSpaceString() : VipService.GetVipPointsInfoDescription(VipPointType.VipPoint7).Name;
                case CurrencyType.VipPoint8:
                    return shortName ? VipService.GetVipPointsInfoDescription(VipPointType.VipPoint8).Points.ToSpaceString() : VipService.GetVipPointsInfoDescription(VipPointType.VipPoint8).Name;
            }
            // Covers every type that no case above handles, including the special currency.
            return type.ToString();
        }
    }
}
