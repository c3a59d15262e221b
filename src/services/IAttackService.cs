/*
 * Declares target queries for attacks. Three methods take a caller-supplied list and return a
 * bool; RequestAoeBuildingTargets takes a list but returns void, and RequestBuildingOffenceTarget
 * takes an OffenceResponse instead of a list.
 */
using jalnemex.strategy.ai.targeting;
using jalnemex.strategy.core;
using System.Collections.Generic;
namespace jalnemex.strategy.services
{
	public interface IAttackService
	{
		bool RequestBuildingTargets(TargetRequest targetRequest, IList<TargetReponse> buffer);

		bool RequestUnitTargets(TargetRequest targetRequest, IList<TargetReponse> buffer);

		bool RequestBuildingOffenceTarget(OffenceRequest offenceRequest, OffenceResponse offenceResponse);

		void RequestAoeBuildingTargets(TargetRequest targetRequest, IList<TargetReponse> buffer);

		bool GetBuildingTargetResponse(TargetRequest targetRequest, GameEntity gameEntity, IList<TargetReponse> list);
	}
}
