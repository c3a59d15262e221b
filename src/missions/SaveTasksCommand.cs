/*
 * Saves a fixed JSON text with the tutorial flag set to true into the tasks resource. The text is
 * the same every time, whatever the model state.
 */
using jalnemex.strategy.services;
using strange.extensions.command.impl;
using jalnemex.strategy.strings;

namespace jalnemex.strategy.missions
{
    public class SaveTasksCommand : Command
    {
        [Inject]
        public Tutorial Tutorial { get; set; }

        [Inject]
        public ResourceSaverService ResourceSaverService { get; set; }

        public override void Execute()
        {
            string dataString = "{ \"tutorial\": true }";

            ResourceSaverService.SaverFileString(ResourceType.Tasks, dataString);
        }
    }
}
