/*
 * Gathers shield data in one model: shield and penalty tables from config repositories, per-type
 * purchase records read from a text resource, and the current shield loaded from JSON. Initialize
 * must run once after injection. It fills these in order and then builds the state machine that
 * ExecuteShieldStateTransition drives. A transition copies the stored state into the machine,
 * fires the command and writes the result back onto ShieldInstance. The description and purchase
 * lookups return null for absent keys instead of throwing.
 */
using jalnemex.core.extensions;
using jalnemex.finiteStateMachine;
using jalnemex.strategy.entity;
using jalnemex.strategy.services;
using jalnemex.strategy.strings;
using LitJson;
using System.Collections.Generic;
using System.Linq;

namespace jalnemex.strategy.shield {
    public class ShieldSetModel {
        #region api

        /// <summary>
        /// Empty collections keep the lookup methods usable before Initialize runs. The award list
        /// is not filled anywhere in this class.
        /// </summary>
        public ShieldSetModel() {
            // initialize shields
            ShieldDescriptions = new Dictionary<ShieldType, ShieldImmutableModel>();
            ShieldAwardDescriptions = new List<ShieldAwardImmutableModel>();
            ShieldPenaltyDescriptions = new Dictionary<ShieldStateType, ShieldPenaltyImmutableModel>();
        }

        [Inject]
        public CSVFileParserService CSVFileParserService { get; set; }

        [Inject]
        public ResourceLoaderService ResourceLoaderService { get; set; }

        [Inject]
        public EnumParser EnumParser { get; set; }

        [Inject]
        public jalnemex.core.repositories.IComponentRepository<ShieldImmutableModel, ShieldType> ShieldConfigs { get; set; }

        [Inject]
        public jalnemex.core.repositories.IComponentRepository<ShieldPenaltyImmutableModel, ShieldStateType> ShieldPenaltyConfigs { get; set; }

        public void Initialize() {
            SelectedShieldType = ShieldType.None;
            // The shield table is a config loaded into its repository (configs/ShieldImmutableModel).
            ShieldDescriptions = ShieldConfigs.Items().ToDictionary(x => x.Type);
            ShieldPenaltyDescriptions = ShieldPenaltyConfigs.Items().ToDictionary(x => x.StateType);

            var dataList = CSVFileParserService.GetRowDataListFromDataString(ResourceLoaderService.LoadFile(ResourceType.ShieldPurchaseModels), false);
            ParseShieldPurchaseInstances(dataList);
            LoadShieldModel();
            // The state machine is built last. ExecuteShieldStateTransition, and
            // ResetShieldInstance through it, need it to exist, so they must wait until Initialize
            // returns.
            InitialiseShieldStateMachine();
        }

        #endregion api

        #region model

        public List<ShieldAwardImmutableModel> ShieldAwardDescriptions;
        public Dictionary<ShieldType, ShieldImmutableModel> ShieldDescriptions;
        public Dictionary<ShieldStateType, ShieldPenaltyImmutableModel> ShieldPenaltyDescriptions;

        private ShieldFiniteStateMachine _shieldStateMachine;
        public ShieldType SelectedShieldType;

        public ShieldMutableModel ShieldInstance;
        public Dictionary<ShieldType, ShieldPurchaseMutableModel> ShieldPurchaseInstance;

        /// <summary>
        /// Each undirected transition registers a command in both directions. None goes to Guard by
        /// ToGuard and back by ToNone, None goes to Shield by ToShield and back by ToNone, and
        /// Guard goes to Shield by ToShield and back by ToGuard.
        /// </summary>
        private void InitialiseShieldStateMachine() {
            _shieldStateMachine = new ShieldFiniteStateMachine();

            _shieldStateMachine.CreateUndirectedTransition
                (ShieldStateType.None, ShieldCommandType.ToGuard, ShieldStateType.Guard, ShieldCommandType.ToNone);

            _shieldStateMachine.CreateUndirectedTransition
                (ShieldStateType.None, ShieldCommandType.ToShield, ShieldStateType.Shield, ShieldCommandType.ToNone);

            _shieldStateMachine.CreateUndirectedTransition
                (ShieldStateType.Guard, ShieldCommandType.ToShield, ShieldStateType.Shield, ShieldCommandType.ToGuard);
        }

        public void ExecuteShieldStateTransition(ShieldCommandType shieldCommandType) {
            if (ShieldInstance != null) {
                // The machine is reseeded from the stored state on every call, because
                // ShieldInstance can be replaced between calls. With no instance, the command is
                // ignored.
                _shieldStateMachine.Initialize(ShieldInstance.ShieldStateType);
                _shieldStateMachine.ExecuteTransition(shieldCommandType);
                ShieldInstance.ShieldStateType = _shieldStateMachine.State;
            }
        }

        private void LoadShieldModel() {
            var loadedFileText = ResourceLoaderService.LoadFile(ResourceType.ShieldModel);
            // Empty text leaves ShieldInstance unchanged, which is null on first load.
            // IsShieldActive therefore needs an instance assigned by LoadDefaultShieldModel or
            // other code first.
            if (!loadedFileText.IsNullOrEmpty()) {
                ShieldInstance = ParseFromText(loadedFileText);
            }
        }

        public ShieldMutableModel ParseFromText(string loadedFileText) {
            ShieldMutableModel instance = null;
            if (!loadedFileText.IsNullOrEmpty()) {
                var jsonData = JsonMapper.ToObject(loadedFileText);
                instance = new ShieldMutableModelSerializer().Deserialize(jsonData);
            }
            return instance;
        }

        public void LoadDefaultShieldModel() {
            var loadedFileText = ResourceLoaderService.LoadFile(ResourceType.ShieldDefaultModel);
            var deserializedShieldModelInstance = ParseFromText(loadedFileText);

            // The stored timestamp is overwritten: the default shield starts now and lasts its
            // configured duration. For example, DurationTimeInHours 24 makes it expire 24 hours
            // after this call.
            deserializedShieldModelInstance.AvailabilityTimeStamp =
                System.DateTime.Now.AddHours(deserializedShieldModelInstance.DurationTimeInHours);

            ShieldInstance = deserializedShieldModelInstance;
        }

        private void ParseShieldPurchaseInstances(List<string[]> list) {
            ShieldPurchaseInstance = new Dictionary<ShieldType, ShieldPurchaseMutableModel>();
            ShieldPurchaseMutableModel instance;

            foreach (var entry in list) {
                instance = new ShieldPurchaseMutableModel(entry, EnumParser);
                // Dictionary.Add throws on a repeated shield type, so the purchase resource may
                // hold at most one row per type.
                ShieldPurchaseInstance.Add(instance.ShieldType, instance);
            }
        }

        public void AddShieldPurchase(ShieldPurchaseMutableModel purchaseModel) {
            // Add throws on a duplicate here too, so any existing record for that type must be
            // removed with RemoveShieldPurchase first.
            ShieldPurchaseInstance.Add(purchaseModel.ShieldType, purchaseModel);
        }

        public void RemoveShieldPurchase(ShieldType shieldType) {
            if (ShieldPurchaseInstance.ContainsKey(shieldType)) {
                ShieldPurchaseInstance.Remove(shieldType);
            }
        }

        public ShieldImmutableModel GetShieldDescriptionByType(ShieldType shieldType) {
            return ShieldDescriptions.ContainsKey(shieldType) ? ShieldDescriptions[shieldType] : null;
        }

        public ShieldPenaltyImmutableModel GetShieldPenaltyDescriptionByState(ShieldStateType shieldStateType) {
            return ShieldPenaltyDescriptions.ContainsKey(shieldStateType) ? ShieldPenaltyDescriptions[shieldStateType] : null;
        }

        /// <summary>
        /// Chooses the award with the largest DestructionAmount among awards whose ArmyThreshold is
        /// strictly below armyDeployed and whose DestructionAmount does not exceed destructionPart.
        /// Because of &gt;=, ties go to the later entry. Example with awards (10, 0.4) and (10,
        /// 0.7): destructionPart 0.8 and armyDeployed 20 pick 0.7, destructionPart 0.5 picks 0.4,
        /// and armyDeployed 10 picks none and returns null.
        /// </summary>
        public ShieldAwardImmutableModel GetShieldAwardDescription(float destructionPart, float armyDeployed) {
            ShieldAwardImmutableModel result = null;
            float selectedDestructionThreshold = 0;

            foreach (ShieldAwardImmutableModel shieldAwardModel in ShieldAwardDescriptions) {
                if (armyDeployed > shieldAwardModel.ArmyThreshold 
                    && destructionPart >= shieldAwardModel.DestructionAmount 
                    && shieldAwardModel.DestructionAmount >= selectedDestructionThreshold)
                {
                    selectedDestructionThreshold = shieldAwardModel.DestructionAmount;
                    result = shieldAwardModel;
                }
            }

            return result;
        }

        public ShieldPurchaseMutableModel GetShieldPurchaseModelByType(ShieldType shieldType) {
            return ShieldPurchaseInstance.ContainsKey(shieldType) ? ShieldPurchaseInstance[shieldType] : null;
        }

        #endregion model

        #region extended queries

        public bool IsShieldActive() {
            // Any state other than None counts as active, Guard as well as Shield. ShieldInstance
            // must be set or this throws.
            return ShieldInstance.ShieldStateType != ShieldStateType.None;
        }

        public IEnumerable<ShieldImmutableModel> GetPurchasableShieldDescriptions() {
            // Returns only configs flagged AvailableForPurchase, as a deferred query over the
            // current dictionary.
            return ShieldDescriptions.Values.Where(x => x.AvailableForPurchase);
        }

        #endregion extended queries

        #region extended commands

        public void ResetShieldInstance(ShieldCommandType command) {
            if (ShieldInstance != null) {
                // Resetting moves the timestamp to now, so TimeLeft becomes zero, and clears the
                // attack count before the command changes the state.
                ShieldInstance.ResetShield();
                ExecuteShieldStateTransition(command);
            }
        }

        #endregion extended commands
    }
}
