/*
 * Builds and animates the action menu for the selected entity. It fades in and slides up on
 * enable. Initialize replaces the current buttons with one prefab instance per action, and a click
 * reports that button's action through MenuButtonClicked. SetData and SetDeselectedEntityID must
 * be called before ToggleActive(true, true). When the newly selected entity differs from the
 * deselected one, that call fades the panel out, rebuilds the buttons from the stored data when
 * the fade completes, then fades back in. All animation runs as DOTween sequences, which are
 * killed on disable and when a new toggle starts.
 */
namespace jalnemex.strategy.scene.userInterface
{
	using System;
	using System.Collections.Generic;
	using DG.Tweening;
	using jalnemex.strategy.entity;
	using TMPro;
	using UnityEngine;
	using UnityEngine.UI;

	public class EntityMenuView : SoundView
	{
		/// <summary>
		/// Carries the action at the clicked button's index; it is not raised while a switch
		/// animation is pending.
		/// </summary>
		public event Action<EntityActionType> MenuButtonClicked;

		[SerializeField]
		private RectTransform _buttonContainer;

		[SerializeField]
		private CanvasGroup _buttonGroup;

		[SerializeField]
		private Button[] _buttons;

		private float _minAlpha;

		[SerializeField]
		private TextMeshProUGUI entityNameText;

		[SerializeField]
		private List<ActionTypeToButtonPrefab> _actionToPrefab;

		/// <summary>
		/// Entry i is the action of _buttons[i]; Initialize sets it and HandleButtonClicked reads
		/// it.
		/// </summary>
		private List<EntityActionType> buttonToActionMap;

		private float _maxAlpha = 1f;

		private float _alpha = 1f;

		private float _fadeInDuration = 0.5f;

		private float _fadeOutDuration = 0.3f;

		private float _slideInDuration = 0.2f;

		private float _slideIOutDuration = 0.15f;

		private Color _tmpColor = new Color(1, 1, 1, 1);

		private Sequence toggleStateSequence;

		private Sequence _sequence;

		/// <summary>
		/// The shown position, taken from the scene layout in Awake; the hidden position sits 150
		/// units below it.
		/// </summary>
		private Vector3 panelAnchoredTopPosition;

		private Vector3 panelAnchoredBotPosition;

		/// <summary>
		/// Held by SetData only for the rebuild that ToggleActive runs after a fade-out.
		/// </summary>
		private List<EntityActionType> _buttonActions;

		public System.Action ButtonsInitialized;

		private bool _tutorialActive;

		private bool _expectedEntityType;

		private bool _animating;

		private string _name;

		/// <summary>
		/// -1 means no entity; ToggleActive compares this with _selectedEntityID to decide whether
		/// to switch.
		/// </summary>
		private int _deselectedEntityID = -1;

		private int _selectedEntityID = -1;

		private void Awake()
        {
			panelAnchoredTopPosition = _buttonContainer.anchoredPosition;
			// For example, a top position of (0, 40) gives a bottom position of (0, -110).
			panelAnchoredBotPosition = new Vector3(panelAnchoredTopPosition.x, panelAnchoredTopPosition.y - 150f, 0);
        }

        protected override void OnEnable()
		{
            base.OnEnable();
			// Reset first so the fade and slide always start from invisible and lowered.
			ResetAlpha();
			ToggleActive(true);
		}

        private void ResetAlpha()
        {
			_tmpColor = entityNameText.color;
			_tmpColor.a = 0;
			entityNameText.color = _tmpColor;
			_buttonGroup.alpha = 0;
			_buttonContainer.anchoredPosition = panelAnchoredBotPosition;
        }

        public void SetDeselectedEntityID(int entityID)
        {
			_deselectedEntityID = entityID;
        }

        private void OnDisable()
        {
			for (int i = 0; i < _buttons.Length; i++)
			{
				_buttons[i].onClick.RemoveAllListeners();
			}

			// Killing the sequences stops a pending OnComplete from rebuilding buttons on a
			// disabled menu.
			if (toggleStateSequence != null)
                toggleStateSequence.Kill();
			if (_sequence != null)
				_sequence.Kill();
		}

		public void Initialize(List<EntityActionType> buttonActions, bool tutorialActive, bool expectedEntityType)
		{
			buttonToActionMap = buttonActions;

			// Buttons from the previous entity are destroyed before the arrays are reallocated to
			// the new action count.
			for (int playBttnID = 0; playBttnID < _buttons.Length; playBttnID++)
			{
				Destroy(_buttons[playBttnID].gameObject);
			}

			_buttons = new Button[buttonActions.Count];
			soundScripts = new ButtonClickSound[buttonActions.Count];

			for (int j = 0; j < buttonActions.Count; j++)
			{
				EntityActionType type = buttonActions[j];
				GameObject prefab = GetActionButtonPrefab(type);

				if (prefab == null)
				{
					// An action with no mapped prefab falls back to the prefab mapped to None.
					prefab = GetActionButtonPrefab(EntityActionType.None);
				}

				if (prefab != null)
				{
					GameObject newMenuRow = Instantiate(prefab);
					newMenuRow.transform.SetParent(_buttonContainer);
					// SetParent keeps the world transform by default, so local position and scale
					// are reset to sit cleanly in the container.
					newMenuRow.transform.localPosition = Vector3.zero;
					newMenuRow.transform.localScale = Vector3.one;

					_buttons[j] = newMenuRow.GetComponent<Button>();
					soundScripts[j] = newMenuRow.GetComponent<ButtonClickSound>();

					// A generic fallback prefab has no label of its own, so its Text child shows
					// the enum name.
					if (!ActionButtonPrefabListContains(type))
					{
						_buttons[j].transform
							.Find("Text")
								.GetComponent<TextMeshProUGUI>()
									.text = buttonActions[j].ToString();
					}

					if (tutorialActive)
					{
						// In the tutorial, SpeedUp and UpgradeNow are always hidden, and Upgrade
						// is hidden unless expectedEntityType is true.
						if (type == EntityActionType.SpeedUp || type == EntityActionType.UpgradeNow)
						{
							_buttons[j].gameObject.SetActive(false);
							continue;
						}
						if (type == EntityActionType.Upgrade 
							&& !expectedEntityType)
						{
							_buttons[j].gameObject.SetActive(false);
							continue;
						}
						_buttons[j].gameObject.SetActive(j < buttonActions.Count);
					}
				}
			}

			for (int i = 0; i < _buttons.Length; i++)
			{
				// Copying i gives each closure its own index; capturing i itself would make every
				// handler read its final value.
				int buttonIndex = i;
				_buttons[i].onClick.AddListener(delegate
				{
					HandleButtonClicked(buttonIndex);
				});
			}


			InitializeSoundScripts();

			// ButtonsInitialized runs after every button is wired and the sound scripts are set
			// up.
			if (ButtonsInitialized != null)
				ButtonsInitialized();
		}

		/// <summary>
		/// Returns true if any mapping entry has this type.
		/// </summary>
		private bool ActionButtonPrefabListContains(EntityActionType actionType)
		{
			bool state = false;

			for (int i = 0; i < _actionToPrefab.Count; i++)
			{
				if (_actionToPrefab[i].Type == actionType)
				{
					state = true;
				}
			}

			return state;
		}

		/// <summary>
		/// Only stores values; the buttons and the name change when a switching ToggleActive
		/// completes.
		/// </summary>
		public void SetData(List<EntityActionType> buttonActions, bool tutorialActive, bool expectedEntityType, string name, int entityID)
		{
			_buttonActions = buttonActions;
			_tutorialActive = tutorialActive;
			_expectedEntityType = expectedEntityType;
			_name = name;
			_selectedEntityID = entityID;
		}

		/// <summary>
		/// For example, format "{0} {1} {2}" with "Farm", "Lv", 3 gives "Farm Lv 3".
		/// </summary>
		internal void SetEntityName(string format, string name, string levelText, int level)
		{
			entityNameText.text = string.Format(format, name, levelText, level);
		}

		internal void SetEntityName(string name)
        {
			entityNameText.text = name;
		}

		/// <summary>
		/// Scans every entry, so with duplicate types the last match wins; returns null when
		/// nothing matches.
		/// </summary>
		private GameObject GetActionButtonPrefab(EntityActionType actionType)
		{
			GameObject result = null;

			for (int i = 0; i < _actionToPrefab.Count; i++)
			{
				if (_actionToPrefab[i].Type == actionType)
				{
					result = _actionToPrefab[i].Prefab;
				}
			}

			return result;
		}

		private void HandleButtonClicked(int index)
		{
			Debug.Log("Button " + index + " clicked.");

			// Clicks during a switch are dropped because the buttons are about to be replaced.
			if (MenuButtonClicked != null && !_animating)
			{
				MenuButtonClicked(buttonToActionMap[index]);
			}
		}

		internal void ToggleActive(bool active, bool next = false)
		{
			if (toggleStateSequence != null)
				toggleStateSequence.Kill();
			// A switch cut short never rebuilt the buttons, so they belong to no entity and the next
			// selection rebuilds them.
			if (_animating)
				_deselectedEntityID = -1;
			_animating = false;

			// active false fades out; active true fades in, except when next is set and the
			// selected ID differs from the deselected one, which fades out before the rebuild.
			bool switchEntity = active;
			if (next && _selectedEntityID != _deselectedEntityID)
			{
				switchEntity = false;
			}

			float alpha = switchEntity ? 1 : 0;
			// Fade-in takes 0.5 s and fade-out 0.3 s; the slide takes 0.2 s up or 0.15 s down.
			float fadeDuration = switchEntity ? _fadeInDuration : _fadeOutDuration;

			toggleStateSequence = DOTween.Sequence();

			toggleStateSequence.Append(entityNameText.DOFade(alpha, fadeDuration));
			// Insert at time 0 runs all tracks in parallel, so the sequence lasts as long as its
			// longest tween.
			toggleStateSequence.Insert(0f, _buttonGroup.DOFade(alpha, fadeDuration));

			if (switchEntity)
            {
				toggleStateSequence.Insert(0f, _buttonContainer.DOAnchorPos(panelAnchoredTopPosition, _slideInDuration));
			} 
			else
            {
				toggleStateSequence.Insert(0f, _buttonContainer.DOAnchorPos(panelAnchoredBotPosition, _slideIOutDuration));
			}

			// Once the fade-out has finished, the buttons are rebuilt for the newly selected
			// entity and the panel fades back in. If the switch tween is killed, the OnComplete
			// callback never runs and _animating is cleared by the next ToggleActive call.
			if (next && _selectedEntityID != _deselectedEntityID)
            {
				_animating = true;

				toggleStateSequence.OnComplete(() =>
				{
					Initialize(_buttonActions, _tutorialActive, _expectedEntityType);
					SetEntityName(_name);
					_animating = false;

					if (_sequence != null)
						_sequence.Kill();

					_sequence = DOTween.Sequence();

					_sequence.Append(entityNameText.DOFade(1, _fadeInDuration));
					_sequence.Insert(0f, _buttonGroup.DOFade(1, _fadeInDuration));
					_sequence.Insert(0f, _buttonContainer.DOAnchorPos(panelAnchoredTopPosition, _slideInDuration));
				});
            }
		}
	}
}
