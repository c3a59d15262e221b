/*
 * Loads and saves the injected PlayerModel through PlayerSerializer, guarded by a dirty flag. Load
 * reads the cached player file, parses it with LitJson and fills the existing model in place. Save
 * writes the JSON to the player resource and sends an update_player request, but only when the
 * flag is set or force is true; it then clears the flag. Both reading the Model property and
 * calling IsDirty set the flag, so any code that fetches the model through Model causes the next
 * Save to write.
 */
using System;
using jalnemex.strategy.http;
using jalnemex.strategy.services;
using jalnemex.strategy.strings;
using LitJson;

namespace jalnemex.strategy.player
{
    public class PlayerService
    {
        Boolean _needSave;
        
        public PlayerService()
        {
        }

        [Inject]
        public ResourceLoaderService ResourceLoaderService { get; set; }

        [Inject]
        public ResourceSaverService ResourceSaverService { get; set; }

        [Inject]
        public HttpService HttpService { get; set; }

        [Inject]
        public PlayerModel PlayerModel {get;set;}

        public string ReadCache()
        {
            return ResourceLoaderService.LoadFile(ResourceType.Player);
        }
        
        public void LoadFromJson(JsonData jsonData)
        {
            PlayerSerializer.Deserialize(PlayerModel, jsonData);
        }

        public void Load()
        {
            string cache = ReadCache();
            // The cached text must be valid JSON whose root is an object, because Deserialize
            // reads data.Keys.
            JsonData jsonData = JsonMapper.ToObject(cache);
            LoadFromJson(jsonData);
        }

        
        public void Save(Boolean force = false)
        {
            if (_needSave || force)
            {
                String json = PlayerSerializer.Serialize(PlayerModel);
                ResourceSaverService.SaverFileString(ResourceType.Player, json);
                HttpService.Request("update_player");
                // The flag is cleared only after the save and the request calls return, so an
                // exception before this line leaves it set.
                _needSave = false;
            }
        }

        public PlayerModel Model
        {
            // This getter has a side effect: every read marks the player as needing a save, even
            // when nothing is changed.
            get{
                _needSave = true;
                return PlayerModel;
            }
        }

        public void IsDirty()
        {
            _needSave = true;
        }
    }
}
