/*
 * Runs the player's alliance actions by sending HTTP request signals and keeping
 * PlayerModel.Alliance in step. A null Info.Id marks a player with no alliance, so create and join
 * go ahead only when it is null, and leave only when it is set. The model changes, and
 * AllianceUpdatedSignal is raised, when the player leaves, when a joined alliance is loaded and
 * when server data is applied. Creating an alliance only sends the request.
 */
using System;
using jalnemex.strategy.player;
using jalnemex.strategy.http;
using UnityEngine;
using LitJson;
using jalnemex.core.extensions;



namespace jalnemex.strategy.alliance
{
    public class AllianceService
    {
        [Inject]
        public PlayerModel PlayerModel { get; set; }

        [Inject]
        public HttpCreateAllianceSignal HttpCreateAllianceSignal { get; set; }

        [Inject]
        public HttpLeaveAllianceSignal HttpLeaveAllianceSignal { get; set; }

        [Inject]
        public HttpJoinAllianceSignal HttpJoinAllianceSignal { get; set; }

        [Inject]
        public HttpGetAllianceSignal HttpGetAllianceSignal { get; set; }

        [Inject]
        public HttpMailAllianceSignal HttpMailAllianceSignal { get; set; }

        [Inject]
        public HttpAllianceTopSignal HttpAllianceTopSignal { get; set; }

        [Inject]
        public AllianceUpdatedSignal AllianceUpdatedSignal { get; set; }

        public void CreateAlliance(AllianceInfo allianceInfo)
        {
            if(PlayerModel.Alliance.Info.Id != null)
            {
                Debug.LogError("User already in alliance: " + PlayerModel.Alliance.Info.Id);
                return;
            }

            HttpCreateAllianceSignal.Dispatch(allianceInfo);
        }

        public void LeaveAlliance()
        {
            if (PlayerModel.Alliance.Info.Id == null)
            {
                Debug.LogError("User not part of any alliance");
                return;
            }

            // The local model is reset right after the request is sent, without waiting for a
            // reply; the new model's null Id lets create and join run again.
            HttpLeaveAllianceSignal.Dispatch();

            PlayerModel.Alliance = new AllianceModel();
            AllianceUpdatedSignal.Dispatch();
        }

        public void JoinAlliance(string allianceId)
        {
            if (PlayerModel.Alliance.Info.Id != null)
            {
                Debug.LogError("User already in alliance: " + PlayerModel.Alliance.Info.Id);
                return;
            }

            // Once the server has taken the player in, the alliance is loaded as the player's own.
            HttpJoinAllianceSignal.Dispatch(new MessageJoinAlliance { AllianceId = allianceId, Callback = () => GetAlliance(allianceId, SetAlliance) });
        }

        /// <summary>
        /// The callback travels inside the request message; JoinAlliance uses it to store the
        /// loaded alliance through SetAlliance.
        /// </summary>
        public void GetAlliance(string allianceId, Action<AllianceModel> callback)
        {
            HttpGetAllianceSignal.Dispatch(new MessageGetAlliance { AllianceId = allianceId, Callback = callback });
        }

        public void GetAllianceTop(AllianceTopType topType)
        {
            HttpAllianceTopSignal.Dispatch(topType);
        }

        public void SendMail(string text)
        {
            HttpMailAllianceSignal.Dispatch(text);
        }

        public void UpdateAlliance(JsonData data)
        {
            // Fills the current model in place: the details are overwritten and the members
            // replaced, so existing references to the model see the new data.
            AllianceSerializer.Deserialize(data, PlayerModel.Alliance);
            AllianceUpdatedSignal.Dispatch();
        }

        void SetAlliance(AllianceModel model)
        {
            PlayerModel.Alliance = model;
            AllianceUpdatedSignal.Dispatch();
        }
    }
}
