/*
 * Forwards its injected ResearchType and integer parameter to the UpdateResearch signal, so a
 * command binding can pass them on to that signal's listeners.
 */
using UnityEngine;
using strange.extensions.command.impl;

namespace jalnemex.strategy.entity.laboratory {
    public class CallUpdateResearchCommand : Command {
        [Inject] public UpdateResearch UpdateResearch { get; set; }
        [Inject] public ResearchType ResearchType { get; set; }
        [Inject] public int Param { get; set; }

        public override void Execute() {
            UpdateResearch.Dispatch(ResearchType, Param);
        }
    }
}
