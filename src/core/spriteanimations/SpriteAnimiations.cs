/*
 * Works out which sprite, flip and effects each animated part of an entity view shows.
 * PostConstruct loads the animation config JSON and maps every animation type to the sheet layout
 * that lists it and to its position in that layout. GetEntityView walks a prefab's direct children
 * and turns them into AnimatorParts (children with a SpriteRenderer) and AnimationEffects (FX
 * children). Each part gets a setup index, a host offset, a resource sub path and a sorting order.
 * On each step, SetSpriteAnimation fills one shared request from a part. GetNextSprite then turns
 * the direction, earlier parts and earlier animation types into an index in the loaded sprite
 * array, and effects are switched off and on around the frame shift.
 */
using System;
using System.Collections.Generic;
using jalnemex.core.collections;
using jalnemex.core.extensions;
using jalnemex.core.pools;
using jalnemex.core.repositories;
using jalnemex.strategy.buildings;
using jalnemex.strategy.core;
using jalnemex.strategy.entity;
using jalnemex.strategy.entity.wall;
using jalnemex.strategy.services;
using LitJson;
using UnityEngine;

namespace core.spriteanimations
{
    public partial class SpriteAnimiations
    {
        /// <summary>
        /// Maps each animation type to the layout that lists it. It is filled in PostConstruct and
        /// read by GetNextSprite and GetLayout.
        /// </summary>
        protected Dictionary<string, SpriteSheetLayout> SpriteLayoutCache;
        /// <summary>
        /// Maps each animation type to its position in its layout and that layout's SubPath. Offset
        /// is 0 for the first type of a layout.
        /// </summary>
        protected Dictionary<string, SpreadsheetResponse> SpriteResponseCache;

        public SpriteAnimiations()
        {
            SpriteResponseCache = new Dictionary<string, SpreadsheetResponse>();
            SpriteLayoutCache = new Dictionary<string, SpriteSheetLayout>();
        }

        [Inject] public AnimationConfig AnimationConfig { get; set; }

        [Inject]
        public IComponentRepository<EntityAnimationSetup, string> EntityAnimationSetups { get; set; }

        public static bool UpdateEnabled = true;
        public Dictionary<long, string> LevelAdjustedSpreadsheets = new Dictionary<long, string>();
        /// <summary>
        /// One request object reused by every SetSpriteAnimation call. Each animator writes into
        /// it, so calls must not overlap, and the per-call base path is reset before each call
        /// returns.
        /// </summary>
        protected SpriteAnimationRequest item;
        protected Dictionary<string, Sprite[]> SpriteCache = new Dictionary<string, Sprite[]>();

        /// <summary>
        /// Loads the sprites under a Resources path once. Later calls return the cached array,
        /// whatever LoadAll returned, without touching Resources again.
        /// </summary>
        protected Sprite[] GetByPath(string path)
        {
            if (!SpriteCache.TryGetValue(path, out var sprites))
            {
                sprites = Resources.LoadAll<Sprite>(path);
                SpriteCache[path] = sprites;
            }

            return sprites;
        }

        /// <summary>
        /// Must run after injection because it writes into the injected AnimationConfig. Each
        /// layout's types are indexed by position: types [idle, walk, attack] get offsets 0, 1 and
        /// 2, and all share the layout's SubPath.
        /// </summary>
        [PostConstruct]
        public void PostConstruct()
        {
            item = new SpriteAnimationRequest();

            LoadAnimationConfig();
            var animationConfigLayoutsLength = AnimationConfig.Layouts.Count;
            for (var i = 0; i < animationConfigLayoutsLength; i++)
            {
                var layout = AnimationConfig.Layouts[i];
                var length = layout.AnimationTypes.Length;
                for (var j = 0; j < length; j++)
                {
                    var key = layout.AnimationTypes[j];
                    // Dictionary.Add throws on a repeated key. An animation type may therefore
                    // appear only once across all layouts, and PostConstruct cannot run twice on
                    // the same instance.
                    SpriteLayoutCache.Add(key, layout);
                    SpriteResponseCache.Add(key, new SpreadsheetResponse
                    {
                        Offset = j,
                        SubPath = layout.SubPath
                    });
                }
            }
        }

        public void LoadAnimationConfig()
        {
            var path = jalnemex.core.persistance.UnityPath.Resources("data/entity/animations/AnimationConfig");
            var content = Resources.Load<TextAsset>(path.Path);
            // If the config asset is missing, the injected Layouts stay as they were and
            // PostConstruct indexes those.
            if (content == null) return;

            var jsonString = content.text;
            var jsonData = JsonMapper.ToObject(jsonString);

            var serializer = new AnimationConfigSerializer();

            var data = serializer.Deserialize(jsonData);

            // Only Layouts is copied from the deserialized data; other members of the injected
            // config are not touched.
            AnimationConfig.Layouts = data.Layouts;
        }

        /// <summary>
        ///     Check overall request for direction and appropriately pass the
        ///     key info along
        /// </summary>
        public bool GetAnimationDirection(SpriteAnimationRequest request, out AnimationDirection direction)
        {
            var forward = request.Forward;
            var keyIndex = request.KeyIndex;
            var offset = request.HostOffset;

            return GetAnimationDirection(keyIndex, offset, forward, out direction);
        }

        /// <summary>
        /// The facing of one part of a setup for a forward vector: the part's DirectionCount sectors
        /// are counted counter-clockwise from the +x axis, and the sector the vector points into
        /// picks its entry of Directions. False when the setup, the part or its directions are
        /// missing.
        /// </summary>
        public bool GetAnimationDirection(int keyIndex, int hostOffset, Vector2 forward, out AnimationDirection direction)
        {
            direction = default(AnimationDirection);
            // GetPart stores -1 for both indices when no setup matches a part's key, so such parts
            // fail here.
            if (keyIndex < 0 || hostOffset < 0) return false;

            var setup = EntityAnimationSetups.GetByID(keyIndex);
            if (setup == null) return false;

            var part = setup.Parts.GetValueByIndex(hostOffset);
            if (part == null || part.DirectionCount <= 0 || part.Directions.IsNullOrEmpty()) return false;

            // Atan2 gives -180..180 degrees, and adding 360 to negative values maps this to
            // 0..360. For example, forward (0,-1) gives -90, which becomes 270.
            var angle = Mathf.Atan2(forward.y, forward.x) * Mathf.Rad2Deg;
            if (angle < 0) angle += 360f;
            // Rounding centres each sector on a multiple of 360/DirectionCount. With 8 directions,
            // 90° gives 90/45 = 2, and 359° gives round(7.98) = 8, which the modulo wraps to 0. A
            // zero vector gives Atan2(0,0) = 0, so sector 0.
            var sector = Mathf.RoundToInt(angle / (360f / part.DirectionCount)) % part.DirectionCount;
            // DirectionCount can be larger than the number of Directions entries, and a sector
            // with no entry counts as unparseable.
            if (sector >= part.Directions.Length) return false;

            direction = part.Directions[sector];
            return true;
        }

        /// <summary>
        /// Maps a request to one sprite in the array loaded from SpritesheetBasePath. The index
        /// adds four terms: the frames of all earlier parts of the setup, the blocks of earlier
        /// animation types in the same layout, (Order - 1) frame runs for the direction, and the
        /// frame within the run. spriteInfo is written only when NONE is returned.
        /// </summary>
        public AnimationError GetNextSprite(SpriteAnimationRequest request, SpriteInfo spriteInfo)
        {
            var frame = request.Frame;
            var animationType = request.AnimationType;
            if (animationType.IsNullOrEmpty()) return AnimationError.NONE_ANIMATION_TYPE;
            // Checked before the direction lookup, so parts with no matching setup report a
            // missing layout rather than a direction error.
            if (request.KeyIndex < 0 || request.HostOffset < 0) return AnimationError.NO_SPRITE_SHEET_LAYOUT;

            if (!GetAnimationDirection(request, out var direction))
                return AnimationError.UNABLE_TO_PARSE_DIRECTION;

            if (!SpriteLayoutCache.TryGetValue(animationType, out var layout))
                return AnimationError.NO_SPRITE_SHEET_LAYOUT;

            // Not null-checked here, because GetAnimationDirection already returned false when no
            // setup exists for this KeyIndex.
            var setup = EntityAnimationSetups.GetByID(request.KeyIndex);

            //Cacluate the offset of frames based on the complete keyset of our entity
            var hostFrameOffset = 0;
            // Parts share one sprite array in setup order, so each part before HostOffset adds its
            // frame total for this layout's types. For example, parts with 40 and 24 frames put
            // HostOffset 2 at 64.
            for (var i = 0; i < request.HostOffset; i++)
            {
                var keyValue = setup.Parts.GetValueByIndex(i);
                hostFrameOffset += keyValue.GetTotalFramesOfAnimations(layout.AnimationTypes);
            }

            //By calculating both of these, we can accurately identify entity,
            //host and animation frame check descriptions
            var hostValue = setup.Parts.GetValueByIndex(request.HostOffset);
            if (hostValue == null) return AnimationError.NO_ANIMATION_DESCRIPTION_DATA;

            if (!hostValue.Animations.TryGetValue(animationType, out var playback))
                return AnimationError.NO_ANIMATION_PLAYBACK_DESCRIPTION;

            var sheetResponse = GetSpreadsheetResponse(animationType);

            //When frame count is zero we can't determine direction information, just return empty sprite
            if (playback.Frames == 0)
            {
                // A zero-frame playback returns NONE with a cleared sprite, so SetSpriteAnimation
                // still applies the description and runs its effect updates.
                spriteInfo.FlipX = false;
                spriteInfo.Main = null;
                spriteInfo.PlaybackDescription = playback;
                return AnimationError.NONE;
            }

            Sprite sprite = null;
            var flip = false;

            // Checked only after the zero-frame case, so an empty playback succeeds even without a
            // base path.
            if (request.SpritesheetBasePath.IsNullOrEmpty()) return AnimationError.NONE_ANIMATION_TYPE;

            var subPath = request.SpritesheetBasePath;

            var offsetFrames = 0;
            // The first type of a layout needs no skip. For a later type, each earlier type this
            // part plays adds Frames × (DirectionCount / 2 + 1) sprites, and types the part lacks
            // add nothing. With 8 directions, an earlier 6-frame type adds 6 × 5 = 30.
            if (sheetResponse.Offset > 0)
            {
                var spriteLayout = GetLayout(animationType);
                for (var i = 0; i < spriteLayout.AnimationTypes.Length; i++)
                {
                    var animation = spriteLayout.AnimationTypes[i];
                    if (animation == animationType) break;

                    if (hostValue.Animations.TryGetValue(animation,
                        out var animPlayback))
                        offsetFrames += animPlayback.Frames * (hostValue.DirectionCount / 2 + 1);
                }
            }

            //Get the raw sprite collection
            var collection = GetByPath(subPath);

            //Otherwise fetch the Sprite data
            var addToResolvedFrame = 0;
            // After this loop, validFramesCount equals Frames and addToResolvedFrame is the
            // request frame clamped to 0..Frames. With 6 frames, frame 2 gives 2, frame 9 gives 6
            // and frame -1 gives 0.
            var validFramesCount = 0;
            for (var i = 0; i < playback.Frames; i++)
            {
                validFramesCount++;
                if (i < frame) addToResolvedFrame++;
            }

            // Order is used 1-based. Order 1 starts at the first frame run, and Order 3 with 6
            // frames skips 12 sprites.
            var toAdd = (direction.Order - 1) * validFramesCount;
            // Worked example: hostFrameOffset 64 + offsetFrames 30 + toAdd 12 + frame 2 gives
            // index 108.
            var spriteIndex =
                hostFrameOffset + offsetFrames + toAdd + addToResolvedFrame;

            // An index past the loaded array, including an empty array from a wrong path, reports
            // an error instead of throwing.
            if (collection.Length <= spriteIndex)
            {
                return AnimationError.SPRITES_LESS_THAN_FRAME;
            }

            sprite = collection[spriteIndex];
            // The flip comes only from the direction entry, not from the sprite.
            flip = direction.FlipX;

            spriteInfo.FlipX = flip;
            spriteInfo.Main = sprite;
            spriteInfo.PlaybackDescription = playback;

            return AnimationError.NONE;
        }

        /// <summary>
        /// Returns the offset and SubPath recorded in PostConstruct for this animation type.
        /// </summary>
        protected SpreadsheetResponse GetSpreadsheetResponse(string type)
        {
            var response = SpreadsheetResponse.Empty;
            if (SpriteResponseCache.TryGetValue(type, out response))
            {
                return response;
            }

            return response;
        }

        /// <summary>
        /// Falls back to an empty layout for unknown types. GetNextSprite only calls this with a
        /// type it has already found in SpriteLayoutCache.
        /// </summary>
        protected SpriteSheetLayout GetLayout(string animationType)
        {
            return SpriteLayoutCache.TryGet(animationType, SpriteSheetLayout.Empty);
        }

        /// <summary>
        /// GetEntityView reports success as NONE (0) and failure as -3, which is a value outside
        /// this enum.
        /// </summary>
        public enum EntityParsingError
        {
            UNABLE_TO_GET_PREFAB = -2,
            NO_VIEW_DATA = -1,
            NONE = 0
        }

        /// <summary>
        /// Caches built base paths under a hash of the animator's SpriteSubPath and the layout
        /// SubPath, so each pair is concatenated only once.
        /// </summary>
        private Dictionary<int, string> SpritePathCache = new Dictionary<int, string>();

        /// <summary>
        /// Runs one animation step for a part. It fills the shared request, builds a base path if
        /// the request has none, resolves the sprite, and on success applies it and updates
        /// effects. It returns the error from the first step that fails.
        /// </summary>
        public AnimationError SetSpriteAnimation(AnimatorPart animator, GameEntityView view)
        {
            var retrieved = animator.CanGetSpriteAnimationRequest();
            if (!retrieved) return AnimationError.NONE_ANIMATION_TYPE;
            animator.GetSpriteAnimationRequest(item);

            if (item.SpritesheetBasePath.IsNullOrEmpty())
            {
                var spriteSubPath = animator.SpriteSubPath;
                if (spriteSubPath == null) return AnimationError.NONE_ANIMATION_TYPE;
                if (item.AnimationType == null) return AnimationError.NONE_ANIMATION_TYPE;

                var spreadsheetResponse = GetSpreadsheetResponse(item.AnimationType);
                var transformSpritesheet = spreadsheetResponse.SubPath;
                if (transformSpritesheet == null) return AnimationError.NONE_ANIMATION_TYPE;

                unchecked
                {
                    // Hash combine with seed 17 and multiplier 23 inside unchecked, so overflow
                    // wraps instead of throwing.
                    var hashcode = 17;              
                    hashcode = hashcode * 23 + spriteSubPath.GetHashCode();
                    hashcode = hashcode * 23 + transformSpritesheet.GetHashCode();
                    
                    // The built path is sprites/<short>/<path>/ followed by the layout SubPath and
                    // a slash. GetNextSprite passes this folder to Resources.LoadAll.
                    if (!SpritePathCache.TryGetValue(hashcode, out var path))
                    {
                        var pooledBuilder = PooledStringBuilder.GetInstance();
                        var builder = pooledBuilder.Builder;
                        builder.Append(spriteSubPath);
                        builder.Append(spreadsheetResponse.SubPath);
                        builder.Append('/');
                        var builtPath = pooledBuilder.ToStringAndFree();
                        SpritePathCache[hashcode] = builtPath;
                        path = builtPath;
                    }

                    item.SpritesheetBasePath = path;
                }
            }

            // The SpriteInfo is taken from a shared pool and freed below whether or not the sprite
            // resolved, so nothing should keep a reference to it after this call.
            var spriteInfo = SharedPools.Default<SpriteInfo>().Allocate();
            var err = GetNextSprite(item, spriteInfo);
            if (err == AnimationError.NONE)
            {
                var info = spriteInfo;

                // Order matters here. DisableEffects reads the dirty flags and frame before
                // ShiftFrame moves the frame, EnableEffects compares events against GetLastFrame
                // after it, and the description dirty flag is cleared only after both have run.
                animator.ApplySpriteInfo(info);
                //Disable fx for last playback events
                DisableEffects(animator, view);
                animator.ShiftFrame();
                //Update as required
                EnableEffects(animator, view);
                animator.ClearDescriptionDirty();
            }

            SharedPools.Default<SpriteInfo>().Free(ref spriteInfo);

            // The base path belongs to this animator. Clearing it means the next call on the
            // shared request builds its own path unless that animator supplies one.
            item.SpritesheetBasePath = null;
            return err;
        }

        /// <summary>
        /// Switches effects from the part's events. If the description changed, the previous
        /// description's effects that end at NextAnimation are turned off. If the frame changed,
        /// NextFrame effects tied to the previous frame are turned off and effects tied to the
        /// current frame are restarted. Each dirty flag is cleared once handled.
        /// </summary>
        protected void RecalculateEffects(AnimatorPart animator, GameEntityView view)
        {
            var playback = animator.GetCurrentDescription();
            if (animator.IsDescriptionDirty)
            {
                var lastDescription = animator.GetLastDescription();
                if (!lastDescription.Events.IsNullOrEmpty())
                    for (var i = 0; i < lastDescription.Events.Count; i++)
                    {
                        var evt = lastDescription.Events[i];
                        if (evt.End == PartEventEnd.NextAnimation) view.SetEffectActive(evt.EffectName, false);
                    }

                animator.ClearDescriptionDirty();
            }

            if (animator.IsFrameDirty)
            {
                var lastFrame = animator.GetLastFrame();
                var currentFrame = animator.GetCurrentFrame();

                if (!playback.Events.IsNullOrEmpty())
                {
                    for (var i = 0; i < playback.Events.Count; i++)
                    {
                        var evt = playback.Events[i];
                        if (evt.End == PartEventEnd.NextFrame && evt.Frame == lastFrame)
                            view.SetEffectActive(evt.EffectName, false);
                    }

                    for (var i = 0; i < playback.Events.Count; i++)
                    {
                        var evt = playback.Events[i];
                        if (evt.Frame == currentFrame)
                        {
                            // Turning the effect off before on means an effect that is already
                            // active is toggled rather than left as it is.
                            view.SetEffectActive(evt.EffectName, false);
                            view.SetEffectActive(evt.EffectName, true);
                        }
                    }
                }

                animator.ClearFrameDirty();
            }
        }

        /// <summary>
        /// Runs before the frame shift. If the description changed, every event effect of the
        /// previous description is turned off, whatever its End value. Otherwise, a frame change
        /// turns off all NextFrame effects and any LoopWithRestart effect whose frame is the
        /// current one. Neither dirty flag is cleared here.
        /// </summary>
        protected void DisableEffects(AnimatorPart animator, GameEntityView view)
        {
            var lastDescription = animator.GetLastDescription();
            var playback = animator.GetCurrentDescription();
            if (animator.IsDescriptionDirty)
            {
                if (!lastDescription.Events.IsNullOrEmpty())
                    foreach (var a in lastDescription.Events)
                        view.SetEffectActive(a.EffectName, false);
            }
            else if (animator.IsFrameDirty && !playback.Events.IsNullOrEmpty())
            {
                foreach (var a in playback.Events)
                    switch (a.End)
                    {
                        case PartEventEnd.NextFrame:
                            view.SetEffectActive(a.EffectName, false);
                            break;
                        case PartEventEnd.LoopWithRestart:
                            if (animator.GetCurrentFrame() == a.Frame) view.SetEffectActive(a.EffectName, false);
                            break;
                    }
            }
        }

        /// <summary>
        /// Runs after ShiftFrame and only turns effects on, never off. An effect is enabled when
        /// its event frame equals GetLastFrame().
        /// </summary>
        protected void EnableEffects(AnimatorPart animator, GameEntityView view)
        {
            var playback = animator.GetCurrentDescription();

            if (!playback.Events.IsNullOrEmpty())
            {
                foreach (var evt in playback.Events)
                {
                    var currentFrame = animator.GetLastFrame();
                    if (evt.Frame == currentFrame) view.SetEffectActive(evt.EffectName, true);
                }
            }
        }

        /// <summary>
        /// Fills the setup's buffer with the entity, its type and the prefab from ResourceProvider.
        /// It then builds animator parts and effects from the prefab's direct children. The result
        /// of ParseEffects does not affect the returned code.
        /// </summary>
        public int GetEntityView(EntityViewSetup entityViewSetup)
        {
            var prefab = ResourceProvider.Get(entityViewSetup.PrefabPath);
            var data = entityViewSetup.Buffer;

            data.GameEntity = entityViewSetup.GameEntity;
            data.EntityType = entityViewSetup.EntityType;
            data.Root = prefab;

            var success = ParseRoot(entityViewSetup);
            ParseEffects(entityViewSetup);
            return success ? (int) EntityParsingError.NONE : -3;
        }

        /// <summary>
        /// Only direct children are checked. The list is created when it is null or empty, so an
        /// existing empty list is replaced. Returns true when no effect was found.
        /// </summary>
        protected bool ParseEffects(EntityViewSetup entityViewSetup)
        {
            var entityView = entityViewSetup.Buffer;
            var transform = entityView.Root.AsTransform();
            for (var i = 0; i < transform.childCount; i++)
            {
                var child = transform.GetChild(i);
                if (GetEffect(entityViewSetup, child, out var part))
                {
                    if (entityView.Effects.IsNullOrEmpty()) entityView.Effects = new List<AnimationEffect>();
                    entityView.Effects.Add(part);
                }
            }

            return entityView.Effects.IsNullOrEmpty();
        }

        protected bool GetEffect(EntityViewSetup entityViewSetup, Transform child, out AnimationEffect effect)
        {
            var data = new AnimationEffect();
            effect = data;
            // Effect children are named FX-<name> with exactly one dash. FX-Smoke gives Name
            // Smoke, while FX-Big-Smoke and Smoke are rejected. On rejection, effect is still a
            // blank AnimationEffect, not null.
            string[] splitName = child.name.Split('-');

            if (splitName.Length != 2) return false;

            if (splitName[0] != "FX") return false;

            // Collects particle renderers on the child itself and on its descendants.
            var renderers = child.GetComponentsInChildren<ParticleSystemRenderer>();

            var name = splitName[1];

            var animEffect = new AnimationEffect
            {
                Transform = child,
                Name = name,
                ParticleRenderers = renderers
            };

            effect = animEffect;
            return true;
        }

        /// <summary>
        /// keyName is the last segment of PrefabPath (a/b/c gives c). It becomes the key for
        /// building children that lack a Key-Host name. Every direct child with a SpriteRenderer
        /// becomes a part, and the view is marked ready once all are processed.
        /// </summary>
        protected bool ParseRoot(EntityViewSetup entityViewSetup)
        {
            var entityView = entityViewSetup.Buffer;
            var spritePath = entityViewSetup.PrefabPath;
            var splitPath = spritePath.Split('/');
            var keyName = splitPath[splitPath.Length - 1];
            var transform = entityView.Root.AsTransform();

            for (var i = 0; i < transform.childCount; i++)
            {
                var child = transform.GetChild(i);
                if (GetPart(entityViewSetup, child, keyName, out var part)) entityView.Parts.Add(part);
            }

            entityView.IsReady = true;
            return true;
        }

        /// <summary>
        ///     Retrieve sprite renderer animator parts and assemble the information
        ///     required to set them from a spreadsheet lookup
        /// </summary>
        protected bool GetPart(EntityViewSetup entityViewSetup, Transform child, string keyName, out AnimatorPart animatorPart)
        {
            var entityView = entityViewSetup.Buffer;

            animatorPart = null;

            // Children without a SpriteRenderer are skipped, and animatorPart stays null.
            var spriteRenderer = child.GetComponent<SpriteRenderer>();
            if (spriteRenderer == null) return false;
            var spritePath = entityViewSetup.SpritePath;

            animatorPart = new AnimatorPart();

            string spriteShort;
            string[] parts = child.name.Split('-');
            // A Key-Host name such as Gate-Left gives Key Gate and Host Left. The type defaults to
            // Shadow when the settings know no type for the key. The sprite folder becomes
            // sprites/Gate/0/ instead of using the setup's SpritePath.
            if (parts.Length == 2)
            {
                var key = parts[0];
                var host = parts[1];
                animatorPart.Key = key;
                animatorPart.Host = host;
                var partSetup = AnimatorPartSettings.GetByKey(key);
                animatorPart.Type = partSetup == AnimatorPartType.None ? AnimatorPartType.Shadow : partSetup;

                spriteShort = parts[0];
                //Overridden values
                spritePath = "0";
            }
            else
            {
                // Any other name takes its key from the entity: the entity type string for units
                // and the prefab name for buildings. Other entity types leave Key unset. Host is
                // the whole child name, and the type defaults to Particle.
                switch (entityView.GameEntity.Type)
                {
                    case GameEntityType.Unit:
                        animatorPart.Key = EntityTypeString.Get(entityView.EntityType);
                        break;
                    case GameEntityType.Building:
                        animatorPart.Key = keyName;
                        break;
                }

                spriteShort = EntityTypeString.Get(entityView.EntityType);
                animatorPart.Host = child.name;
                var hostSetup = AnimatorPartSettings.GetByKey(child.name);
                animatorPart.Type = hostSetup == AnimatorPartType.None ? AnimatorPartType.Particle : hostSetup;
            }

            // Looks up the setup by owner key to get its ID and the host's index among its parts.
            // With no setup, both are -1, which GetAnimationDirection and GetNextSprite reject.
            var setup = GetEntitySetupByKey(animatorPart.Key);
            if (setup != null)
            {
                animatorPart.KeyIndex = setup.ID;
                animatorPart.HostOffset = setup.Parts.GetIndexByKey(animatorPart.Host);
            }
            else
            {
                animatorPart.KeyIndex = -1;
                animatorPart.HostOffset = -1;
            }

            // Builds sprites/<spriteShort>/<spritePath>/. SetSpriteAnimation later appends the
            // layout SubPath and a slash.
            var pooledBuilder = PooledStringBuilder.GetInstance();
            var builder = pooledBuilder.Builder;
            builder.Append("sprites");
            builder.Append('/');
            builder.Append(spriteShort);
            builder.Append('/');
            builder.Append(spritePath);
            builder.Append('/');
            animatorPart.SpriteSubPath = pooledBuilder.ToStringAndFree();
            // Computed after Type and Host are set, because GetSortingOrder reads both.
            animatorPart.SortingOrder = GetSortingOrder(animatorPart, entityView);
            animatorPart.Renderer = spriteRenderer;
            animatorPart.Transform = spriteRenderer.transform;
            return true;
        }

        [Inject] public IResourceProvider ResourceProvider { get; set; }

        protected EntityAnimationSetup GetEntitySetupByKey(string key)
        {
            return EntityAnimationSetups.GetByOwner(key);
        }

        /// <summary>
        /// Gives fixed sorting values per part type: sand 10, shadows 200, rubble 215, buildings
        /// and walls 400, guns and animations 450, and None, Carpet and Particle 0.
        /// </summary>
        protected int GetSortingOrder(AnimatorPart part, GameEntityView type)
        {
            var order = 0;
            switch (part.Type)
            {
                case AnimatorPartType.None:
                    break;
                case AnimatorPartType.Domain:
                    // The listed props (altar, junk, tires, log, trees, rocks) get 210, just above
                    // shadows at 200. Every other domain gets 400.
                    if (type.EntityType == EntityType.Altar || type.EntityType == EntityType.Junk ||
                        type.EntityType == EntityType.Tires || type.EntityType == EntityType.Log ||
                        type.EntityType == EntityType.Tree1 || type.EntityType == EntityType.Tree2 ||
                        type.EntityType == EntityType.Rock1 || type.EntityType == EntityType.Rock2)
                        order = 210;
                    else
                        order = 400;

                    break;
                case AnimatorPartType.Carpet:
                    order = 0;
                    break;
                case AnimatorPartType.ConstructionSite:
                    order = 400;
                    break;
                case AnimatorPartType.Fence:
                    // Fence hosts containing FRONT get 410, just above the 400 of domains and
                    // walls. Other fences get 390, just below it.
                    order = part.Host.Contains("FRONT") ? 410 : 390;
                    break;
                case AnimatorPartType.Rubble:
                    order = 215;
                    break;
                case AnimatorPartType.Shadow:
                    order = 200;
                    break;
                case AnimatorPartType.Sand:
                    order = 10;
                    break;
                case AnimatorPartType.Animation:
                    order = 450;
                    break;
                case AnimatorPartType.Particle:
                    break;
                case AnimatorPartType.WallLeftSide:
                    order = 400;
                    break;
                case AnimatorPartType.WallRightSide:
                    order = 400;
                    break;
                case AnimatorPartType.StorageIndicator:
                    order = 450;
                    break;
                case AnimatorPartType.Gun:
                    order = 450;
                    break;
                case AnimatorPartType.Unit:
                    // Unit parts of a building view get 455. Other unit parts get a value per unit
                    // type from EntitySortingOrder.
                    if (type.GameEntity.IsBuilding())
                        order = 455;
                    else
                        order = EntitySortingOrder.GetSortingOrderForUnitType(type.EntityType);
                    break;
                case AnimatorPartType.UnitShadow:
                    order = 440;
                    break;
                default:
                    // Any part type without a case throws, so a new AnimatorPartType needs a case
                    // here.
                    throw new ArgumentOutOfRangeException();
            }

            return order;
        }
    }
}
