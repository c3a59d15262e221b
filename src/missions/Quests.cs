/*
 * Central quest manager: loads quest definitions from a JSON resource, groups them into categories
 * of subcategories, starts them, and answers UI queries for active, recommended and collectible
 * tasks, icons and rewards. Initialize runs once and delays Start until the tutorial ends if one
 * is running. Exploration subcategories get generated task batches instead, which HandleUpdate
 * regenerates once the daily reset time passes. That reset time comes from the player's explore
 * cache, which also holds the per-subcategory caches and the special-quests seen flag.
 */
using System.Collections.Generic;
using System;
using System.Linq;
using Assets.Scripts.serialization.universal;
using jalnemex.strategy.services;
using jalnemex.strategy.strings;
using LitJson;
using jalnemex.strategy.http;
using jalnemex.strategy.player;
using jalnemex.strategy.currency;
using jalnemex.strategy.scene.site;
using jalnemex.strategy.config;
using jalnemex.strategy.scene.userInterface;
using UnityEngine;
using jalnemex.strategy.experience;
using Random = System.Random;

namespace jalnemex.strategy.missions {
    public class Quests {
        public NeedState NeedState = new NeedState();
        /// <summary>
        /// Time the exploration batches next regenerate: the explore cache's last update plus the
        /// configured interval in hours.
        /// </summary>
        public DateTime DailyResetTime;
	    /// <summary>
	    /// Time left until DailyResetTime, recomputed on every frame signal; zero or negative means
	    /// a reset is due.
	    /// </summary>
	    public TimeSpan TimeUntilDailyReset;
        public Cache Cache = new Cache();

        /// <summary>
        /// Maps each category name to its subcategories and is built by Start from the quest JSON;
        /// the Tutorial and Exploration keys get special handling throughout.
        /// </summary>
        public Dictionary<string, List<TaskSubcategory>> Categories;
        /// <summary>
        /// The Exploration entry of Categories, or null if the data has none; every element is an
        /// ExplorationTaskSubcategory because GetSubcategory creates that type for this category.
        /// </summary>
        public List<TaskSubcategory> ExplorationCategory;
        public bool Loaded;
	
	    public Dictionary<string, string> CategoryIcons = new Dictionary<string, string>();
	    public Dictionary<string, string> CategoryIconBackgrounds = new Dictionary<string, string>();
	    public Dictionary<string, string> SubcategoryIcons = new Dictionary<string, string>();
	    public Dictionary<string, string> SubcategoryIconBackgrounds = new Dictionary<string, string>();
	    public Dictionary<string, string> QuestIcons = new Dictionary<string, string>();

        /// <summary>
        /// Exploration subcategory ids; GetCache, SetCache and GetTabQuestType match the same texts
        /// written as literals.
        /// </summary>
        public const string ExplorationDaily = "Daily";
        public const string ExplorationSpecial = "Special";
        public const string ExplorationVip = "Vip";

	    public string IconBackgroundActive;
        public string SelectedExplorationId;
	
	    /// <summary>
	    /// Set to true in Initialize when no tutorial is running.
	    /// </summary>
	    public bool SpecialQuestPanelActive;
	
        public Action OnDone;
        /// <summary>
        /// Scratch list reused across calls and cleared for each category, so it holds only one
        /// category's candidates at a time.
        /// </summary>
        private List<Task> _tmpList = new List<Task>();

        [Inject] public MissionContext Context { get; set; }
        [Inject] public Missions Missions { get; set; }
        [Inject] public Tutorial Tutorial { get; set; }
        [Inject] public TutorialFinishedSignal TutorialFinishedSignal { get; set; }
        [Inject] public ResourceLoaderService ResourceLoaderService { get; set; }
        [Inject] public PlayerService PlayerService { get; set; }
        [Inject] public HttpService HttpService { get; set; }
        [Inject] public TaskCompletedSignal TaskCompletedSignal { get; set; }
        [Inject] public TaskUpdatedSignal TaskUpdatedSignal { get; set; }
        [Inject] public StartExplorationSignal StartExplorationSignal { get; set; }
        [Inject] public FramePassedSignal FramePassedSignal { get; set; }
        [Inject] public CurrencySetModel CurrencySetModel { get; set; }
        [Inject] public PlayerModel PlayerModel { get; set; }
        [Inject] public NewDailyGeneratedSignal NewDailyGeneratedSignal { get; set; }
	    [Inject] public AtlasHelper AtlasHelper { get; set; }
	    [Inject] public RequestDailyResetSignal RequestDailyReset { get; set; }
        [Inject] public ExperienceSetModel ExperienceSetModel { get; set; }
        [Inject] public config.Config Config { get; set; }

        /// <summary>
        /// Guards Initialize, so the icon dictionaries are filled only once; their Add throws on a
        /// duplicate key.
        /// </summary>
        private bool _started;

        public void Initialize () {
            if (_started) return;
            _started = true;
	        
	        CreateIconConfig();

            // While a tutorial runs, Start waits for TutorialFinishedSignal; otherwise it runs
            // now.
            if (Tutorial.Active) {
                TutorialFinishedSignal.AddListener(HandleTutorialFinished);
            } else {
	            SpecialQuestPanelActive = true;
                Start();
            }
        }

	    private void CreateIconConfig()
	    {
		    IconBackgroundActive = "images/userInterface/Missions/MissionIcons/QuestIcoBgActive";
		    
		    CategoryIcons.Add("Build & Upgrade", "images/userInterface/Missions/MissionIcons/Ico_Robot");
		    CategoryIcons.Add("Research", "images/userInterface/Missions/MissionIcons/Ico_Research");
		    
		    CategoryIconBackgrounds.Add("Build & Upgrade", "images/userInterface/Missions/MissionIcons/QuestIcoBgOrange");
		    CategoryIconBackgrounds.Add("Research", "images/userInterface/Missions/MissionIcons/QuestIcoBgGreen");
		    CategoryIconBackgrounds.Add("Exploration", "images/userInterface/Missions/MissionIcons/QuestIcoBgBlue");
		    
		    SubcategoryIcons.Add(ExplorationSpecial, "images/userInterface/Missions/QuestIconsAlliance/IcoAlliance1");
		    SubcategoryIcons.Add(ExplorationVip, "images/userInterface/Missions/QuestIconsVip/IcoVipRegular");
		    
		    SubcategoryIconBackgrounds.Add(ExplorationSpecial, "images/userInterface/Missions/MissionIcons/QuestIcoBgBlue");
		    SubcategoryIconBackgrounds.Add(ExplorationVip, string.Empty);
		    
		    QuestIcons.Add("1533821967649", "images/userInterface/Missions/MissionIcons/Ico_Gunner");
		    QuestIcons.Add("1533821966643", "images/userInterface/Missions/MissionIcons/Ico_thief");
		    QuestIcons.Add("1533821966102", "images/userInterface/Missions/MissionIcons/Ico_Bomber");
		    QuestIcons.Add("1533821577716", "images/userInterface/Missions/MissionIcons/Ico_Goliath");
		    QuestIcons.Add("1533821966972", "images/userInterface/Missions/MissionIcons/Ico_Air_Bomber");
		    QuestIcons.Add("1533821965314", "images/userInterface/Missions/MissionIcons/Ico_Snipers");
		    
		    // alliance missions icons
		    QuestIcons.Add("1534342056253", "images/userInterface/Missions/QuestIconsAlliance/IcoAlliance1");
		    QuestIcons.Add("1534342078629", "images/userInterface/Missions/QuestIconsAlliance/IcoAlliance2");
		    QuestIcons.Add("1534342092861", "images/userInterface/Missions/QuestIconsAlliance/IcoAlliance3");
		    QuestIcons.Add("1534342118028", "images/userInterface/Missions/QuestIconsAlliance/IcoAlliance4");
		    QuestIcons.Add("1534342142765", "images/userInterface/Missions/QuestIconsAlliance/IcoAlliance5");
		    QuestIcons.Add("1534342157269", "images/userInterface/Missions/QuestIconsAlliance/IcoAlliance6");
		    
		    // VIP missions icons
		    QuestIcons.Add("1534342181205", "images/userInterface/Missions/QuestIconsVip/IcoVipRegular");
		    QuestIcons.Add("1534342182468", "images/userInterface/Missions/QuestIconsVip/IcoVipSpecial");
		    QuestIcons.Add("1534342183053", "images/userInterface/Missions/QuestIconsVip/IcoVipPlatinum");
		    QuestIcons.Add("1534342183477", "images/userInterface/Missions/QuestIconsVip/IcoVipRuby");
		    QuestIcons.Add("1534342183877", "images/userInterface/Missions/QuestIconsVip/IcoVipDiamond");
		    QuestIcons.Add("1534342184437", "images/userInterface/Missions/QuestIconsVip/IcoVipGold");
	    }

	    void Start () {
            // Loaded becomes true only at the end, so a second call after a full load returns here
            // and does not attach the listeners twice.
            if (Loaded) return;
            Loaded = false;

            var json = ResourceLoaderService.LoadFile(ResourceType.Quests);
            var data = JsonMapper.ToObject(json);

		    // Missions state changes are routed to HandleStateUpdate, which refreshes every active
		    // task.
		    Missions.OnStateUpdated = HandleStateUpdate;
            Categories = new Dictionary<string, List<TaskSubcategory>>();

            // Each JSON item goes to its subcategory, and the category list and subcategory are
            // created the first time they are seen, so items sharing category and subcategory ids
            // are added to one subcategory in turn.
            for (var i = 0; i < data.Count; i++) {
                var item = data[i];
                var taskId = item["id"].TryString();
                var categoryId = item["category"].TryString();
                var subcategoryId = item["subcategory"].TryString();
                var category = GetCategory(categoryId);
                var subcategory = GetSubcategory(categoryId, category, subcategoryId);
                subcategory.Add(item);
            }

	        // Example: a last update at 08:00 with a 24-hour interval gives a reset at 08:00 the
	        // next day; if that time has already passed, TimeUntilDailyReset is negative and the
	        // next HandleUpdate regenerates.
	        DailyResetTime = PlayerModel.ExploreCache.LastUpdate.AddHours(Config.General.QuestsDailyResetInterval);
		    TimeUntilDailyReset = DailyResetTime - DateTime.Now;
		    
		    if (Categories.ContainsKey("Exploration"))
		    {
			    ExplorationCategory = Categories["Exploration"];
			    
			    // Exploration batches are generated right away from the configured counts instead
			    // of being started like the other subcategories.
			    for (var i = 0; i < ExplorationCategory.Count; i++)
			    {
			    	ExplorationTaskSubcategory sub = (ExplorationTaskSubcategory)ExplorationCategory[i];
				    GenerateTasks(sub);
			    }
		    }
		    
		    // Regular subcategories start with false, and tutorial ones start afterwards with
		    // true; Exploration is skipped because it was generated above.
		    foreach (var category in Categories) {
			    if (category.Key == "Tutorial") {
				    continue;
			    }
			    
			    if(category.Key == "Exploration")
			    {
				    continue;
			    }

			    var subcategories = category.Value;
			    
			    for (var i = 0; i < subcategories.Count; i++) {
				    subcategories[i].Start(false);
			    }
		    }

		    if(Categories.ContainsKey("Tutorial")) {
			    var tutorials = Categories["Tutorial"];

			    for (var i = 0; i < tutorials.Count; i++) {
				    tutorials[i].Start(true);
			    }
		    }
		    
		    // Dispatched once with null rather than a single task, after everything has started.
		    TaskUpdatedSignal.Dispatch(null);

            // Listeners are attached only after the categories exist, since each handler reads
            // ExplorationCategory or Categories.
            StartExplorationSignal.AddListener(HandleStartExploration);
		    RequestDailyReset.AddListener(ResetDaily);
		    FramePassedSignal.AddListener(HandleUpdate);
            Loaded = true;
	    }

	    /// <summary>
	    /// Runs on each FramePassedSignal: recomputes the time left, lets each exploration
	    /// subcategory update, and once the time reaches zero regenerates every batch and moves the
	    /// reset forward.
	    /// </summary>
	    private void HandleUpdate()
	    {
		    TimeUntilDailyReset = DailyResetTime - DateTime.Now;
		    
		    if (ExplorationCategory != null)
		    {
			    for (var i = 0; i < ExplorationCategory.Count; i++)
			    {
			    	ExplorationTaskSubcategory sub = (ExplorationTaskSubcategory)ExplorationCategory[i];
			    	sub.Update();

				    // Regeneration happens for each subcategory inside the loop, right after its
				    // Update.
				    if (TimeUntilDailyReset.TotalSeconds <= 0)
				    {
					    GenerateTasks(sub);
				    }
			    }
			    
			    // Setting LastUpdate to now pushes DailyResetTime a full interval ahead, so the
			    // reset fires once rather than on every later frame; the special-quest seen flag
			    // is cleared so the popup can show for the new batch.
			    if (TimeUntilDailyReset.TotalSeconds <= 0)
			    {
				    PlayerModel.ExploreCache.LastUpdate = DateTime.Now;
				    DailyResetTime = PlayerModel.ExploreCache.LastUpdate.AddHours(Config.General.QuestsDailyResetInterval);

				    PlayerService.Model.ExploreCache.SpecialQuestSeen = false;

				    NewDailyGeneratedSignal.Dispatch();
			    }
		    }
	    }

	    /// <summary>
	    /// The Special subcategory gets its own configured task count; Daily, Vip and any other id
	    /// use the general exploration count.
	    /// </summary>
	    private void GenerateTasks(ExplorationTaskSubcategory subcategory)
	    {
		    if (subcategory.Id == ExplorationSpecial)
		    {
			    subcategory.GenerateTasks(Config.General.QuestsSpecialTasksCount);
		    }
		    else
		    {
			    subcategory.GenerateTasks(Config.General.QuestsExplorationTasksCount);    
		    }
	    }

	    /// <summary>
	    /// Returns the list for a category id and adds an empty one on first use.
	    /// </summary>
	    private List<TaskSubcategory> GetCategory(string categoryId) {
            if (Categories.ContainsKey(categoryId)) return Categories[categoryId];

            var category = new List<TaskSubcategory>();
            Categories.Add(categoryId, category);
            
		    return category;
        }

        /// <summary>
        /// Searches the category by id in order. A new subcategory is set up with the shared
        /// context, reports completion to SubcategoryCompleted and is appended. Exploration gets
        /// the ExplorationTaskSubcategory type, which the casts elsewhere rely on.
        /// </summary>
        private TaskSubcategory GetSubcategory(string categoryName, List<TaskSubcategory> category, string subcategoryId) {
            for (var i = 0; i < category.Count; i++) {
                var existing = category[i];
                if (existing.Id == subcategoryId) return existing;
            }

	        TaskSubcategory subcategory = categoryName == "Exploration" ? new ExplorationTaskSubcategory() : new TaskSubcategory();

	        subcategory.Setup(Context, subcategoryId);
            subcategory.OnDone = SubcategoryCompleted;

            category.Add(subcategory);

		    return subcategory;
        }

        /// <summary>
        /// Appends each subcategory's active task for the given category and sorts them by
        /// ascending difficulty. Tutorial yields nothing, and an id missing from Categories makes
        /// the indexer throw KeyNotFoundException.
        /// </summary>
        public void GetActiveTasks (string category, List<Task> tasks) {
            if (category == "Tutorial") {
                return;
            }

            var list = Categories[category];
            
            for(int i = 0; i < list.Count; i++) {
                var subcategory = list[i];
                if (subcategory.ActiveTask != null) tasks.Add(subcategory.ActiveTask);
            }
            
            // The sort covers the whole list, including any entries the caller added first.
            tasks.Sort(delegate(Task a, Task b) {
                return a.Difficulty - b.Difficulty;
            });
        }

	    public ExplorationTaskSubcategory GetExploration(string explorationSubcategoryId)
	    {
	    	// Returns null when no exploration data was loaded or when no subcategory has the id.
	    	if (ExplorationCategory == null) return null;

		    for(int i = 0; i < ExplorationCategory.Count; i++)
		    {
		    	ExplorationTaskSubcategory subcategory = (ExplorationTaskSubcategory)ExplorationCategory[i];
		    	if (subcategory.Id == explorationSubcategoryId) return subcategory;
		    }
            
		    return null;
	    }

	    public List<Task> GetExplorationTasks(string explorationSubcategoryId)
	    {
	    	var subcategory = GetExploration(explorationSubcategoryId);

		    return subcategory != null ? subcategory.ActiveTasks : null;
	    }

	    public int GetExplorationTasksCount(string explorationSubcategoryId)
	    {
		    var tasks = GetExplorationTasks(explorationSubcategoryId);

		    if (tasks != null)
		    {
			    var count = 0;
			    
			    for(var i = 0; i < tasks.Count; i++)
			    {
			    	ExplorationTask task = (ExplorationTask)tasks[i];
				    // Counts tasks that are neither collectable nor started; an EndTime equal to
				    // the default DateTime is treated as not running. Example: three tasks, one
				    // collectable and one with an end time set, give 1.
				    if (!task.Collectable && task.EndTime == new DateTime()) {
					    count++;
		    		}
			    }
			    
			    return count;
		    }
		    
		    return 0;
	    }
	    
	    /// <summary>
	    /// Counts the subcategory's tasks that are ready to collect; gives 0 for an unknown
	    /// subcategory.
	    /// </summary>
	    public int GetExplorationTasksCompletedCount(string explorationSubcategoryId)
	    {
		    var count = 0;
		    
		    var tasks = GetExplorationTasks(explorationSubcategoryId);
		    if (tasks != null)
		    {
			    for(int i = 0; i < tasks.Count; i++)
			    {
				    var task = tasks[i];
				    if (task.Collectable)
				    {
					    count++;
				    }
			    }
		    }
		    
		    return count;
	    }

        /// <summary>
        /// Appends collectible tasks from every non-tutorial category, Exploration included,
        /// without sorting.
        /// </summary>
        public void GetCollectibleTasks (List<Task> tasks) {
            foreach (var category in Categories) {
                if (category.Key == "Tutorial") {
                    continue;
                }

                var list = category.Value;

                for(int i = 0; i < list.Count; i++) {
                    var subcategory = list[i];
                    tasks.AddRange(subcategory.TasksCollectible);
                }
            }
	    }

	    public bool HaveCollectibleTasks() {
		    return GetCollectibleCount() > 0;
        }

        /// <summary>
        /// Picks the easiest idle (not in progress) active tasks from each regular category. With
        /// one regular category it takes up to three. With two, the first category processed adds
        /// two when the caller's list is still empty and it has at least two candidates; every
        /// other case adds one. Example: two categories with four and three idle tasks give 2 + 1 =
        /// 3 tasks.
        /// </summary>
        public void GetRecommendedTasks (List<Task> tasks) {
            foreach (var category in Categories) {
                if (category.Key == "Tutorial") {
                    continue;
                }
                
                if(category.Key == "Exploration") {
                    continue;
                }

                _tmpList.Clear();
                
                var list = category.Value;

                for(int i = 0; i < list.Count; i++) {
                    var subcategory = list[i];
	                if (subcategory.ActiveTask != null  && !subcategory.ActiveTask.InProgress()) {
		                _tmpList.Add(subcategory.ActiveTask);
	                }
                }
	            _tmpList.Sort(delegate(Task a, Task b) {
		            return a.Difficulty - b.Difficulty;
	            });

	            if (_tmpList.Count > 0) {
		            // Number of regular categories, that is, all except Tutorial and Exploration.
		            var count = Categories.Count;
		            
		            if (Categories.ContainsKey("Tutorial")) 
		            	count--;
		            
		            if (Categories.ContainsKey("Exploration")) 
		            	count--;
		            
		            if (count == 1) {
			            for (int i = Math.Min(_tmpList.Count, 3), k = 0; k < i; k++) {tasks.Add(_tmpList[k]);}
		            } else if (count == 2 && tasks.Count == 0 && _tmpList.Count > 1) {
			            tasks.Add(_tmpList[0]);
			            tasks.Add(_tmpList[1]);
		            } else {
			            tasks.Add(_tmpList[0]);
		            }
	            }
	        }
	        
	        // The final sort merges the picks from all categories by difficulty.
	        tasks.Sort(delegate(Task a, Task b) {
		        return a.Difficulty - b.Difficulty;
	        });
        }

	    /// <summary>
	    /// Sums collectible tasks across non-tutorial categories; HaveCollectibleTasks checks
	    /// whether this is above zero.
	    /// </summary>
	    public int GetCollectibleCount() {
		    var count = 0;

		    foreach (var category in Categories) {
			    if (category.Key == "Tutorial") {
				    continue;
			    }
			    
			    var list = category.Value;
			    
			    for(int i = 0; i < list.Count; i++) {
				    var subcategory = list[i];
				    var tasks = subcategory.TasksCollectible;
				    count += tasks.Count;
			    }
		    }
		    
		    return count;
        }

        private void HandleTutorialFinished () {
            Start();
        }

        private void SubcategoryCompleted (TaskSubcategory subcategory) {
            Debug.Log("Completed: " + subcategory.Id);
        }

        /// <summary>
        /// Tutorial listeners are notified first; then the active task of every subcategory,
        /// tutorials included, reacts to the new state.
        /// </summary>
        private void HandleStateUpdate() {
            Context.TutorialStateChangedSignal.Dispatch();

            foreach (var category in Categories) {
                var list = category.Value;

                for (int i = 0; i < list.Count; i++) {
                    var subcategory = list[i];

                    if (subcategory.ActiveTask != null) {
                        subcategory.ActiveTask.StateUpdated();
                    }
                }
            }
        }

        /// <summary>
        /// Records the task id on the player model and sends an update_player request; IsTaskDone
        /// reads the same collection.
        /// </summary>
        public void TaskCompleted(string id) {
            PlayerService.Model.TasksCompleted.Add(id);
            HttpService.Request("update_player");
        }

        public bool IsTaskDone(string id) {
            return PlayerService.Model.TasksCompleted.Contains(id);
        }

        public ExplorationTask GetActiveExplorationTask(string explorationSubcategoryId)
        {
        	var subcategory = GetExploration(explorationSubcategoryId);

        	return subcategory != null ? (ExplorationTask)subcategory.ActiveTask : null;
        }
	    
        /// <summary>
        /// Hands the started task to the exploration subcategory named by its Subcategory field,
        /// which activates it.
        /// </summary>
        private void HandleStartExploration(Task task)
        {
	        ExplorationTaskSubcategory subcategory = GetExploration(task.Subcategory);
	        subcategory.Activate((ExplorationTask)task);
        }

	    /// <summary>
	    /// Builds one display entry per reward currency, with the amount raised by the level bonus
	    /// from RewardBonus.
	    /// </summary>
	    public List<MissionRewardData> CreateRewardList(Task task, bool shortName = false) 
	    {
		    var rewards = new List<MissionRewardData>();
		    Dictionary<CurrencyType, int> tr = task.Rewards;
		    foreach (var r in tr) 
		    {
			    rewards.Add(new MissionRewardData
			    {
				    Name = CurrencySetModel.GetCurrencyName(r.Key, shortName),
				    Icon = CurrencySetModel.GetIcon(r.Key, false),
				    Type = r.Key,
				    Amount = r.Value + RewardBonus(r.Value)
			    });
		    }

		    return rewards;
	    }

	    /// <summary>
	    /// Checks QuestIcons by task id first, then CategoryIcons, also by task id; with no match
	    /// the result is an empty path.
	    /// </summary>
	    public string GetIconPath(Task task) 
	    {
		    if (QuestIcons.ContainsKey(task.Id))
		    {
			    return QuestIcons[task.Id];
		    }
		    
		    if (CategoryIcons.ContainsKey(task.Id))
		    {
			    return CategoryIcons[task.Id];
		    }
		    
			return string.Empty;
	    }

	    /// <summary>
	    /// Example: at level 3 with a configured modifier of 0.1 this gives about 0.2; at level 1
	    /// it gives 0, so there is no bonus.
	    /// </summary>
	    public float RewardModifier()
	    {
		    return (ExperienceSetModel.Level - 1) * Config.General.QuestsRewardModifier;
	    }

	    /// <summary>
	    /// The cast truncates toward zero: 100 at a 0.2 modifier adds 20, while 4 at 0.2 adds
	    /// (int)0.8 = 0.
	    /// </summary>
	    public int RewardBonus(int value)
	    {
		    return (int)(value * RewardModifier());
	    }

	    /// <summary>
	    /// Stores the list in the player's explore cache field that matches the id; any other id is
	    /// ignored.
	    /// </summary>
	    public void SetCache(string subcategoryId, List<ExploreTaskCache> newCache)
	    {
		    PlayerModel playerModel = Context.PlayerService.Model;
		    
		    switch (subcategoryId)
		    {
			    case "Daily":
				    playerModel.ExploreCache.Daily = newCache;
				    break;
			    case "Special":
				    playerModel.ExploreCache.Special = newCache;
				    break;
			    case "Vip":
			    	playerModel.ExploreCache.Vip = newCache;
				    break;
		    }
	    }

	    /// <summary>
	    /// Reads the cache list for Daily, Special or Vip; any other id gives null.
	    /// </summary>
	    public List<ExploreTaskCache> GetCache(string subcategoryId)
	    {
		    PlayerModel playerModel = Context.PlayerService.Model;
		    
		    switch (subcategoryId)
		    {
			    case "Daily":
				    return playerModel.ExploreCache.Daily;
			    case "Special":
				    return playerModel.ExploreCache.Special;
			    case "Vip":
				    return playerModel.ExploreCache.Vip;
		    }
		    return null;
	    }

	    /// <summary>
	    /// Forces a daily reset on request: regenerates every exploration batch, restarts the
	    /// interval from now and signals the new batch.
	    /// </summary>
	    public void ResetDaily()
	    {
		    TimeUntilDailyReset = TimeSpan.Zero;
		    
		    for (var i = 0; i < ExplorationCategory.Count; i++)
		    {
			    ExplorationTaskSubcategory sub = (ExplorationTaskSubcategory)ExplorationCategory[i];
			    GenerateTasks(sub);
		    }
		    
		    PlayerModel.ExploreCache.LastUpdate = DateTime.Now;
		    DailyResetTime = PlayerModel.ExploreCache.LastUpdate.AddHours(Config.General.QuestsDailyResetInterval);
		    TimeUntilDailyReset = DailyResetTime - DateTime.Now;
		    
		    NewDailyGeneratedSignal.Dispatch();
	    }

	    /// <summary>
	    /// Maps the selected exploration tab to a quest type; null or any other id gives General.
	    /// </summary>
	    public QuestType GetTabQuestType()
	    {
		    switch (SelectedExplorationId)
		    {
			    case "Daily":
				    return QuestType.Daily;
			    case "Special":
				    return QuestType.Special;
			    case "Vip":
				    return QuestType.Vip;
		    }
		    
		    return QuestType.General;
	    }

	    /// <summary>
	    /// Opens the missions screen on the given tab unless the special-quests popup is open
	    /// behind another popup; if it is the current popup, the screen still opens.
	    /// </summary>
	    public void OpenMissionScreen(MissionTabType tab)
	    {
		    if (!Context.UIData.ActivePopups.Contains(UserInterfaceStateType.SpecialQuests) || Context.UIData.CurrentPopup == UserInterfaceStateType.SpecialQuests)
		    {
			    Context.Selection.SelectedQuestTab = tab;
			    Context.UIController.Show(UserInterfaceStateType.Missions);   
		    }
	    }

	    /// <summary>
	    /// Shows the special-quests popup at most once per daily period. It is skipped during the
	    /// tutorial, within the configured number of seconds after the application model was
	    /// created, when Special has an empty task list, or when it was already seen. A due reset
	    /// clears the seen flag first, and a null list (no Special subcategory) does not block the
	    /// popup.
	    /// </summary>
	    public void OpenSpecialQuestsPopup()
	    {
		    if (this.Tutorial.Active) return;

		    double secondsFromStart = (DateTime.Now - Context.ApplicationModel.CreatedTime).TotalSeconds;
		    if (secondsFromStart <= Config.General.SpecialQuestPopupTimeoutSeconds) return;
		    
		    if (TimeUntilDailyReset.TotalSeconds <= 0)
		    {
			    PlayerService.Model.ExploreCache.SpecialQuestSeen = false;
		    }

		    var tasks =  GetExplorationTasks(ExplorationSpecial);
		    if (tasks != null && tasks.Count == 0) return;
		    
		    if(PlayerModel.ExploreCache.SpecialQuestSeen) return;
		    
		    Context.UIController.Show(UserInterfaceStateType.SpecialQuests);
		    PlayerService.Model.ExploreCache.SpecialQuestSeen = true;
	    }
    }

    public class ExplorationTaskFinishedSignal : strange.extensions.signal.impl.Signal<ExplorationTask> {}
}
