/*
 * Shows level, player name and an experience bar whose fill is the clamped ratio of earned to
 * needed experience. AnimateLevelUp brings the canvas to the front and plays the animator. A
 * coroutine switches both back after 3.3 seconds and reapplies the stored fill. _coroutine is the
 * only handle to that coroutine; InvalidateCoroutine stops it, including on disable.
 */
using System.Collections;
using strange.extensions.mediation.impl;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace jalnemex.strategy.scene.userInterface
{
	public class LevelPanelView : View
	{
		[SerializeField] private TextMeshProUGUI _experienceText;
		[SerializeField] private TextMeshProUGUI _levelText;
		[SerializeField] private Animator        _animator;
		[SerializeField] private Image           _progressImage;
		[SerializeField] private TextMeshProUGUI _nameText;
		[SerializeField] private Canvas _canvas;

		private float     _progress;
		private IEnumerator _coroutine;

		#region Unity lifecycle

		protected override void OnDisable()
		{
			base.OnDisable();
			InvalidateCoroutine();
		}

		#endregion

		#region Interaction

		internal void SetExperience(int experienceAtCurrentLvl, int experienceNeeded)
		{
			SetExperienceText(experienceAtCurrentLvl, experienceNeeded);
			// The float cast avoids integer division: 50 of 200 gives 0.25. A positive amount over
			// zero gives infinity, which the clamp turns into a full bar.
			SetProgress(experienceAtCurrentLvl / (float) experienceNeeded);
		}

		internal void SetProgress(float value)
		{
			_progress = value;
			SetProgress();
		}

		internal void SetProgress()
		{
			// _progress is kept unclamped, so this no-argument overload can reapply the last
			// requested fill after the animator is switched off.
			_progressImage.fillAmount = Mathf.Clamp01(_progress);
		}

		internal void SetExperienceText(int experienceAtCurrentLvl, int experienceNeeded)
		{
			_experienceText.text = string.Format("{0}/{1}", experienceAtCurrentLvl, experienceNeeded);
		}

		internal void SetLevel(string level)
		{
			_levelText.text = level;
		}
		internal void SetLevelMaxReached(bool levelMaxReached)
		{
			if (levelMaxReached)
			{
				_experienceText.text = string.Empty;
				SetProgress(1f);
			}
		}

		internal void SetPlayerName(string name)
		{
			_nameText.text = name;
		}

		internal void AnimateLevelUp()
		{
			if (_animator != null)
			{
				_canvas.overrideSorting = true;
				_canvas.sortingOrder = 10;
				_animator.enabled = true;
				_animator.SetTrigger("Animate");
				// Stopping a pending disable first means a second level-up restarts the 3.3-second
				// wait instead of being cut short by the first one.
				InvalidateCoroutine();
				_coroutine = DelayedAnimationDisabling();
				StartCoroutine(_coroutine);
			}
		}

		#endregion

		#region Utility

		private IEnumerator DelayedAnimationDisabling()
		{
			yield return new WaitForSeconds(3.3f);
			_animator.enabled = false;
			_canvas.overrideSorting = false;
			SetProgress();
			InvalidateCoroutine();
		}

		public void InvalidateCoroutine()
		{
			if (_coroutine != null)
			{
				StopCoroutine(_coroutine);
				_coroutine = null;
			}
		}

		#endregion
	}
}
