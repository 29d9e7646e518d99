// Shared set-up for the tests: the engine, the plugin stand-ins, PlayerPrefs and the game's singletons start afresh.
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest
{
	protected GameTest()
	{
		Host.Reset();
		PluginStandIns.ResetAll();
		PlayerPrefs.path = Path.Combine(Path.GetTempPath(), "game-tests", "PlayerPrefs.txt");
		PlayerPrefs.Reload();
		PlayerPrefs.DeleteAll();
		typeof(DallaVo.CurrencyManager).GetField("retrievedCurrency", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, false);
		Fresh<DallaVo.ShopController>();
		Fresh<PopUpManager>();
		Fresh<StageManager>();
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
