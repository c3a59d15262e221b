/*
 * Holds Inspector-assigned references for a change-email and change-password form. It has no
 * behaviour of its own: reading inputs, submitting and toggling Loader all happen outside this
 * class.
 */
using strange.extensions.mediation.impl;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace jalnemex.strategy.scene.userInterface {

	public class ChangeAccountDataView : View {
		
		[SerializeField] public Button CloseButton;
		[SerializeField] public Button BackgroundButton;
		[SerializeField] public GameObject Loader;
		
		// Change Email
		[SerializeField] public TMP_InputField Email;
		[SerializeField] public TMP_InputField CurrentPassword;
		
		// Change Password
		[SerializeField] public TMP_InputField Password;
		[SerializeField] public TMP_InputField PasswordRe;
		[SerializeField] public Button SubmitButton;
		[SerializeField] public Button CancelButton;
	}
}
