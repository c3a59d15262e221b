// Engine stand-in machinery (not a Unity type) behind Resources.Load of a prefab. Unity's prefab assets are not
// rebuilt: a prefab ships as a small JSON file, <path>.prefab under Resources, built here asleep, as an asset is.
// A node is {"name", "active", "components": [type names], "fields": {field: value}, "children": [nodes]}; a
// field's value is a node (a part named after the field, or the node's "name": a part already there by that name or
// path is the one meant), a prefab path or the path of a part already built, from the node or a parent (a string, for a GameObject or
// Component field), a list of those, a serializable struct or class whose fields are given so, or a plain value.
// Then Fill gives every serialized field of the game's scripts that is still unset what a prefab would: a
// GameObject or Component field a part named after it (filled in turn), a list or array an empty one.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace UnityEngine
{
	public static class PrefabFile
	{
		private const BindingFlags InstanceMembers = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
		private static readonly Dictionary<string, Type> componentTypes = new Dictionary<string, Type>();
		private static readonly JsonSerializerOptions Options = new JsonSerializerOptions { IncludeFields = true, Converters = { new JsonStringEnumConverter() } };

		internal static GameObject Build(string path, string json)
		{
			var root = new GameObject(Path.GetFileName(path), typeof(RectTransform));
			root.transform.Detach();
			root.isAsset = true;
			using (var document = JsonDocument.Parse(json))
			{
				// A scene's own object may name itself; a prefab is named after its file.
				JsonElement name;
				if (document.RootElement.TryGetProperty("name", out name))
				{
					root.name = name.GetString();
				}
				BuildNode(root, document.RootElement);
			}
			return root;
		}

		// Host hook: gives the view's unset serialized fields, and those of the parts it gets, what a prefab gives them.
		public static T Fill<T>(T component) where T : Component
		{
			Fill(component, new List<Type>());
			return component;
		}

		private static void BuildNode(GameObject go, JsonElement node)
		{
			JsonElement value;
			if (node.TryGetProperty("components", out value))
			{
				foreach (var name in value.EnumerateArray())
				{
					go.AddComponent(ComponentType(name.GetString()));
				}
			}
			if (node.TryGetProperty("children", out value))
			{
				foreach (var child in value.EnumerateArray())
				{
					BuildNode(Part(go, child.GetProperty("name").GetString()), child);
				}
			}
			if (node.TryGetProperty("fields", out value))
			{
				foreach (var field in value.EnumerateObject())
				{
					SetField(go, field.Name, field.Value);
				}
			}
			foreach (var component in go.components.ToArray())
			{
				if (component is MonoBehaviour)
				{
					Fill(component, new List<Type>());
				}
			}
			if (node.TryGetProperty("active", out value) && !value.GetBoolean())
			{
				go.SetActive(false);
			}
		}

		private static void SetField(GameObject go, string name, JsonElement value)
		{
			foreach (var component in go.components)
			{
				for (var type = component.GetType(); type != null; type = type.BaseType)
				{
					var field = type.GetField(name, InstanceMembers | BindingFlags.DeclaredOnly);
					var property = field == null ? type.GetProperty(name, InstanceMembers | BindingFlags.DeclaredOnly) : null;
					if (field != null || (property != null && property.CanWrite))
					{
						Type kind = field != null ? field.FieldType : property.PropertyType;
						object result = Value(go, name, kind, value);
						if (field != null)
						{
							field.SetValue(component, result);
						}
						else
						{
							property.SetValue(component, result);
						}
						return;
					}
				}
			}
			throw new InvalidOperationException("No component of " + go.name + " has a field " + name);
		}

		private static object Value(GameObject go, string name, Type kind, JsonElement value)
		{
			if (value.ValueKind == JsonValueKind.Array)
			{
				Type item = kind.IsArray ? kind.GetElementType() : kind.GetGenericArguments()[0];
				var list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(item));
				foreach (var element in value.EnumerateArray())
				{
					list.Add(Value(go, name, item, element));
				}
				if (!kind.IsArray)
				{
					return list;
				}
				var array = Array.CreateInstance(item, list.Count);
				list.CopyTo(array, 0);
				return array;
			}
			if (value.ValueKind == JsonValueKind.Object && kind != typeof(GameObject) && !typeof(Component).IsAssignableFrom(kind))
			{
				object item = Activator.CreateInstance(kind, true);
				foreach (var member in value.EnumerateObject())
				{
					var field = kind.GetField(member.Name, InstanceMembers);
					field.SetValue(item, Value(go, member.Name, field.FieldType, member.Value));
				}
				return item;
			}
			if (value.ValueKind == JsonValueKind.Object)
			{
				JsonElement partName;
				var path = value.TryGetProperty("name", out partName) ? partName.GetString() : name;
				var found = go.transform.Find(path);
				var part = found != null ? found.gameObject : Part(go, path);
				BuildNode(part, value);
				return Reference(part, kind);
			}
			if (value.ValueKind == JsonValueKind.String && (kind == typeof(GameObject) || typeof(Component).IsAssignableFrom(kind)))
			{
				// The path of a part already built, from the node or, failing that, from one of its parents.
				Transform built = null;
				for (var from = go.transform; built == null && from != null; from = from.parent)
				{
					built = from.Find(value.GetString());
				}
				if (built != null)
				{
					return Reference(built.gameObject, kind);
				}
				var prefab = Resources.Load<GameObject>(value.GetString());
				if (prefab == null)
				{
					throw new FileNotFoundException("No prefab at " + value.GetString());
				}
				return Reference(prefab, kind);
			}
			return JsonSerializer.Deserialize(value.GetRawText(), kind, Options);
		}

		private static object Reference(GameObject go, Type kind)
		{
			return kind == typeof(GameObject) ? (object)go : go.GetComponent(kind) ?? go.AddComponent(kind);
		}

		private static GameObject Part(GameObject parent, string name)
		{
			var part = new GameObject(name, typeof(RectTransform));
			part.transform.SetParent(parent.transform, false);
			return part;
		}

		private static void Fill(Component component, List<Type> filling)
		{
			filling.Add(component.GetType());
			for (var type = component.GetType(); typeof(MonoBehaviour).IsAssignableFrom(type) && type != typeof(MonoBehaviour); type = type.BaseType)
			{
				if (ObjectCloner.IsEngineType(type))
				{
					continue;
				}
				foreach (var field in type.GetFields(InstanceMembers | BindingFlags.DeclaredOnly))
				{
					Type kind = field.FieldType;
					if (field.IsInitOnly || !ObjectCloner.IsSerialized(field) || !ReferenceEquals(field.GetValue(component), null))
					{
						continue;
					}
					if (kind.IsArray)
					{
						field.SetValue(component, Array.CreateInstance(kind.GetElementType(), 0));
					}
					else if (kind.IsGenericType && kind.GetGenericTypeDefinition() == typeof(List<>))
					{
						field.SetValue(component, Activator.CreateInstance(kind));
					}
					else if (kind == typeof(GameObject) || (typeof(Component).IsAssignableFrom(kind) && !kind.IsAbstract && !filling.Contains(kind)))
					{
						var part = Part(component.gameObject, field.Name);
						var value = Reference(part, kind);
						if (value is MonoBehaviour behaviour)
						{
							Fill(behaviour, filling);
						}
						field.SetValue(component, value);
					}
				}
			}
			filling.Remove(component.GetType());
		}

		private static Type ComponentType(string name)
		{
			Type found;
			if (componentTypes.TryGetValue(name, out found))
			{
				return found;
			}
			foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type[] types;
				try
				{
					types = assembly.GetTypes();
				}
				catch (ReflectionTypeLoadException exception)
				{
					types = exception.Types;
				}
				foreach (var type in types)
				{
					if (type != null && typeof(Component).IsAssignableFrom(type) && (type.FullName == name || type.Name == name))
					{
						if (found != null && type.FullName != name)
						{
							throw new InvalidOperationException("The component name " + name + " is ambiguous: give its full name");
						}
						found = type;
					}
				}
			}
			componentTypes[name] = found ?? throw new InvalidOperationException("No component type " + name);
			return found;
		}
	}
}
