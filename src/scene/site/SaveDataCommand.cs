/*
 * Persists game data. FakeData.SaveData runs on every execution, while SpecialOffersService.Save
 * runs only when the tutorial is not active.
 */
using strange.extensions.command.impl;
using UnityEngine;

using jalnemex.strategy.missions;
using jalnemex.strategy.services;
using jalnemex.strategy.specialOffers;

namespace jalnemex.strategy.scene.site
{
    #region SaveDataCommand

    public class SaveDataCommand : Command
    {
        #region Dependencies
        [Inject] public FakeData FakeData { get; set; }
        [Inject] public SpecialOffersService SpecialOffersService { get; set; }
        [Inject] public Tutorial Tutorial { get; set; }
        #endregion

        #region Command implementation

        public SaveDataCommand()
        {
        }

        public override void Execute()
        {
            FakeData.SaveData();

            // While the tutorial is active, special offer state is left unsaved.
            if (!Tutorial.Active)
            {
                SpecialOffersService.Save();
            }
        }
        #endregion
    }
    #endregion
}
