/*
 * Scripted run of alliance calls. It creates a test alliance, and on the next alliance update it
 * leaves, asks for the global ranking and starts listening for ranking results, which it only
 * logs.
 */
using UnityEngine;

namespace jalnemex.strategy.alliance
{
    public class AllianceTest
    {
        [Inject]
        public AllianceService AllianceService { get; set; }

        [Inject]
        public AllianceUpdatedSignal AllianceUpdatedSignal { get; set; }

        [Inject]
        public AllianceTopSignal AllianceTopSignal { get; set; }

        public void StartTest()
        {
            AllianceUpdatedSignal.AddListener(LeaveAlliance);

            AllianceService.CreateAlliance(new AllianceInfo()
            {
                Name = "TestAlliance",
                Description = "TestDescription",
                Location = "Latvia",
                ClanType = ClanType.AnyoneCanJoin,
                MinimumTrophies = 10
            });
        }

        void LeaveAlliance()
        {
            // The listener is removed first because LeaveAlliance raises AllianceUpdatedSignal
            // itself, which would otherwise call this method again.
            AllianceUpdatedSignal.RemoveListener(LeaveAlliance);

            AllianceService.LeaveAlliance();

            AllianceService.GetAllianceTop(AllianceTopType.Global);

            AllianceTopSignal.AddListener(JoinAlliance);
        }

        void JoinAlliance(AllianceTopModel model)
        {
            Debug.Log("join-alliance");
        }
    }
}
