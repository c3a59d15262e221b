/*
 * Loads the animation resource text, splits it into CSV rows with the header flag set, and
 * rebuilds AnimationSetModel.Animations from those rows. Each row yields one AnimationModel:
 * column 0 is parsed as an AnimationType name and column 1 is kept as the path.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

namespace jalnemex.strategy.animation
{
    public class InitializeAnimationModelCommand : strange.extensions.command.impl.Command
    {
        [Inject]
        public AnimationSetModel AnimationSetModel { get; set; }

        [Inject]
        public jalnemex.strategy.services.ResourceLoaderService ResourceLoaderService { get; set; }

        [Inject]
        public CSVFileParserService CSVFileParserService { get; set; }

        [Inject]
        public EnumParser EnumParser { get; set; }

        public override void Execute()
        {
            string data = ResourceLoaderService.LoadFile(global::jalnemex.strategy.strings.ResourceType.Animations);
            List<string[]> list = this.CSVFileParserService.GetRowDataListFromDataString(data, true);
            ParseData(list);
        }

        /// <summary>
        /// Column indexes within each CSV row.
        /// </summary>
        private enum EntryColumns
        {
            Type = 0,
            Path = 1
        }

        private void ParseData(List<string[]> list)
        {
            // A fresh list replaces the old one, so running the command again does not append
            // duplicates.
            this.AnimationSetModel.Animations = new List<AnimationModel>();

            for (int i = 0; i < list.Count; i++)
            {
                string[] entry = list[i];
                AnimationModel animationModel = new AnimationModel()
                {
                    Type = this.EnumParser.GetEnumElementFromName<AnimationType>(entry[(int)EntryColumns.Type]),
                    Path = entry[(int)EntryColumns.Path]
                };

                // Rows keep file order, so when a type repeats, GetAnimationModel returns the
                // earliest row.
                this.AnimationSetModel.Animations.Add(animationModel);
            }
        }
    }
}
