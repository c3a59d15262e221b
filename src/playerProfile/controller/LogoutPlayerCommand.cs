/*
 * Strange command that requests the logout endpoint over HTTP and then shows the login interface
 * state.
 */
using jalnemex.strategy.http;
using jalnemex.strategy.scene.userInterface;
using strange.extensions.command.impl;

namespace jalnemex.strategy.playerProfile.controller
{
    public class LogoutPlayerCommand : Command
    {
        [Inject]
        public PlayerProfileModel PlayerProfileModel { get; set; }

        [Inject]
        public SavePlayerProfileModelSignal SavePlayerProfileModelSignal { get; set; }

        [Inject]
        public UIControllerNew UIController { get; set; }
        
        [Inject]
        public HttpService HttpService { get; set; }

        public override void Execute()
        {
            // Only the endpoint name is passed; no response is read here, and the login screen is
            // shown as soon as this call returns.
            HttpService.Request("logout");
            UIController.Show(UserInterfaceStateType.Login);
        }
    }
}
