// Engine stand-in machinery (not a Unity type) behind Object.Instantiate: a deep copy of a GameObject with its
// children and components. Each component is a new instance of the same type whose fields are copied as Unity
// serializes them (the script's public and [SerializeField] fields, every field of the engine's own parts);
// references to objects inside the copied hierarchy point to their copies, UnityEvents start empty, lists and
// arrays are copied, [Serializable] plain classes and structs are copied in depth.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.Events;

namespace UnityEngine
{
	internal static class ObjectCloner
	{
		private const BindingFlags InstanceFields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		internal static Object Instantiate(Object original, Transform parent, bool worldPositionStays, Vector3? position, Quaternion? rotation)
		{
			if (ReferenceEquals(original, null) || original.destroyed)
			{
				throw new ArgumentException("The Object you want to instantiate is null.");
			}
			GameObject source = original as GameObject ?? (original as Component)?.gameObject;
			if (ReferenceEquals(source, null))
			{
				// Unity clones an asset through serialization, so its arrays and lists belong to
				// the copy alone. This memberwise copy shares them with the original.
				var copy = original.ShallowCopy();
				copy.name = original.name + "(Clone)";
				return copy;
			}
			var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject clone = null;
			EngineLoop.SuspendActivation();
			try
			{
				clone = CloneTree(source, map);
				foreach (var pair in map)
				{
					if (pair.Key is Component)
					{
						CopyFields(pair.Key, pair.Value, map);
					}
				}
				clone.name = source.name + "(Clone)";
				Transform sourceTransform = source.transform;
				Transform t = clone.transform;
				if (!ReferenceEquals(parent, null))
				{
					t.Detach();
					t.parentTransform = parent;
					parent.children.Add(t);
					if (worldPositionStays)
					{
						t.position = sourceTransform.position;
						t.rotation = sourceTransform.rotation;
					}
				}
				else
				{
					t.localPositionValue = sourceTransform.position;
					t.localRotationValue = sourceTransform.rotation;
					t.localScaleValue = sourceTransform.lossyScale;
				}
				if (position.HasValue)
				{
					t.position = position.Value;
				}
				if (rotation.HasValue)
				{
					t.rotation = rotation.Value;
				}
			}
			finally
			{
				EngineLoop.ResumeActivation(clone);
			}
			return original is GameObject ? clone : map[original];
		}

		private static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
		{
			var clone = new GameObject(source.name);
			if (source.transform is RectTransform)
			{
				clone.transform.ReplaceWithRectTransform();
			}
			clone.activeSelfValue = source.activeSelfValue;
			clone.tag = source.tag;
			map[source] = clone;
			Transform from = source.transform;
			Transform to = clone.transform;
			map[from] = to;
			to.localPositionValue = from.localPositionValue;
			to.localRotationValue = from.localRotationValue;
			to.localScaleValue = from.localScaleValue;
			for (int i = 1; i < source.components.Count; i++)
			{
				var component = source.components[i];
				if (component.destroyed)
				{
					continue;
				}
				var copy = (Component)Activator.CreateInstance(component.GetType(), true);
				copy.gameObject = clone;
				clone.components.Add(copy);
				if (component is Behaviour behaviour)
				{
					((Behaviour)copy).enabledValue = behaviour.enabledValue;
				}
				map[component] = copy;
			}
			foreach (var child in from.children)
			{
				if (child.gameObject.destroyed)
				{
					continue;
				}
				var childClone = CloneTree(child.gameObject, map);
				childClone.transform.Detach();
				childClone.transform.parentTransform = to;
				to.children.Add(childClone.transform);
			}
			return clone;
		}

		private static bool IsEngineBase(Type type)
		{
			return type == typeof(Object) || type == typeof(Component) || type == typeof(Behaviour) || type == typeof(MonoBehaviour) || type == typeof(Transform) || type == typeof(GameObject);
		}

		private static void CopyFields(object source, object target, Dictionary<Object, Object> map)
		{
			for (var type = source.GetType(); type != null && !IsEngineBase(type); type = type.BaseType)
			{
				bool engineType = IsEngineType(type);
				foreach (var field in type.GetFields(InstanceFields))
				{
					if (field.IsLiteral || typeof(Delegate).IsAssignableFrom(field.FieldType))
					{
						continue;
					}
					if (!engineType && (field.IsInitOnly || !IsSerialized(field)))
					{
						continue;
					}
					field.SetValue(target, CopyValue(field.GetValue(source), map, 0));
				}
			}
		}

		internal static bool IsSerialized(FieldInfo field)
		{
			return (field.IsPublic || field.IsDefined(typeof(SerializeField), true)) && !field.IsDefined(typeof(NonSerializedAttribute), false) && IsSerializableType(field.FieldType);
		}

		private static bool IsSerializableType(Type type)
		{
			if (type.IsPrimitive || type.IsEnum || type == typeof(string) || typeof(Object).IsAssignableFrom(type) || typeof(UnityEventBase).IsAssignableFrom(type))
			{
				return true;
			}
			if (type.IsArray)
			{
				return type.GetArrayRank() == 1 && IsSerializableType(type.GetElementType());
			}
			if (type.IsGenericType)
			{
				return type.GetGenericTypeDefinition() == typeof(List<>) && IsSerializableType(type.GetGenericArguments()[0]);
			}
			if (IsEngineType(type))
			{
				return true;
			}
			return type.IsDefined(typeof(SerializableAttribute), false) && !type.IsInterface && !type.IsAbstract && !IsSystemType(type) && !typeof(Delegate).IsAssignableFrom(type);
		}

		// The engine stand-in's own types (UnityEngine.*, TMPro, DG.Tweening), as opposed to the game's.
		internal static bool IsEngineType(Type type)
		{
			var ns = type.Namespace;
			return type.Assembly == typeof(Object).Assembly && ns != null
				&& (ns == "UnityEngine" || ns.StartsWith("UnityEngine.", StringComparison.Ordinal) || ns == "TMPro" || ns.StartsWith("DG.", StringComparison.Ordinal));
		}

		private static bool IsSystemType(Type type)
		{
			var ns = type.Namespace;
			return ns != null && (ns == "System" || ns.StartsWith("System.", StringComparison.Ordinal));
		}

		private static object CopyValue(object value, Dictionary<Object, Object> map, int depth)
		{
			// A null field stays null in this stub. Unity's serializer gives a cloned script an
			// empty string, an empty array or list, or a fresh instance of a [Serializable] class
			// in its place.
			if (value == null)
			{
				return null;
			}
			if (value is Object o)
			{
				return map.TryGetValue(o, out var mapped) ? mapped : o;
			}
			var type = value.GetType();
			// A [Serializable] struct of the game's is copied in depth below, as its references are remapped too.
			bool serializableStruct = type.IsValueType && !type.IsPrimitive && !type.IsEnum && type.IsDefined(typeof(SerializableAttribute), false);
			if ((type.IsValueType && !serializableStruct) || value is string)
			{
				return value;
			}
			if (value is UnityEventBase)
			{
				return Activator.CreateInstance(type, true);
			}
			if (value is Array array && array.Rank == 1)
			{
				var copy = Array.CreateInstance(type.GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++)
				{
					copy.SetValue(CopyValue(array.GetValue(i), map, depth), i);
				}
				return copy;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Dictionary<,>))
			{
				return Activator.CreateInstance(type, value);
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				var copy = (IList)Activator.CreateInstance(type);
				foreach (var item in (IList)value)
				{
					copy.Add(CopyValue(item, map, depth));
				}
				return copy;
			}
			// Nesting is copied to at most 7 levels, fewer than the 10 levels Unity serializes.
			// Deeper [Serializable] objects fall through to the final return and are handed back
			// as the same instance.
			if (depth < 7 && type.IsDefined(typeof(SerializableAttribute), false) && !type.IsGenericType && !IsSystemType(type) && !IsEngineType(type))
			{
				object copy = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
					? Activator.CreateInstance(type, true)
					: RuntimeHelpers.GetUninitializedObject(type);
				for (var t = type; t != null && t != typeof(object); t = t.BaseType)
				{
					foreach (var field in t.GetFields(InstanceFields))
					{
						if (!field.IsLiteral && !field.IsInitOnly && IsSerialized(field))
						{
							field.SetValue(copy, CopyValue(field.GetValue(value), map, depth + 1));
						}
					}
				}
				return copy;
			}
			return value;
		}
	}
}
