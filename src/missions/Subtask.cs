/*
 * Base class for one tutorial or mission step. Load reads the shared step settings from JSON and
 * calls Setup. Start subscribes to tutorial state changes, then either plays the step's character
 * dialogs or goes straight to the subclass objective; clicks step through the dialog lines, and
 * the last one starts the objective. End tears down dialogs and calls OnEnd. When CanComplete
 * fails after a tutorial state change, OnCheckNext is invoked.
 */
using System;
using System.Linq;
using Assets.Scripts.serialization.universal;
using jalnemex.strategy.scene.userInterface;
using LitJson;
using UnityEngine.Events;
using UnityEngine.UI;

namespace jalnemex.strategy.missions
{
    public abstract class Subtask
    {
        #region Fields
        public MissionContext Context;
        /// <summary>
        /// Invoked by subclasses when the objective is met. Load sets it to null, so the owner has
        /// to assign it after loading.
        /// </summary>
        public Action OnDone;
        public Action OnCheckNext;
        public bool Active;
        public bool Started;

        protected Task _task;
        protected JsonData _data;
        protected bool _auto;
        protected string _text;
        protected UserInterfaceStateType _stateUI;
        protected JsonData _dialogs;
        protected bool _dialogOpen;
        protected bool _showDialogs;
        /// <summary>
        /// -1 means no dialog line has been shown. ShowNextDialog increments before reading, so the
        /// first line shown is index 0.
        /// </summary>
        protected int _dialogIndex = -1;
        #endregion

        #region Abstract functions
        public abstract void OnSetup();
        public abstract void OnStart();
        public abstract void OnEnd();
        #endregion

        /// <summary>
        /// The "auto" key in the data overrides the auto argument, "ui" defaults to Home, and an
        /// empty "dialogs" array counts as no dialogs.
        /// </summary>
        public void Load(Task task, JsonData data, bool auto)
        {
            OnDone = null;
            _task = task;
            _data = data;
            _dialogIndex = -1;
            _dialogs = null;
            _dialogOpen = false;

            var keys = data.Keys;

            if (keys.Contains("auto"))
                _auto = Convert.ToBoolean(_data["auto"].ToString());
            else
            {
                if (auto)
                    _auto = auto;
                else
                    _auto = false;
            }

            if (keys.Contains("ui"))
            {
                string uiName = _data["ui"].ToString();
                _stateUI = (UserInterfaceStateType) Enum.Parse(typeof (UserInterfaceStateType), uiName);
            }else
            {
                _stateUI = UserInterfaceStateType.Home;
            }

            if (keys.Contains("dialogs"))
            {
                _dialogs = data.GetByKey("dialogs");

                if (_dialogs.Count == 0)
                    _dialogs = null;
            }

            Setup();
        }

        /// <summary>
        /// Also resets the dialog and start flags, so a step can be set up again without reloading
        /// its data.
        /// </summary>
        public void Setup()
        {
            _dialogIndex = -1;
            _dialogOpen = false;
            Started = false;
            Active = true;
            OnSetup();
        }

        public void Start(bool showDialogs)
        {
            Context.TutorialStateChangedSignal.AddListener(HandleTutorialStateChange);
            _showDialogs = showDialogs;
            // OnPreStart runs before any dialog, so its effects are already in place while the
            // dialogs play.
            OnPreStart();
            UpdateStart();
        }

        public void UpdateStart()
        {
            // Started prevents a second start. Dialogs play only while _dialogIndex is still -1;
            // otherwise the objective starts directly.
            if (Active && !Started)
            {
                Started = true;

                // Play dialog
                if (_showDialogs && _dialogs != null && _dialogIndex == -1)
                {
                    ShowDialogs();
                }
                else
                {
                    StartObjective();
                }
            }
        }

        public void StartObjective()
        {
            OnStart();
        }

        private void ShowDialogs()
        {
            if (_task!=null && _task.IsSubtaskDialogDone())
            {
                // If the task reports its dialogs as already seen, jumping to Count - 2 means the
                // next increment shows only the last line, e.g. with 4 lines the index goes from 2
                // to 3.
                _dialogIndex = _dialogs.Count-2;
            }

            ShowNextDialog();
            Context.CharacterDialogClickSignal.AddListener(HandleCharacterDialogClick);
        }

        private void EndDialogs()
        {
            Context.UIController.Hide(UserInterfaceStateType.CharacterDialog);
            Context.CharacterDialogClickSignal.RemoveListener(HandleCharacterDialogClick);

            if (_task!=null)
            {
                _task.SubtaskDialogDone();
            }

            StartObjective();
        }
        
        public void ShowNextDialog()
        {
            _dialogIndex++;

            // Past the last line, the dialogs end and the objective starts. The first line opens
            // the window, and later lines only refresh it.
            if (_dialogIndex < _dialogs.Count)
            {
                Context.CharacterDialogModel.Text = _dialogs[_dialogIndex].ToString();

                if (_dialogOpen)
                    Context.CharacterDialogUpdateSignal.Dispatch();
                else
                {
                    _dialogOpen = true;
                    Context.UIController.Show(UserInterfaceStateType.CharacterDialog);
                }
            }
            else
                EndDialogs();
        }

        public void End()
        {
            Context.TutorialStateChangedSignal.RemoveListener(HandleTutorialStateChange);

            // A non-negative index means dialogs were shown, so the click listener and the dialog
            // window are removed here as well.
            if (_dialogIndex > -1)
            {
                Context.CharacterDialogClickSignal.RemoveListener(HandleCharacterDialogClick);
                Context.UIController.Hide(UserInterfaceStateType.CharacterDialog);
            }

            OnEnd();
            Active = false;
        }

        public virtual void OnPreStart()
        {
        }

        /// <summary>
        /// Subclasses narrow or widen this check; the base version only compares the top UI state
        /// with _stateUI.
        /// </summary>
        public virtual bool CanComplete()
        { 
            return ValidUI();
        }
        
        public virtual bool ValidUI()
        {
            var states = Context.Missions.State;
            UserInterfaceStateType lastState = states[states.Count - 1];
            // The last entry of Missions.State is taken as the current UI state.
            return states[states.Count - 1] == _stateUI;
        }

        public virtual void HandleTutorialStateChange()
        {
            // A step that can no longer complete asks the owner to move on through OnCheckNext.
            if (!CanComplete())
                OnCheckNext();
        }

        private void HandleCharacterDialogClick()
        {
            ShowNextDialog();
        }
    }
}
