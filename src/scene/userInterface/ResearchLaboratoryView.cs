/*
 * Shows one panel per research type under a content transform and turns panel, close and
 * background clicks into two events for listeners. SetViewData builds each panel once, keyed by
 * its ResearchType, and re-initializes it on later calls. OnEnable and OnDisable hook and unhook
 * the handlers, so clicks reach listeners only while the view is active. The in-progress view
 * starts hidden in Awake and changes only through SetResearchingView.
 */
using jalnemex.strategy.entity.laboratory;
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace jalnemex.strategy.scene.userInterface
{
	public class ResearchLaboratoryView : SoundView
	{

		[SerializeField]
		private GameObject _researchPanelPrefab;

		[SerializeField]
		private Transform _contentTransform;

		[SerializeField]
		private Button _closeButton;

		[SerializeField]
		private Button _backgroundButton;

		[SerializeField]
		private ResearchInProgressView _progressView;


		/// <summary>
		/// Keyed by research type so each type has at most one panel; stays null until the first
		/// OnEnable.
		/// </summary>
		private Dictionary<ResearchType, ResearchItemPanel> _researchPanels;

		public event Action<ResearchType> ResearchClicked;

		public event Action CloseButtonClicked;



		protected override void Awake()
		{
			base.Awake();
			_progressView.gameObject.SetActive(false);
		}

		protected override void OnEnable()
		{
			base.OnEnable();

			// Created on the first enable; on later enables the kept panels are hooked again.
			if (_researchPanels == null)
			{
				_researchPanels = new Dictionary<ResearchType, ResearchItemPanel>();
			}
			else
			{
				foreach (var item in _researchPanels)
				{
					item.Value.ResearchButtonClicked += HandleResearchButtonClicked;
				}
			}

			_closeButton.onClick.AddListener(OnCloseButtonClicked);
			// The background button closes the view the same way as the close button.
			_backgroundButton.onClick.AddListener(OnCloseButtonClicked);
		}

		protected override void OnDisable()
		{
			base.OnDisable();

			if (_researchPanels != null)
			{
				// Only panels still in the dictionary are unhooked; the dictionary itself stays
				// filled so the next enable hooks them again.
				foreach (var item in _researchPanels) 
				{
					item.Value.ResearchButtonClicked -= HandleResearchButtonClicked;
				}
			}

			_closeButton.onClick.RemoveListener(OnCloseButtonClicked);
			_backgroundButton.onClick.RemoveListener(OnCloseButtonClicked);
		}

		/// <summary>
		/// Needs the view to have been enabled once, since the dictionary is made in OnEnable. A
		/// type already present only gets Initialize again, so a repeated type in datas updates one
		/// panel; types missing from datas keep their old panels.
		/// </summary>
		public void SetViewData(List<ResearchViewData> datas)
		{
			for (int i = 0; i < datas.Count; i++) 
			{
				ResearchViewData data = datas[i];
				if (_researchPanels.ContainsKey(data.Type))
				{
					ResearchItemPanel researchItemPanel = _researchPanels[data.Type];
					researchItemPanel.Initialize(data);
				}
				else
				{
					GameObject researchItemGO = Instantiate(_researchPanelPrefab);
					// SetParent keeps the world position, so local position and scale are reset
					// afterwards to place the panel at the content origin at unit scale.
					researchItemGO.transform.SetParent(_contentTransform);
					researchItemGO.transform.localPosition = Vector3.zero;
					researchItemGO.transform.localScale = Vector3.one;

					ResearchItemPanel researchItemPanel = researchItemGO.GetComponent<ResearchItemPanel>();
					researchItemPanel.Initialize(data);
					researchItemPanel.ResearchButtonClicked += HandleResearchButtonClicked;
					_researchPanels.Add(data.Type, researchItemPanel);
				}
			}
		}

		private void OnCloseButtonClicked()
		{
			if (CloseButtonClicked != null)
			{
				CloseButtonClicked();
			}
		}

		public void SetResearchingView(bool state)
		{
			_progressView.gameObject.SetActive(state);
		}

		private void HandleResearchButtonClicked(ResearchType type)
		{
			if (ResearchClicked != null)
			{
				ResearchClicked(type);
			}
		}
	}
}
