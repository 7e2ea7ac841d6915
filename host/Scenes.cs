// The scene table: for each scene that the game loads, the game scripts that the scene holds, on the objects by
// which the code finds them, and the game scripts that prefabs carry. Nothing in src/ creates these.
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
		for (int i = 0; i < objects.Length; i++)
			foreach (Type t in objects[i].scripts) made[i].AddComponent(t);
	}
}
