/*
 * Holds the Inspector-assigned controls of the account registration form and writes the bonus
 * amount into its label. All button handling lives outside the class, and the enable and disable
 * overrides only call the base View.
 */
using strange.extensions.mediation.impl;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace jalnemex.strategy.scene.userInterface {

	public class CreatesAccountView : View {
		
		[SerializeField] public Button CloseButton;
		[SerializeField] public Button BackgroundButton;
		[SerializeField] public GameObject Loader;
		
		// Register
		[Header("Create Account")]
		[SerializeField] public TMP_InputField RegisterEmail;
		[SerializeField] public TMP_InputField RegisterPassword;
		[SerializeField] public TMP_InputField RegisterPasswordRe;
		[SerializeField] public TextMeshProUGUI BonusValue;
		[SerializeField] public Button RegisterButton;
		[SerializeField] public Button PolicyButton;
		[SerializeField] public Button CancelButton;
		
		protected override void OnEnable() {
			base.OnEnable();
		}
        
		protected override void OnDisable() {
			base.OnDisable();
		}
		
		/// <summary>
		/// Writes the number as plain text with no sign or suffix, so a value of 200 shows as
		/// "200".
		/// </summary>
		public void SetBonusValue(int value) {
			BonusValue.text = value.ToString();
		}
	}
}
