/*
 * Completes when a given research type reaches at least the configured level. The type name and
 * level come from the task data in Setup, and an upgrade signal triggers a recheck only for the
 * matching research type. IsCompleted and the signal handler share one level check against the
 * research service.
 */
using Assets.Scripts.serialization.universal;
using jalnemex.strategy.entity.laboratory;
using System;
using UnityEngine;

namespace jalnemex.strategy.missions
{
    public class ResearchTask : Task
    {
        private ResearchType researchType;
        private int researchLevel;

        public ResearchTask()
        {
        }

        public override void Setup()
        {
            var stringResearchType = _data["research"].TryString();
            // Enum.Parse throws when the research name is missing from ResearchType; the level
            // falls back to 0 when absent.
            researchType = (ResearchType)Enum.Parse(typeof(ResearchType), stringResearchType);
            researchLevel = _data["level"].TryInt(0);
        }

        public override void Register()
        {
            Context.ResearchTypeUpgradedSignal.AddListener(HandleResearchUpgraded);
        }

        public override void Unregister()
        {
            Context.ResearchTypeUpgradedSignal.RemoveListener(HandleResearchUpgraded);
        }

        private void HandleResearchUpgraded(ResearchType researchTypeDone, int laboratoryId)
        {
            // The laboratory id is ignored; only the research type and its current level matter.
            if (researchTypeDone == researchType && HaveNeededLevel() == true)
            {
                OnDone(this);
            }
        }

        private bool HaveNeededLevel()
        {
            var research = Context.ResearchService.GetResearch(researchType);
            // A level of 0 is met by any research level that is zero or above.
            return research.Level >= researchLevel;
        }

        public override bool IsCompleted()
        {
            return HaveNeededLevel();
        }
    }
}
