// Shared set-up for the tests: the engine, the plugin stand-ins, PlayerPrefs and the game's singletons start afresh.
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest
{
	// The game's static fields as they started, put back before each test (destroyed singletons, run-once flags).
	static readonly List<KeyValuePair<FieldInfo, object>> statics = typeof(StageManager).Assembly.GetTypes()
		.Where(t => !t.ContainsGenericParameters)
		.SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
		.Where(f => !f.IsInitOnly && !f.IsLiteral)
		.Select(f => new KeyValuePair<FieldInfo, object>(f, f.GetValue(null))).ToList();

	protected GameTest()
	{
		Host.Reset();
		UnityEngine.Random.seed = 1;
		Scenes.Register();
		PluginStandIns.ResetAll();
		PlayerPrefs.path = Path.Combine(Path.GetTempPath(), "game-tests", "PlayerPrefs.txt");
		PlayerPrefs.Reload();
		PlayerPrefs.DeleteAll();
		foreach (KeyValuePair<FieldInfo, object> f in statics) f.Key.SetValue(null, f.Value);
		Fresh<DallaVo.ShopController>();
		Fresh<PopUpManager>();
		Fresh<StageManager>();
	}

	protected const string Prefix = "com.dallavo.paperglidervsgnomes.";

	protected static void Own(params string[] products) { foreach (string p in products) DallaVo.ShopController.Instance.purchasedItem(Prefix + p).purchased = true; }

	// Starts the app on the menu and waits for the billing check to answer.
	protected static void StartApp()
	{
		Host.Start();
		Assert.True(Player.WaitUntil(() => PurchaseManager.Instance.IABavailable, 2));
	}

	// Starts "S{stage+1}L{level+1}" as Level.Play does: through the loading screen.
	protected static SceneManager StartLevel(int stage, int level)
	{
		StageManager.Instance.CurrentStage = stage;
		StageManager.Instance.CurrentLevel = level;
		string name = "S" + (stage + 1) + "L" + (level + 1);
		StageManager.Instance.SceneToLoad = name;
		Application.LoadLevel("LoadLevel");
		Assert.True(Player.WaitForScene("LoadLevel", 1));
		Assert.True(Player.WaitForScene(name, 10));
		Player.Frame();		// GameManager, made in SceneManager.Start, starts
		return Scenes.sceneManager;
	}

	// The player's first touch (a tap on the sky), then every gnome's hitpoints run out.
	protected static void DestroyGnomes()
	{
		Player.Tap(new Vector2(Screen.width * 0.75f, Screen.height * 0.9f));
		foreach (GameObject g in Scenes.LiveGnomes()) g.GetComponent<Hitpoints>().TriggerAction();
	}

	// The game's plain singletons live for the process: run their constructor again on a cleared instance.
	protected static T Fresh<T>() where T : class
	{
		T instance = DallaVo.SingletonBase<T>.Instance;
		foreach (FieldInfo f in typeof(T).GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
			f.SetValue(instance, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
		typeof(T).GetConstructor(BindingFlags.Instance | BindingFlags.NonPublic, null, Type.EmptyTypes, null).Invoke(instance, null);
		return instance;
	}
}
