/*
 * Builds a subtask object from a JSON entry by its "type" string, then attaches the shared mission
 * context and has it load its own data. Unknown types log an error and give null, so callers have
 * to handle a null result.
 */
namespace jalnemex.strategy.missions {
    public class SubtaskService {
	    [Inject]public MissionContext Context { get; set; }

        public Subtask LoadSubtask (Task task, LitJson.JsonData data, bool auto = false) {
            // The type text is matched exactly, case included, against the names below.
            var typeName = data["type"].ToString();
            Subtask subtask = null;

            switch (typeName) {
                case "Dialog": subtask = new DialogSubtask(); break;
                case "Hint": subtask = new HintSubtask(); break;
                case "EntityMenu": subtask = new EntityMenuSubtask(); break;
                case "TroopsHint": subtask = new TroopsHintSubtask(); break;
                case "Placement": subtask = new PlacementSubtask(); break;
                case "FinishBuilding": subtask = new FinishBuildingSubtask(); break;
                case "Upgrade": subtask = new UpgradeSubtask(); break;
                case "Select": subtask = new SelectSubtask(); break;
                case "UpgradeMenu": subtask = new UpgradeMenuSubtask(); break;
                case "Name": subtask = new NameSubtask(); break;
                case "SpawnTroops": subtask = new SpawnTroopsSubtask(); break;
                case "WaitHqLevel": subtask = new WaitHqLevelSubtask(); break;
                case "WaitMissionDone": subtask = new WaitMissionDoneSubtask(); break;
                case "HintMissions": subtask = new HintMissionsSubtask(); break;
                case "HintVipSubscription": subtask = new HintVipSubscriptionSubtask(); break;
                case "HintMissionCollect": subtask = new HintMissionCollectSubtask(); break;
                case "WaitVipPoints": subtask = new WaitVipPointsSubtask(); break;
                case "WaitLevelDone": subtask = new WaitLevelDoneSubtask(); break;
                case "HintDaily": subtask = new HintDailySubtask(); break;
                case "HintAttack": subtask = new HintAttackSubtask(); break;
                case "WaitBuildingLevel": subtask = new WaitBuildingLevelSubtask(); break;
                // An unmatched type leaves subtask null and skips the setup below.
                default: UnityEngine.Debug.LogError("Undefined subtask type: " + typeName); break;
            }

            if (subtask != null) {
                // Context is assigned before Load so it is already set while the subtask loads;
                // the owning task and the auto flag are passed through unchanged.
                subtask.Context = Context;
                subtask.Load(task, data, auto);
            }

            return subtask;
        }
    }
}
