// The scene table: for each scene that the game loads, the game scripts that the scene holds, on the objects by
// which the code finds them, how the scene's objects start, and the game scripts that prefabs carry. Nothing in src/
// creates these.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class Scenes
{
	// scene -> (object path, scripts on it). Objects are made first, then the scripts are added in order,
	// so that each script's Awake finds the scene's objects.
	static readonly Dictionary<string, (string path, Type[] scripts)[]> s_Scenes = new Dictionary<string, (string, Type[])[]>
	{
		{ "AppInit", new[] { ("AppInit", new[] { typeof(AppInit) }), ("CheckFrame", new[] { typeof(CheckFrame) }) } },
		{ "Logo", new[] { ("UI Root", new Type[0]), ("Logo", new[] { typeof(Logo) }) } },
		{ "Title", new[] { ("UI Root", new[] { typeof(GuiManager_Title) }), ("Sound", new[] { typeof(SoundManager) }) } },
		{ "Game", new[] {
			("UI Root", new[] { typeof(GuiManager_Game) }),
			("CameraManager", new Type[0]),
			("AdsManager", new[] { typeof(IronSourceManager), typeof(UnityAdsManager) }) } },
		{ "ResetRelease", new[] { ("ResetRelease", new[] { typeof(ResetRelease) }) } },
	};

	// scene -> how its objects start, before the scripts' Awake: the Game scene holds hidden what the code finds by
	// path and only shows on a condition, and its game camera carries NGUI's UI scale at the top of the floors.
	static readonly Dictionary<string, Action> s_Start = new Dictionary<string, Action>
	{
		{ "Game", () =>
			{
				foreach (string name in new[] { "TipBox", "Boost", "TutSeq7", "TutSeq8", "TutSeq9", "TutSeq10" })
					GameObject.Find("UI Root/S_01_UIPanel/Anchor_Top/" + name).SetActive(false);
				Transform camera = GameObject.Find("CameraManager/Camera_Game").transform;
				camera.localScale = Vector3.one * (2f / 1280f);
				camera.localPosition = new Vector3(0f, -1f, 0f);
			} },
	};

	static readonly Dictionary<string, Type[]> s_Prefabs = new Dictionary<string, Type[]>
	{
		{ "[Prefabs]/SectionAdd", new[] { typeof(SectionAdd) } },
		{ "[Prefabs]/Construction", new[] { typeof(UIEventListener), typeof(Construction) } },
		{ "[Prefabs]/[Gui]/LoadingWait", new[] { typeof(LoadingWait) } },
	};

	public static void Install()
	{
		Engine.sceneBuilder = Build;
		Resources.prefabBuilder = (path, go) =>
		{
			if (s_Prefabs.TryGetValue(path, out Type[] scripts)) foreach (Type t in scripts) go.AddComponent(t);
		};
	}

	static void Build(string scene)
	{
		if (!s_Scenes.TryGetValue(scene, out var objects)) { Debug.LogError("No such scene: " + scene); return; }
		List<GameObject> made = new List<GameObject>();
		foreach (var (path, _) in objects)
		{
			int slash = path.IndexOf('/');
			made.Add(slash < 0 ? new GameObject(path) : GameObject.Find(path));
		}
		if (s_Start.TryGetValue(scene, out Action start)) start();
		for (int i = 0; i < objects.Length; i++)
			foreach (Type t in objects[i].scripts) made[i].AddComponent(t);
	}
}
