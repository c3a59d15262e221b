using System.Collections.Generic;
using jalnemex.strategy.ai.targeting;
using jalnemex.strategy.core;

namespace jalnemex.strategy.services
{
    /// <summary>
    /// The attack service of the home base, where nothing is attacked: every request finds no
    /// target and leaves the caller's buffers as they were.
    /// </summary>
    public class MockAttackService : IAttackService
    {
        public bool RequestBuildingTargets(TargetRequest targetRequest, IList<TargetReponse> buffer)
        {
            return false;
        }

        public bool RequestUnitTargets(TargetRequest targetRequest, IList<TargetReponse> buffer)
        {
            return false;
        }

        public bool RequestBuildingOffenceTarget(OffenceRequest offenceRequest, OffenceResponse offenceResponse)
        {
            return false;
        }

        public void RequestAoeBuildingTargets(TargetRequest targetRequest, IList<TargetReponse> buffer)
        {
        }

        public bool GetBuildingTargetResponse(TargetRequest targetRequest, GameEntity gameEntity, IList<TargetReponse> list)
        {
            return false;
        }
    }
}
