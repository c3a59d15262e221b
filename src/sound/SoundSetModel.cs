/*
 * Holds every sound table and answers the lookups made by the sound commands. UI sounds are keyed
 * directly by type. Entity sounds are lists searched by entity type and sound type pair. UI
 * screens map to ambience sound types through a fixed table. The tables stay null until the
 * deserializers fill them, so a lookup on an unfilled table throws.
 */
using jalnemex.strategy.entity;
using jalnemex.strategy.scene.userInterface;
using jalnemex.strategy.services;
using System.Collections.Generic;

namespace jalnemex.strategy.sound {
    public class SoundSetModel {
        public Dictionary<UISoundType, SoundImmutableModel> UISoundDescriptions;
        public List<CharacterSoundImmutableModel> CharacterSoundDescriptions;
        public List<BuildingSoundImmutableModel> BuildingSoundDescriptions;
        public List<ProjectileSoundImmutableModel> ProjectileSoundDescriptions;

        /// <summary>
        /// Only these three screens have an ambience; GetStateMap maps every other screen to
        /// UISoundType.None.
        /// </summary>
        private Dictionary<UserInterfaceStateType, UISoundType> StateMap = new Dictionary
            <UserInterfaceStateType, UISoundType>() {
                { UserInterfaceStateType.Home, UISoundType.HomeAmbience },
                { UserInterfaceStateType.BattleSelection, UISoundType.SearchForOpponentAmbience },
                { UserInterfaceStateType.Battle, UISoundType.FightingAmbience },
            };

        /// <summary>
        /// Public and mutable; it starts with EntityMenu as its only entry.
        /// </summary>
        public List<UserInterfaceStateType> NotTonedDownPopupMap = new List<UserInterfaceStateType>() {
            UserInterfaceStateType.EntityMenu,
        };

        #region api

        public SoundImmutableModel GetDescription(UISoundType type) {
            return UISoundDescriptions.ContainsKey(type) ? UISoundDescriptions[type] : null;
        }

        public UISoundType GetStateMap(UserInterfaceStateType type) {
            // An unmapped screen gives None, which GetDescription then resolves only if the UI
            // table has a None row.
            return StateMap.ContainsKey(type) ? StateMap[type] : UISoundType.None;
        }

        public CharacterSoundImmutableModel GetCharacterSoundDescriptions(EntityType entityType, CharacterSoundType characterSoundType) {
            CharacterSoundImmutableModel result = null;

            // The loop stops at the first match, so when a pair appears twice the earlier row
            // wins.
            for (int i = 0; i < CharacterSoundDescriptions.Count && result == null; i++) {
                if (CharacterSoundDescriptions[i].Type == characterSoundType && CharacterSoundDescriptions[i].EntityType == entityType)
                {
                    result = CharacterSoundDescriptions[i];
                }
            }

            return result;
        }

        public BuildingSoundImmutableModel GetBuildingSoundDescriptions(EntityType entityType, BuildingSoundType buildingSoundType) {
            BuildingSoundImmutableModel result = null;

            // Same first-match rule as the character lookup. No match returns null, which the play
            // command treats as nothing to play.
            for (int i = 0; i < BuildingSoundDescriptions.Count && result == null; i++) {
                if (BuildingSoundDescriptions[i].Type == buildingSoundType && BuildingSoundDescriptions[i].EntityType == entityType)
                {
                    result = BuildingSoundDescriptions[i];
                }
            }

            return result;
        }

        public ProjectileSoundImmutableModel GetProjectileSoundDescriptions(EntityType entityType, ProjectileSoundType projectileSoundType) {
            ProjectileSoundImmutableModel result = null;

            // The scan runs in table order and costs time in proportion to the list length. A pair
            // absent from the table returns null.
            for (int i = 0; i < ProjectileSoundDescriptions.Count && result == null; i++) {
                if (ProjectileSoundDescriptions[i].Type == projectileSoundType && ProjectileSoundDescriptions[i].EntityType == entityType)
                {
                    result = ProjectileSoundDescriptions[i];
                }
            }

            return result;
        }

        #endregion
    }
}
