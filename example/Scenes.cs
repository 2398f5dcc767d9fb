/*
 * Builds scenes by name for the engine host: Start installs Build as the scene builder and loads
 * Title, and Build runs the method that Table lists under the name. A scene method creates its top
 * objects through Root, which leaves them inactive and records them in the shared roots list, then
 * sets the links the scene needs through Linked, Child and direct field sets. Build switches every
 * recorded root on only after that method returns, then empties the list for the next scene.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
	/// <summary>
	/// The scene table: builds each scene by name as the editor would have saved it, while inactive, then
	/// switches its roots on. The engine's serialized-field filling builds the rest; a scene adds only the
	/// links that no rule can guess.
	/// </summary>
	public static partial class Scenes
	{
		/// <summary>
		/// Scene names as Build receives them; a name not listed here makes Build throw before
		/// anything is built.
		/// </summary>
		public static readonly Dictionary<string, Action> Table = new Dictionary<string, Action>
		{
			{ "Title", Title }, { "FirstTime", FirstTime }, { "LoadingScene", LoadingScene },
			{ "MainMonScene", MainMonScene }, { "MainMonSceneTutorial", MainMonSceneTutorial },
			{ "MonsterInventory", MonsterInventory }, { "MonsterInventoryTutorial", MonsterInventoryTutorial },
			{ "ItemInventory", ItemInventory }, { "WorldMap", WorldMap }, { "WorldMapTutorial", WorldMapTutorial },
			{ "Gachapon", Gachapon }, { "GachaponTutorial", GachaponTutorial },
			{ "BattleScene", BattleScene }, { "BattleSceneTutorial", BattleSceneTutorial },
		};

		/// <summary>Sets the engine's scene builder and loads the first scene.</summary>
		public static void Start()
		{
			EngineHost.SceneBuilder = Build;
			EngineHost.LoadScene("Title");
		}

		public static void Build(string name)
		{
			Console.WriteLine("[scene] " + name);
			Action build;
			if (!Table.TryGetValue(name, out build)) throw new ArgumentException("no scene " + name);
			build();
			// Roots stay off until this point, and clearing leaves the list empty for the next
			// scene's build.
			foreach (GameObject root in roots) root.SetActive(true);
			roots.Clear();
		}

		static readonly List<GameObject> roots = new List<GameObject>();

		/// <summary>A root object, inactive until the whole scene stands.</summary>
		static GameObject Root(string name)
		{
			GameObject go = new GameObject(name);
			// Off from creation, so the object stays inactive while the scene method sets its
			// links.
			go.SetActive(false);
			roots.Add(go);
			return go;
		}

		static RectTransform Canvas()
		{
			GameObject go = Root("Canvas");
			go.AddComponent<Canvas>();
			RectTransform rt = (RectTransform)go.transform;
			rt.sizeDelta = new Vector2(768, 1366);
			return rt;
		}

		static GameObject Scripts(params Type[] types)
		{
			GameObject go = Root("Scripts");
			// All given components sit on one Scripts root, so GetComponent on the returned object
			// reaches any of them.
			foreach (Type t in types) go.AddComponent(t);
			return go;
		}

		static void Bottom(bool tutorial)
		{
			Root("BottomPanel").AddComponent(tutorial ? typeof(BottomPanelTutorial) : typeof(BottomPanel));
		}

		/// <summary>Links a component's fields now, so the table can reach what they point at.</summary>
		static T Linked<T>(T c) where T : Component
		{
			EngineHost.FillFields(c);
			return c;
		}

		static GameObject Child(Component parent, string name, params Type[] types)
		{
			GameObject go = new GameObject(name, types);
			// Passing false keeps the new child's local position, rotation and scale instead of
			// changing them to hold its world placement.
			go.transform.SetParent(parent.transform, false);
			return go;
		}

		static void Title()
		{
			RectTransform canvas = Canvas();
			TitleScene title = Scripts(typeof(TitleScene)).GetComponent<TitleScene>();
			title.canvas = canvas;
			// Title activates and clears its roots itself before reaching
			// GameSparksController.Instance, so its objects are already on by then; Build's own
			// pass then finds the list empty.
			foreach (GameObject root in roots) root.SetActive(true);
			roots.Clear();
			GameSparksController account = GameSparksController.Instance;
		}

		static void FirstTime()
		{
			Canvas();
			Scripts(typeof(FirstTime));
		}

		static void LoadingScene()
		{
			Canvas();
			Scripts(typeof(LoadingScene));
		}

		static void WorldMap()
		{
			Canvas();
			WorldMap map = Scripts(typeof(WorldMap)).GetComponent<WorldMap>();
			Bottom(false);
			BuildMaps(map);
		}

		/// <summary>One DungeonMap per group of dungeons, a DungeonNode per dungeon, in stage order.</summary>
		static void BuildMaps(WorldMap map)
		{
			const int perMap = 3;
			// Fields are filled first, since the arrow buttons, mapContainer and each node's parts
			// used below are reached through them.
			Linked(map);
			map.btnArrowUp.onClick.AddListener(map.ButtonClick_ArrowUp);
			map.btnArrowDown.onClick.AddListener(map.ButtonClickArrowDown);
			map.mapContainer.AddComponent<GridLayoutGroup>();
			DungeonData[] dungeons = Resources.LoadAll<DungeonData>("Data/DungeonData");
			List<DungeonMap> maps = new List<DungeonMap>();
			// Three dungeons per map in load order: with 7 dungeons, i runs 0, 3, 6, so Map1 holds
			// dungeons 0 to 2, Map2 3 to 5 and Map3 only dungeon 6.
			for (int i = 0; i < dungeons.Length; i += perMap)
			{
				DungeonMap dm = Child(map.mapContainer.transform, "Map" + (maps.Count + 1), typeof(DungeonMap)).GetComponent<DungeonMap>();
				List<DungeonNode> nodes = new List<DungeonNode>();
				for (int j = i; j < Math.Min(i + perMap, dungeons.Length); j++)
				{
					DungeonNode node = Child(dm, dungeons[j].dungeonId, typeof(DungeonNode)).GetComponent<DungeonNode>();
					node.dungeonId = dungeons[j].dungeonId;
					Linked(node);
					// The label's text moves under goLabel once linking has made both, keeping its
					// local placement.
					node.txtLabel.transform.SetParent(node.goLabel.transform, false);
					GameObject[] stars = new GameObject[3];
					for (int s = 0; s < 3; s++) stars[s] = Child(node.starContainer.transform, "Star" + (s + 1));
					node.startList = stars;
					nodes.Add(node);
				}
				dm.dungeonList = nodes.ToArray();
				maps.Add(dm);
			}
			map.mapList = maps.ToArray();
		}

		static void WorldMapTutorial()
		{
			Canvas();
			Scripts(typeof(TutorialWorldMap), typeof(DungeonTutorial));
			Bottom(true);
		}

		static void Gachapon()
		{
			Canvas();
			GachaponScripts();
			Bottom(false);
		}

		static GameObject GachaponScripts()
		{
			GameObject scripts = Scripts(typeof(Gachapon));
			// The inner Linked fills Gachapon's fields to reach resultDialog, the outer fills the
			// dialog's own to reach rarityStar, which then gets five star children.
			GachaponResultDialog result = Linked(Linked(scripts.GetComponent<Gachapon>()).resultDialog);
			for (int s = 0; s < 5; s++) Child(result.rarityStar, "Star" + (s + 1));
			return scripts;
		}

		static void GachaponTutorial()
		{
			Canvas();
			GachaponScripts().AddComponent<TutorialGachapon>();
			Bottom(true);
		}
	}
}
