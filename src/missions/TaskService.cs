/*
 * Factory that turns a task type name, given directly or read from a JSON entry's "type" field,
 * into a new task object tied to the shared mission context. Unknown names log an error and return
 * null. Only construction and context assignment happen here; no task data is loaded.
 */
using LitJson;

namespace jalnemex.strategy.missions {
    public class TaskService {
	    [Inject] public MissionContext Context { get; set; }
	    
        public Task Create (string type) {
            Task task = null;

            switch (type) {
                case "BuildBuilding": task = new BuildBuildingTask(); break;
                case "UpgradeBuilding": task = new UpgradeBuildingTask(); break;
                case "UpgradeBuildingAll": task = new UpgradeBuildingAllTask(); break;
                case "Research": task = new ResearchTask(); break;
                case "TrainTroop": task = new TrainTroopTask(); break;
                case "Boost": task = new BoostTask(); break;
                case "Name": task = new NameTask(); break;
                case "FinishTutorial": task = new FinishTutorialTask(); break;
                case "CompleteMission": task = new CompleteMissionTask(); break;
                case "Vip": task = new VipTask(); break;
                case "SinglePlayerBattle": task = new SinglePlayerBattleTask(); break;
                case "Dialog": task = new DialogTask(); break;
                case "Exploration": task = new ExplorationTask(); break;
                case "FinishSubtasks": task = new FinishSubtasks(); break;
                case "WaitMultiplayerStarted": task = new WaitMultiplayerStartedTask(); break;
                case "AttackTutorial": task = new AttackTutorialTask(); break;
                case "OpenWindow": task = new OpenWindowTask(); break;
                default: UnityEngine.Debug.LogError("Undefined task type: " + type); break;
            }

            // Only a created task gets the context; the null result for an unknown type is
            // returned as it is.
            if (task != null) task.Context = Context;

            return task;
        }

        public Task Create (JsonData data) {
            // Only the type field is read here; the rest of the entry is not used by this method.
            var type = data["type"].ToString();
            return Create(type);
        }

        public void Retain(Task task)
        {
        }
    }
}
