using strange.extensions.mediation.impl;

namespace jalnemex.strategy.localization
{
	/// <summary>
	/// Fills its view's text with the localized value of the view's term.
	/// </summary>
	public class LocalizationMediator : Mediator
	{
		[Inject]
		public LocalizationView View { get; set; }

		[Inject]
		public LocalizationModel LocalizationModel { get; set; }

		public override void OnRegister()
		{
			View.SetText(LocalizationModel.GetLocalizedValue(View.Term));
		}
	}
}
