/*
 * Holds an injected HttpService. Initialize does nothing, and UpdateBattlebase only logs the JSON
 * it is given.
 */
using jalnemex.strategy.http;
using LitJson;
using UnityEngine;

namespace jalnemex.strategy.multiplayer
{
    public class MultiplayerService
    {
        [Inject] public HttpService HttpService { get; set; }
        
        public void Initialize()
        {
        }
        
        private void UpdateBattlebase(JsonData data)
        {
            Debug.LogError(data);
        }
    }
}
