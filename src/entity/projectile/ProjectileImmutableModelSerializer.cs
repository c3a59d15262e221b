/*
 * Builds a ProjectileImmutableModel from one JSON config record; Serialize throws, so this is
 * read-only. Deserialize first tries the effect parsers in order (damage, then spring trap, then
 * heal). Each parser reads the EffectType field and returns false unless it matches. After that,
 * Deserialize reads the scalar fields with zero defaults and the destination type with a Dynamic
 * default. The damage and spring-trap parsers share one request object: they clear its lists, let
 * DamageParser fill them with level/value pairs, and turn each pair into one effect in a
 * dictionary keyed by level. Because that request is held across calls, one instance holds state
 * between parses.
 */
using jalnemex.core.serialization;
using Assets.Scripts.serialization.universal;
using LitJson;
using UnityEngine;
using Exception = System.Exception;
using System.Collections.Generic;

namespace jalnemex.strategy.entity.projectile {
	
	public class ProjectileImmutableModelSerializer : Assets.Scripts.serialization.universal.ISerializer<ProjectileImmutableModel> {
		/// <summary>
		/// Column pattern handed to DamageParser; its single capture group takes the digits after
		/// "lvl", which fits the request's int.TryParse key parser.
		/// </summary>
		protected const string DamageRegex = "^Value \\(lvl (\\d+)\\)?$";
		
		/// <summary>
		/// JSON field names read by Deserialize and the effect parsers; note that the
		/// ProjectileDestinationType constant maps to the field "DestinationType", not its own
		/// name.
		/// </summary>
		protected const string ID          = "ID";
		protected const string EntityType  = "EntityType";
		protected const string PrefabPath  = "PrefabPath";
		protected const string MovementSpeed= "MovementSpeed";
		protected const string ProjectileDestinationType = "DestinationType";
		protected const string RangeMin    = "RangeMin";
		protected const string RangeMax    = "RangeMax";
		protected const string Radius      = "Radius";
		protected const string DamageType  = "DamageType";
		protected const string ArcHeight   = "ArcHeight";
		protected const string ProjectileType   = "ProjectileType";
		protected const string TileColumns     = "TileColumns";
		protected const string TileRows        = "TileRows";
		protected const string TileTimeSwitchDelay = "TileTimeSwitchDelay";
		
		protected const string EffectType  = "EffectType";
		
		/// <summary>
		/// Field names for firing rhythm; Deserialize stores them in AttackCooldown, BurstShotCount
		/// and BurstShotTimeGap. Unlike the other names, these three are public.
		/// </summary>
		public const string Cooldown = "Cooldown";
		public const string BurstCount = "BurstShotCount";
		public const string BurstTimeGap = "BurstShotTimeGap";
		
		protected readonly KeyValueCsvParser  DamageParser;

		
		
		/// <summary>
		/// Shared by both effect parsers, which clear and refill its Keys and Values lists on every
		/// call; the resulting effect dictionary is built from request.Keys itself.
		/// </summary>
		private KeyValueCsvParser.Request<int,float> request;
		public ProjectileImmutableModelSerializer () {
			// Keys are parsed with int.TryParse and values with JsonDataExtensions.ToFloat, so
			// each parsed pair is a (level, number).
			request = new KeyValueCsvParser.Request<int, float> () {
				Keys        = new List<int> (),
				Values      = new List<float> (),
				ValueParser = JsonDataExtensions.ToFloat,
				KeyParser   = int.TryParse
			};
			
			DamageParser    = new KeyValueCsvParser (DamageRegex);
		}
		
		public void Serialize (ProjectileImmutableModel value, JsonData jsonData) {
			// Writing a model back to JSON isn't supported.
			throw new System.NotSupportedException ();
		}
		

		
		
		public ProjectileImmutableModel Deserialize (JsonData jsonData) {
			ProjectileImmutableModel value  = new ProjectileImmutableModel ();

			jalnemex.core.collections.IReadOnlyDictionary<int,IProjectileEffect> buffer = null;
			
			// The || chain short-circuits: the first parser that returns true stops it, and its
			// buffer is kept. If a parser matches the type but finds no level pairs, it returns
			// false, and the later parsers reset buffer to null. So a Damage record with no value
			// columns ends with ProjectileEffects null, not empty.
			bool isValid = ParseDamageEffects(jsonData, out buffer) ||
			               ParseSpringTrapEffect(jsonData, out buffer) || 
			               ParseHealEffects(jsonData, out buffer);
			
			value.ProjectileEffects = buffer;
			
			// TryInt/TryFloat(0) give 0 for values they can't read, so absent numeric settings
			// become zero.
			value.ID                = jsonData.GetByKey(ID).TryInt(0);
            // Enum values are looked up by their name string.
            value.Type              = EnumParser.Default.GetEnumElementFromName<EntityType>(jsonData.GetByKey(EntityType).ToString());
			value.PrefabPath        = jsonData.GetByKey(PrefabPath).ToString();
            value.MovementSpeed 	= jsonData.GetByKey(MovementSpeed).TryFloat(0);
            value.ProjectileType    = EnumParser.Default.GetEnumElementFromName<ProjectileType>(jsonData.GetByKey(ProjectileType).ToString());
            value.ArcHeight         = jsonData.GetByKey(ArcHeight).TryFloat(0);
            value.TileColumns       = jsonData.GetByKey(TileColumns).TryInt(0);
            value.TileRows          = jsonData.GetByKey(TileRows).TryInt(0);
            value.TileTimeSwitchDelay = jsonData.GetByKey(TileTimeSwitchDelay).TryFloat(0);
            value.AttackCooldown    = jsonData.GetByKey(Cooldown).TryFloat(0);
            value.BurstShotCount    = jsonData.GetByKey(BurstCount).TryInt(0);
            value.BurstShotTimeGap  = jsonData.GetByKey(BurstTimeGap).TryFloat(0);
            
            JsonData csvItem = jsonData.GetByKey(ProjectileDestinationType);
            // An absent DestinationType field falls back to Dynamic; other values are looked up by
            // name.
            if(csvItem == null) {
	            value.DestinationType= jalnemex.strategy.entity.projectile.ProjectileDestinationType.Dynamic;
            }else {
	            string destinationTypeString     = csvItem.ToString();
	            value.DestinationType = EnumParser.Default.GetEnumElementFromName<ProjectileDestinationType>(destinationTypeString);
            }

			return value;
		}
		
		protected bool ParseDamageEffects (JsonData jsonData, out jalnemex.core.collections.IReadOnlyDictionary<int, IProjectileEffect> buffer) {
			bool result = false;
			buffer = null;
			
			// Returns before touching the shared request when the record holds another effect
			// type.
			ProjectileEffectType effectType  = jsonData.StringtoEnum<ProjectileEffectType> (EffectType);
			if(effectType != ProjectileEffectType.Damage) {
				return false;
			}
			
			// The request is reused, so pairs from an earlier record must be cleared first.
			request.Keys.Clear ();
			request.Values.Clear ();
			
			// Pooled list; it is returned to the pool once the dictionary has been built from it.
			List<IProjectileEffect> internalBuffer  = jalnemex.core.pools.ListPool<IProjectileEffect>.Allocate ();
			float radius      = jsonData.GetByKey (Radius).TryFloat (0);
			float rangeMin    = jsonData.GetByKey (RangeMin).TryFloat (0);
			float rangeMax    = jsonData.GetByKey (RangeMax).TryFloat (0);
			DamageType type   = jsonData.StringtoEnum<DamageType> (DamageType);
			
			
			// Keys[i] and Values[i] form one pair. For example, keys [1,2] with values [10,15]
			// give two effects: level 1 dealing 10 and level 2 dealing 15. Both share the record's
			// radius, ranges and damage type.
			if (DamageParser.Parse (jsonData, request)) {
				for (int i = 0; i < request.Values.Count; i++) {
					int           level   = request.Keys [i];
					float          value  = request.Values [i];
					ProjectileDamageEffect effect = new ProjectileDamageEffect {
						Level           = level,
						EffectRadius    = radius,
						RangeMin        = rangeMin,
						RangeMax        = rangeMax,
						Value           = value,
						DamageType      = type
					};
					// True only when at least one pair was parsed.
					result = true;
					internalBuffer.Add (effect);
				}
			}

			// Built even when no pairs were found, giving an empty dictionary keyed by level.
			buffer = new jalnemex.core.collections.ReadOnlyDictionary<int, IProjectileEffect> (request.Keys, internalBuffer, null, true);
			jalnemex.core.pools.ListPool<IProjectileEffect>.Free (ref internalBuffer);
			return result;
		}
		
		/// <summary>
		/// Same flow as ParseDamageEffects, but each level's value becomes SpringCapacity and no
		/// damage type is read.
		/// </summary>
		protected bool ParseSpringTrapEffect (JsonData jsonData, out jalnemex.core.collections.IReadOnlyDictionary<int, IProjectileEffect> buffer) {
			bool result = false;
			buffer = null;
			
			ProjectileEffectType effectType  = jsonData.StringtoEnum<ProjectileEffectType> (EffectType);
			if(effectType != ProjectileEffectType.SpringTrap) {
				return false;
			}
			
			request.Keys.Clear ();
			request.Values.Clear ();
			
			List<IProjectileEffect> internalBuffer = jalnemex.core.pools.ListPool<IProjectileEffect>.Allocate ();
			float radius      = jsonData.GetByKey (Radius).TryFloat (0);
			float rangeMin    = jsonData.GetByKey (RangeMin).TryFloat (0);
			float rangeMax    = jsonData.GetByKey (RangeMax).TryFloat (0);
			
			if (DamageParser.Parse (jsonData, request)) {
				for (int i = 0; i < request.Values.Count; i++) {
					int           level = request.Keys [i];
					float          value = request.Values [i];
					// Set inside the loop, so the result is true only when at least one level pair
					// exists.
					result = true;
					
					ProjectileSpringTrapEffect effect = new ProjectileSpringTrapEffect {
						Level           = level,
						EffectRadius    = radius,
						RangeMin        = rangeMin,
						RangeMax        = rangeMax,
						
						SpringCapacity  = value
					};
					
					internalBuffer.Add (effect);
				}
			}
			
			buffer = new jalnemex.core.collections.ReadOnlyDictionary<int, IProjectileEffect> (request.Keys, internalBuffer, null, true);
			jalnemex.core.pools.ListPool<IProjectileEffect>.Free (ref internalBuffer);
			return result;
		}
		
		/// <summary>
		/// Returns false with a null buffer for every input, so Heal records end up with no
		/// effects.
		/// </summary>
		protected bool ParseHealEffects (JsonData jsonData, out jalnemex.core.collections.IReadOnlyDictionary<int, IProjectileEffect> buffer) {
			buffer = null;
			
			ProjectileEffectType effectType  = jsonData.StringtoEnum<ProjectileEffectType> (EffectType);
			if(effectType != ProjectileEffectType.Heal) {
				return false;
			}
			return false;
		}
	}
}
