/*
 * Base class for mission tasks. Load reads the task JSON and its rewards, resets subtask state,
 * and then calls the subclass Setup. Start registers subclass listeners and picks the active
 * subtask from the "subtasks" array. Each subtask then drives progress through its OnDone and
 * OnCheckNext callbacks, which move _subtaskId forward or search around it. End stops the active
 * subtask and unregisters, and Collect pays the rewards once. Load must come before Start, because
 * the subtask search reads _subtasks and _cache.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.serialization.universal;
using jalnemex.strategy.currency;
using LitJson;
using UnityEngine;

namespace jalnemex.strategy.missions
{
    public abstract class Task
    {
        public MissionContext Context;
        /// <summary>
        /// Subclasses invoke this when the task completes. Load sets it to null, so the owner has
        /// to assign it after each Load.
        /// </summary>
        public System.Action<Task> OnDone;
        /// <summary>
        /// Invoked by Collect after all rewards have been paid.
        /// </summary>
        public System.Action<Task> OnCollect;

        public string Id;
        public string Category;
        public string Subcategory;
        /// <summary>
        /// Cleared and refilled only when the loaded data has a "rewards" key. Otherwise, entries
        /// from an earlier Load remain.
        /// </summary>
        public Dictionary<CurrencyType, int> Rewards = new Dictionary<CurrencyType, int>();
        public string Name;
        public string Description;
        /// <summary>
        /// Load resets this to false. Collect pays only while it is true and clears it first, so
        /// one true setting pays the rewards at most once.
        /// </summary>
        public bool Collectable;
        public int Difficulty;

        /// <summary>
        /// Holds one dialog-done flag per subtask, indexed by _subtaskId and sized at Load.
        /// </summary>
        protected TutorialTaskCache _cache;
        protected JsonData _data;
        protected JsonData _subtasks;
        protected Subtask _subtask;
        /// <summary>
        /// Index in _subtasks of the active or most recently active subtask.
        /// </summary>
        protected int _subtaskId;
        /// <summary>
        /// Passed to every LoadSubtask call for this run.
        /// </summary>
        protected bool _auto;

        public abstract void Setup();
        public abstract void Register();
        public abstract void Unregister();
        public abstract bool IsCompleted();

        public Subtask GetSubtask()
        {
            return _subtask;
        }

        public void Load(JsonData data)
        {
            _data = data;
            // The data must contain "subtasks". The cache array length is tied to its count here.
            _subtasks = data["subtasks"];
            _subtask = null;
            _subtaskId = 0;
            _cache = new TutorialTaskCache();
            _cache.SubtaskDialogComplete = new bool[_subtasks.Count];

            OnDone = null;

            var keys = data.Keys;

            Id = keys.Contains("id") ? data["id"].ToString() : null;
            Category = keys.Contains("category") ? data["category"].ToString() : null;
            Subcategory = keys.Contains("subcategory") ? data["subcategory"].ToString() : null;
            Name = keys.Contains("name") ? data["name"].ToString() : null;
            Description = keys.Contains("description") ? data["description"].ToString() : null;
            Collectable = false;
            Difficulty = keys.Contains("difficulty") ? data["difficulty"].TryInt(0) : 0;

            if (keys.Contains("rewards"))
            {
                Rewards.Clear();
                LoadRewards();
            }

            // Setup runs last, so subclasses can read _data and the fields filled above.
            Setup();
        }

        private void LoadRewards()
        {
            JsonData rewards = _data["rewards"];
            
            for (int i = 0; i < rewards.Count; ++i)
            {
                JsonData reward = rewards[i];
                
                // Matching ignores case. An unknown currency name throws from Enum.Parse.
                CurrencyType key = (CurrencyType) System.Enum.Parse(typeof(CurrencyType), reward["key"].ToString(), true);
                int value = reward["value"].TryInt(0);
                // On duplicate keys the first entry wins. Example: Ruby 5 followed by Ruby 10
                // keeps 5.
                if (!Rewards.ContainsKey(key))
                {
                    Rewards.Add(key, value);
                }
            }
        }

        public virtual void Start(bool auto = false)
        {
            _auto = auto;

            // Listeners are in place before the first subtask starts.
            Register();
            FindSubtask();
        }

        public void End()
        {
            if (_subtask != null)
            {
				_subtask.End();
                _subtask = null;
                // The entity selection is cleared only when a subtask was active.
                Context.DeselectSelectedEntitySignal.Dispatch();
            }

            if (_subtasks != null)
            {
                // Replacing the list with an empty array makes later searches find no subtask. A
                // subsequent FindSubtask then invokes OnDone only if IsCompleted is true.
                _subtasks = new JsonData();
                _subtasks.SetJsonType(JsonType.Array);
            }

            Unregister();
        }

        public virtual void Finished()
        {
        }

        public virtual void StateUpdated()
        {
            // Dispatched on every state update, before the subtask search.
            Context.TutorialStateChangedSignal.Dispatch();
            
            if (_subtask == null)
            {
                // An active subtask is kept; a search happens only when none is running.
                FindSubtask();
            }
        }

        public virtual void OnSubtasksDone()
        {
        }

        public void FindSubtask()
        {
            Subtask subtask = null;
            int subtaskId = 0;
            bool skipStep = false;

            // Scans from last to first, so the latest subtask that can complete wins. Example: of
            // steps 0 to 4, if steps 1 and 3 can complete, step 3 is picked.
            for (int i = _subtasks.Count - 1; i >= 0; i--)
            {
                JsonData data = _subtasks[i];

                Subtask sub = Context.SubtaskService.LoadSubtask(this, data, _auto);

                if (sub.CanComplete())
                {
                    subtask = sub;
                    subtaskId = i;
                    break;
                }
            }

            if (subtask == null)
            {
                if (_subtasks.Count == 0 && IsCompleted())    // Completed state, tasks no longer subscribed to their subtasks should end
                {
                    // The null-conditional call covers an unassigned OnDone.
                    OnDone?.Invoke(this);
                }
                else if (skipStep)
                {
                    for (int i = 0; i < _subtasks.Count; i++)
                    {
                        JsonData data = _subtasks[i];
                        string type = data["type"].ToString();
                        if (type != "Dialog")
                        {
                            continue;
                        }

                        Subtask sub = Context.SubtaskService.LoadSubtask(this, data, _auto);

                        if (sub.CanComplete())
                        {
                            subtask = sub;
                            subtaskId = i;
                            break;
                        }
                    }
                }
            }

            if (subtask == null)
            {
                /// preferring previous steps instead of next because previous one are highlight
                /// in one task, we pass few dialogs and then order to tap highlighted entity
                /// if we use next step and have more advanced entities on board then highlight will highlight
                /// advanced entity instead of original.
                /// If some one will add a task where we complete something for advanced entity we can add additional variable
                /// to control flow
                return;
            }

            // we can complete subtask so we take all dialogs BEFORE this subtasks
            // we need to show them
            for (int i = subtaskId - 1; i >= 0; i--)
            {
                JsonData data = _subtasks[i];
                string type = data["type"].ToString();
                if (type != "Dialog")
                {
                    // Only the unbroken run of Dialog entries directly before the picked step is
                    // checked, stopping at the first non-Dialog. Example: types Build, Dialog,
                    // Dialog, Tap with Tap picked checks steps 2 and 1 and stops at step 0.
                    break;
                }

                Subtask sub = Context.SubtaskService.LoadSubtask(this, data, _auto);
                
                if (sub.CanComplete())
                {
                    // There is no break here, so the earliest completable dialog in the run is
                    // kept. In the example, if both dialogs can complete, step 1 starts.
                    subtask = sub;
                    subtaskId = i;
                }
            }

            _subtaskId = subtaskId;
            _subtask = subtask;

            // Wires the chain, so finishing this subtask advances and a check-next request
            // re-searches.
            _subtask.OnDone = NextSubtask;
            _subtask.OnCheckNext = HandleSubtaskCheckNext;
            _subtask.Start(true);
        }

        private void NextSubtask()
        {
            // Ends the finished subtask before loading the next one.
            if (_subtask != null)
            {
                _subtask.End();
                _subtask = null;
            }

            // Moves strictly forward from the finished step.
            _subtaskId++;
            if (_subtaskId >= _subtasks.Count)
            {
                // Past the last step the task calls the Finished hook rather than OnDone;
                // subclasses decide what completion means.
                Finished();
                return;
            }

            JsonData data = _subtasks[_subtaskId];

            Subtask sub = Context.SubtaskService.LoadSubtask(this, data, _auto);

            if (!sub.CanComplete())
            {
                // Steps that cannot complete are skipped by recursing, so the chain can pass
                // several steps in one call.
                NextSubtask();
                return;
            }

            _subtask = sub;
            _subtask.OnDone = NextSubtask;
            _subtask.OnCheckNext = HandleSubtaskCheckNext;
            _subtask.Start(true);
        }

        // first we need to check next step
        // if next step can complete, then take it
        // if next step cannot complete, take previous step
        // if previous step cannot complete, take a later one
        private void HandleSubtaskCheckNext()
        {
            if (_subtask != null)
            {
                _subtask.End();
                _subtask = null;
            }

            // True only when the immediate next step is taken. It is passed to Start, unlike the
            // fixed true used elsewhere.
            bool skipStep = false;
	
            // Example with 5 steps and step 2 active: try 3 first.
            if (_subtaskId + 1 < _subtasks.Count)
            {
                JsonData data = _subtasks[_subtaskId + 1];
                Subtask sub = Context.SubtaskService.LoadSubtask(this, data, _auto);
                if (sub.CanComplete())
                {
                    _subtaskId++;
                    _subtask = sub;
                    skipStep = true;
                }
            }

            // If step 3 cannot complete, search backwards through 1 then 0.
            if (_subtask == null)
            {
                for (int i = _subtaskId - 1; i >= 0; i--)
                {
                    JsonData data = _subtasks[i];
                    Subtask sub = Context.SubtaskService.LoadSubtask(this, data, _auto);
                    if (sub.CanComplete())
                    {
                        _subtaskId = i;
                        _subtask = sub;
                        break;
                    }
                }
            }

            // If nothing earlier fits, search forward again from the step after the current one.
            if (_subtask == null)
            {
                for (int i = _subtaskId + 1; i < _subtasks.Count; i++)
                {
                    JsonData data = _subtasks[i];
                    Subtask sub = Context.SubtaskService.LoadSubtask(this, data, _auto);
                    if (sub.CanComplete())
                    {
                        _subtaskId = i;
                        _subtask = sub;
                        break;
                    }
                }
            }

            if (_subtask != null)
            {
                _subtask.OnDone = NextSubtask;
                _subtask.OnCheckNext = HandleSubtaskCheckNext;
                _subtask.Start(skipStep);
            }
            else
            {
                // With no candidate, _subtask stays null, so the next StateUpdated runs
                // FindSubtask again. _data must contain "type" for this log line.
                OnSubtasksDone();
                Debug.Log($"Could not find suitable subtask for task: {_data["type"]}");
            }
        }

        public virtual bool InProgress()
        {
            // The base task never reports progress; subclasses such as the build task override
            // this.
            return false;
        }

        public void Collect()
        {
            if (Collectable)
            {
                Collectable = false;
                foreach (KeyValuePair<CurrencyType, int> pair in Rewards)
                {
                    // The bonus is added to each base value. Only totals above 10 are rounded
                    // through RoundCost with 5. Example: 8 plus a bonus of 4 gives 12, which is
                    // rounded, while 8 plus 1 gives 9, which is paid as is.
                    var amount = pair.Value + Context.Quests.RewardBonus(pair.Value);
                    if (amount > 10)   // limit decimals only if bigger than 10
                    {
                        amount = Context.CostService.RoundCost(amount, 5);
                    }
                    // Experience and Ruby go out as currency increases. Speedup1 to Speedup10 and
                    // VipPoint1 to VipPoint5 map to the matching token or VIP point type, and
                    // every other currency goes to the stash with a quantity of 1.
                    switch (pair.Key)
                    {
                        case CurrencyType.Experience:
                            Context.CurrencyIncreaseAmountSignal.Dispatch(pair.Key, amount);
                            break;
                        case CurrencyType.Speedup1:
                            Context.SpeedUpTokenService.AddTokens(jalnemex.strategy.speedUpToken.SpeedUpTokenType.Token1, amount);
                            break;
                        case CurrencyType.Speedup2:
                            Context.SpeedUpTokenService.AddTokens(jalnemex.strategy.speedUpToken.SpeedUpTokenType.Token2, amount);
                            break;
                        case CurrencyType.Speedup3:
                            Context.SpeedUpTokenService.AddTokens(jalnemex.strategy.speedUpToken.SpeedUpTokenType.Token3, amount);
                            break;
                        case CurrencyType.Speedup4:
                            Context.SpeedUpTokenService.AddTokens(jalnemex.strategy.speedUpToken.SpeedUpTokenType.Token4, amount);
                            break;
                        case CurrencyType.Speedup5:
                            Context.SpeedUpTokenService.AddTokens(jalnemex.strategy.speedUpToken.SpeedUpTokenType.Token5, amount);
                            break;
                        case CurrencyType.Speedup6:
                            Context.SpeedUpTokenService.AddTokens(jalnemex.strategy.speedUpToken.SpeedUpTokenType.Token6, amount);
                            break;
                        case CurrencyType.Speedup7:
                            Context.SpeedUpTokenService.AddTokens(jalnemex.strategy.speedUpToken.SpeedUpTokenType.Token7, amount);
                            break;
                        case CurrencyType.Speedup8:
                            Context.SpeedUpTokenService.AddTokens(jalnemex.strategy.speedUpToken.SpeedUpTokenType.Token8, amount);
                            break;
                        case CurrencyType.Speedup9:
                            Context.SpeedUpTokenService.AddTokens(jalnemex.strategy.speedUpToken.SpeedUpTokenType.Token9, amount);
                            break;
                        case CurrencyType.Speedup10:
                            Context.SpeedUpTokenService.AddTokens(jalnemex.strategy.speedUpToken.SpeedUpTokenType.Token10, amount);
                            break;
                        case CurrencyType.VipPoint1:
                            Context.VipController.AddVipPointsType(jalnemex.strategy.vip.VipPointType.VipPoint1, amount);
                            break;
                        case CurrencyType.VipPoint2:
                            Context.VipController.AddVipPointsType(jalnemex.strategy.vip.VipPointType.VipPoint2, amount);
                            break;
                        case CurrencyType.VipPoint3:
                            Context.VipController.AddVipPointsType(jalnemex.strategy.vip.VipPointType.VipPoint3, amount);
                            break;
                        case CurrencyType.VipPoint4:
                            Context.VipController.AddVipPointsType(jalnemex.strategy.vip.VipPointType.VipPoint4, amount);
                            break;
                        case CurrencyType.VipPoint5:
                            Context.VipController.AddVipPointsType(jalnemex.strategy.vip.VipPointType.VipPoint5, amount);
                            break;
                        case CurrencyType.Ruby:
                            Context.CurrencyIncreaseAmountSignal.Dispatch(pair.Key, amount);
                            break;
                        default:
                            Context.StashController.AddStashItem(pair.Key, amount, 1);
                            break;
                    }

                }

                // Called once, after every reward has been dispatched.
                OnCollect?.Invoke(this);
            }
        }

        public void SubtaskDialogDone()
        {
            // _subtaskId must lie within the subtask count from the last Load. The flag then stays
            // set until the next Load.
            _cache.SubtaskDialogComplete[_subtaskId] = true;
        }

        public bool IsSubtaskDialogDone()
        {
            // Reads the flag for the current subtask index, under the same range rule as
            // SubtaskDialogDone.
            return _cache.SubtaskDialogComplete[_subtaskId];
        }

    }
}
