/*
 * Stores the injected research type as the shared Selection's SelectedResearch and replaces any
 * earlier selection.
 */
using jalnemex.strategy.services;
using strange.extensions.command.impl;

namespace jalnemex.strategy.entity.laboratory
{
    public class SelectResearchCommand : Command
    {
        #region Injections

        [Inject]
        public ResearchType ResearchType { get; set; }

        [Inject]
        public Selection Selection { get; set; }

        #endregion

        public override void Execute()
        {
            this.Selection.SelectedResearch = ResearchType;
        }
    }
}
