/*
 * Steps through a list of opponents one at a time. SetOpponents stores the array, resets the index
 * and announces the first entry through OpponentLoadedSignal. Each RequestNextOpponent announces
 * the following entry. Once the list is used up, or if none was ever set, it asks the server for a
 * new battlebase instead.
 */
using jalnemex.strategy.http;
using jalnemex.strategy.scene.battlesite;

namespace jalnemex.strategy.opponents
{
    public class OpponentService
    {
        [Inject] public HttpGetBattlebaseSignal HttpGetBattlebaseSignal { get; set; }
        [Inject] public OpponentLoadedSignal OpponentLoadedSignal { get; set; }

        private BattleEntry[] _opponents;
        private int _currentOpponentIndex;

        public OpponentService()
        {
        }

        public void SetOpponents(BattleEntry[] opponents)
        {
            _opponents = opponents;
            _currentOpponentIndex = 0;

            // An empty array throws IndexOutOfRangeException here.
            LoadOpponent(_opponents[_currentOpponentIndex]);
        }

        private void LoadOpponent(BattleEntry model)
        {
            OpponentLoadedSignal.Dispatch(model);
        }

        public void RequestNextOpponent()
        {
            // The index moves before the check. With 3 opponents, successive calls announce index
            // 1, then index 2, and the third call (index 3) requests a new battlebase.
            _currentOpponentIndex++;

            if (_opponents != null && _currentOpponentIndex < _opponents.Length)
            {
                LoadOpponent(_opponents[_currentOpponentIndex]);
            }
            else
            {
                HttpGetBattlebaseSignal.Dispatch();
            }
        }
    }
}
