namespace jalnemex.strategy.scene.userInterface
{
    public partial class SpecialOffersMain
    {
        /// <summary>
        /// The main part of the screen shows nothing from data: its close buttons only send events.
        /// </summary>
        public struct ViewData
        {
        }
    }
}
