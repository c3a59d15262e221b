// Stand-in for Unity's player: it builds the root of each scene that the game loads by name (the
// scene's ContextView on a GameObject, with the children that the code finds by name), removes it
// on unload, and what the scene holds beside it (the views its context binds that no code instantiates from a
// prefab), and runs the frame loop. Unity scenes themselves are not written.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.Json;
using Assets.Scripts.serialization.universal;
using GameServerStandIn;
using jalnemex.strategy.entity;
using LitJson;
using strange.extensions.context.api;
using strange.extensions.context.impl;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GamePlayer
{
	private static readonly Dictionary<string, string> SceneContextViews = new Dictionary<string, string>
	{
		{ "HomeSite", "jalnemex.strategy.scene.homesite.HomeSiteContextView" },
		{ "BattleSite", "jalnemex.strategy.scene.battlesite.BattleSiteContextView" },
		{ "SinglePlayerBattleSite", "jalnemex.strategy.scene.singlePlayerBattleSite.SinglePlayerBattleSiteContextView" },
		{ "EditDefaultLayout", "jalnemex.strategy.scene.editDefaultLayout.EditDefaultLayoutContextView" },
		{ "EditSiteLayout", "jalnemex.strategy.scene.editSiteLayout.EditSiteLayoutContextView" },
		{ "Test", "jalnemex.strategy.scene.test.TestContextView" }
	};

	private readonly Dictionary<string, GameObject> sceneRoots = new Dictionary<string, GameObject>();
	private readonly HashSet<object> startedContexts = new HashSet<object>();
	private readonly Action<string> print;
	private static GameServer runningServer;

	/// <summary>
	/// A new run of the game, against a new game-server stand-in, or against the given one (still running) when
	/// the game runs again with the same server.
	/// </summary>
	public GamePlayer(Action<string> print, GameServer server = null)
	{
		this.print = print;
		// A new player starts from nothing, as a new run of the game does.
		EngineLoop.Reset();
		Context.firstContext = null;
		SceneManager.SceneBuilder = BuildScene;
		MVCSContext.BindingsMapped = BuildSceneViews;
		EngineLoop.ScriptFailed += exception => print("script failed: " + exception.GetType().Name + ": " + exception.Message);
		// The game's server is the stand-in on 127.0.0.1: the player's server data file points the game at
		// it, and the game trusts its certificate.
		if (server == null)
		{
			// The server keeps its players beside this device's folder between runs, as the game's server keeps them.
			server = new GameServer { StateFile = Application.persistentDataPath.TrimEnd(Path.DirectorySeparatorChar) + ".server" };
			server.Start();
			// A new player starts with the server's default layout, which the game's developers send with
			// update_default_layout (the EditDefaultLayout scene's save): the game's default base.
			server.UpdateDefaultLayout(DefaultLayoutFields());
		}
		if (runningServer != server)
		{
			runningServer?.Stop();
		}
		Server = runningServer = server;
		File.WriteAllText(Path.Combine(Application.persistentDataPath, "PlayerServerData"), Server.PlayerServerData);
		// The game reads its telemetry server from its network config, which the host's build ships: the stand-in.
		JsonData network = JsonMapper.ToObject(Resources.Load<TextAsset>("data/config/Network").text);
		network["TelemetryServer"] = Server.SecureAddress;
		Resources.AddText("data/config/Network", network.ToJson());
		UnityEngine.Networking.UnityWebRequest.TrustedCertificate = GameServer.Certificate;
	}

	/// <summary>
	/// The fields HttpUpdateDefaultLayoutCommand sends for the game's default base: the entities of
	/// data/entity/EntityModelsDefault (read as FakeData reads that file) written as the command writes
	/// them, and the Gold, Water and Ruby of the default currency values.
	/// </summary>
	private static Dictionary<string, string> DefaultLayoutFields()
	{
		var entities = new List<EntityMutableModel>();
		new CsvCollectionSerializer<EntityMutableModel> { Serializer = new EntityMutableModelSerializerNew() }
			.Deserialize(entities, new StringReader(Resources.Load<TextAsset>("data/entity/EntityModelsDefault").text));
		var layout = new StringBuilder();
		var writer = new JsonWriter(layout);
		writer.WriteArrayStart();
		foreach (var entity in entities)
		{
			writer.WriteObjectStart();
			writer.WritePropertyName("id");
			writer.Write(entity.ID);
			writer.WritePropertyName("type");
			writer.Write((int)entity.Type);
			writer.WritePropertyName("x");
			writer.Write((int)entity.Coordinates.x);
			writer.WritePropertyName("y");
			writer.Write((int)entity.Coordinates.y);
			writer.WritePropertyName("level");
			writer.Write(entity.Level);
			writer.WriteObjectEnd();
		}
		writer.WriteArrayEnd();
		var fields = new Dictionary<string, string> { { "Layout", layout.ToString() } };
		string currencies = Resources.Load<TextAsset>("data/currency/CurrencyDefaultValues").text;
		foreach (string[] row in new CSVFileParserService().GetRowDataListFromDataString(currencies, true))
		{
			if (row[0] == "Gold" || row[0] == "Water" || row[0] == "Ruby")
			{
				fields[row[0]] = row[1];
			}
		}
		return fields;
	}

	/// <summary>The game-server stand-in this player's game talks to.</summary>
	public GameServer Server { get; }

	public GameObject LoadingRoot { get; private set; }

	public List<string> StartedContexts { get; } = new List<string>();

	/// <summary>
	/// Loads the Loading scene and runs frames until the home site's context has started and a
	/// few frames more have run, or until the frame limit. A scene given beside (such as the Test scene) is
	/// loaded on top of the game once the home site stands, as the editor opens it beside the running game.
	/// </summary>
	public void Run(int frameLimit, float deltaTime = 1f / 30f, string scene = null)
	{
		SceneManager.LoadScene("Loading");
		int framesAfterHomeSite = -1;
		for (int frame = 0; frame < frameLimit && framesAfterHomeSite < 30; frame++)
		{
			KeepServerData();
			WaitForNetwork();
			EngineLoop.Frame(deltaTime);
			ReportContexts();
			if (framesAfterHomeSite >= 0 || StartedContexts.Contains("HomeSiteContext"))
			{
				if (framesAfterHomeSite++ < 0 && scene != null)
				{
					SceneManager.LoadSceneAsync(scene, LoadSceneMode.Additive);
				}
			}
		}
	}

	/// <summary>
	/// Runs more frames, as the game goes on after the start.
	/// </summary>
	public void Frames(int count, float deltaTime = 1f / 30f)
	{
		for (int frame = 0; frame < count; frame++)
		{
			KeepServerData();
			WaitForNetwork();
			EngineLoop.Frame(deltaTime);
			ReportContexts();
		}
	}

	/// <summary>
	/// The context of a loaded scene ("Loading" for the main context), or null.
	/// </summary>
	public IContext ContextOf(string sceneName)
	{
		GameObject root;
		ContextView contextView = sceneRoots.TryGetValue(sceneName, out root) && root != null ? root.GetComponent<ContextView>() : null;
		return contextView != null ? contextView.context : null;
	}

	/// <summary>
	/// Writes the server data file again when the game has deleted it (a profile reset deletes the persistent
	/// files before it reloads), so that the game keeps talking to the stand-in and not to the address in the code.
	/// </summary>
	private void KeepServerData()
	{
		string file = Path.Combine(Application.persistentDataPath, "PlayerServerData");
		if (!File.Exists(file))
		{
			File.WriteAllText(file, Server.PlayerServerData);
		}
	}

	/// <summary>
	/// Lets the game's web requests in flight be answered before the next frame (up to ten seconds),
	/// so that the frames count the same however fast the machine answers.
	/// </summary>
	private static void WaitForNetwork()
	{
		var waited = System.Diagnostics.Stopwatch.StartNew();
		while (UnityEngine.Networking.UnityWebRequest.RequestsInFlight > 0 && waited.ElapsedMilliseconds < 10000)
		{
			System.Threading.Thread.Sleep(1);
		}
	}

	private GameObject BuildScene(string sceneName)
	{
		var root = new GameObject(sceneName);
		var ui = new GameObject("UI");
		new GameObject("SafeArea").transform.SetParent(ui.transform);
		ui.transform.SetParent(root.transform);
		if (sceneName == "Loading")
		{
			var camera = new GameObject("UserInterfaceCamera");
			camera.AddComponent<Camera>();
			camera.transform.SetParent(root.transform);
			root.AddComponent<jalnemex.strategy.scene.main.MainContextView>();
			root.AddComponent<jalnemex.strategy.scene.main.MainStarter>();
			LoadingRoot = root;
		}
		else
		{
			string typeName;
			Type viewType = SceneContextViews.TryGetValue(sceneName, out typeName) ? Type.GetType(typeName + ", Game") : null;
			// A site's camera sits on its own object beside the UI, as full-screen popups hide it.
			var siteCamera = new GameObject("Camera").AddComponent<Camera>();
			siteCamera.transform.SetParent(root.transform);
			if (viewType != null)
			{
				// The scene gives its view that camera (a site view's "camera" field).
				root.AddComponent(viewType);
				viewType.GetField("camera")?.SetValue(root.GetComponent(viewType), siteCamera);
			}
			else
			{
				print("scene " + sceneName + " has no context view in the build");
			}
		}
		sceneRoots[sceneName] = root;
		print("scene loaded: " + sceneName);
		return root;
	}

	private void ReportContexts()
	{
		foreach (var pair in new List<KeyValuePair<string, GameObject>>(sceneRoots))
		{
			if (pair.Value == null)
			{
				print("scene unloaded: " + pair.Key);
				sceneRoots.Remove(pair.Key);
				continue;
			}
			var contextView = pair.Value.GetComponent<ContextView>();
			if (contextView != null && contextView.context != null && startedContexts.Add(contextView.context))
			{
				string contextName = contextView.context.GetType().Name;
				StartedContexts.Add(contextName);
				print("context started: " + contextName);
			}
		}
	}

	/// <summary>
	/// Builds what a scene that this player loaded holds beside its root, once its context has mapped its
	/// bindings and before it mediates the views under its ContextView and launches: each view that the context binds in its mediationBinder and that no code
	/// instantiates from a prefab, under the root (so that the context mediates it), its serialized
	/// fields filled as a prefab's are. The user interface's views come from the screens' prefabs: a screen is
	/// named after its UserInterfaceStateType (as UIControllerNew loads it), and its parts are the views of the
	/// user interface's namespaces. A site view gets the site camera and a touch handler on the scene.
	/// </summary>
	private void BuildSceneViews(MVCSContext context)
	{
		var root = (GameObject)context.contextView;
		string scene = null;
		foreach (var pair in sceneRoots)
		{
			scene = pair.Value == root ? pair.Key : scene;
		}
		if (scene == null)
		{
			return;
		}
		var bindings = (IDictionary)typeof(strange.framework.impl.Binder).GetField("bindings", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(context.mediationBinder);
		foreach (Type viewType in new ArrayList(bindings.Keys))
		{
			// An object that needs more than a prefab's default parts ships as a prefab file under scenes/<scene>/,
			// named after its view or as the file names it; a part of the user interface stands under UI/SafeArea.
			var shipped = Resources.Load<GameObject>("scenes/" + scene + "/" + viewType.Name);
			if (shipped != null)
			{
				UnityEngine.Object.Instantiate(shipped, FromPrefab(viewType) ? root.transform.Find("UI/SafeArea") : root.transform).name = shipped.name;
				continue;
			}
			if (FromPrefab(viewType))
			{
				continue;
			}
			var view = new GameObject(viewType.Name);
			view.SetActive(false);
			view.transform.SetParent(root.transform);
			var component = view.AddComponent(viewType);
			if (component is jalnemex.strategy.scene.site.SiteView site)
			{
				site._camera = root.transform.Find("Camera").GetComponent<Camera>();
				var touchHandler = new GameObject("TouchHandler").AddComponent<jalnemex.strategy.scene.touch.TouchHandler>();
				touchHandler.transform.SetParent(root.transform);
				typeof(jalnemex.strategy.scene.site.SiteView).GetField("_touchHandler", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(site, touchHandler);
			}
			PrefabFile.Fill(component);
			view.SetActive(true);
		}
	}

	/// <summary>
	/// A view comes from a prefab, not from the scene, when it is a screen (named after its UserInterfaceStateType,
	/// as UIControllerNew loads it), a component that a shipped prefab file names, or a part that a serialized
	/// field of such a component holds (which the default fill makes), and so on.
	/// </summary>
	private static bool FromPrefab(Type viewType)
	{
		string name = viewType.Name.EndsWith("View") ? viewType.Name.Substring(0, viewType.Name.Length - 4) : viewType.Name;
		if (Enum.IsDefined(typeof(jalnemex.strategy.scene.userInterface.UserInterfaceStateType), name) || viewType.Namespace == typeof(jalnemex.strategy.scene.userInterface.UserInterfaceStateType).Namespace || IsWindow(viewType))
		{
			return true;
		}
		if (prefabTypes == null)
		{
			var names = new HashSet<string>();
			string resources = Path.Combine(AppContext.BaseDirectory, "Resources");
			foreach (string file in Directory.GetFiles(resources, "*.prefab", SearchOption.AllDirectories))
			{
				// The scenes' own objects (scenes/<scene>/) are no prefabs that the game instantiates.
				if (!file.StartsWith(Path.Combine(resources, "scenes")))
				{
					ComponentNames(JsonDocument.Parse(File.ReadAllText(file)).RootElement, names);
				}
			}
			prefabTypes = new HashSet<Type>();
			foreach (Type type in viewType.Assembly.GetTypes())
			{
				if (names.Contains(type.Name) || names.Contains(type.FullName))
				{
					AddWithParts(type);
				}
			}
		}
		return prefabTypes.Contains(viewType);
	}

	private static HashSet<Type> prefabTypes;

	private static bool IsWindow(Type type)
	{
		for (; type != null; type = type.BaseType)
		{
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(jalnemex.core.ui.UIWindow<>))
			{
				return true;
			}
		}
		return false;
	}

	private static void ComponentNames(JsonElement node, HashSet<string> names)
	{
		if (node.ValueKind == JsonValueKind.Array)
		{
			foreach (var item in node.EnumerateArray())
			{
				ComponentNames(item, names);
			}
		}
		else if (node.ValueKind == JsonValueKind.Object)
		{
			foreach (var property in node.EnumerateObject())
			{
				if (property.Name == "components")
				{
					foreach (var component in property.Value.EnumerateArray())
					{
						names.Add(component.GetString());
					}
				}
				ComponentNames(property.Value, names);
			}
		}
	}

	/// <summary>A type and, in turn, the components that its serialized fields hold (a list's or an array's items).</summary>
	private static void AddWithParts(Type type)
	{
		if (!prefabTypes.Add(type))
		{
			return;
		}
		for (; type != null && type != typeof(MonoBehaviour); type = type.BaseType)
		{
			foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				var kind = field.FieldType;
				kind = kind.IsArray ? kind.GetElementType() : kind.IsGenericType ? kind.GetGenericArguments()[0] : kind;
				if ((field.IsPublic || field.IsDefined(typeof(SerializeField), true)) && typeof(MonoBehaviour).IsAssignableFrom(kind))
				{
					AddWithParts(kind);
				}
			}
		}
	}
}
