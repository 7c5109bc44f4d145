using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using DG.Tweening;
using SolbeTro;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base of every test: a fresh engine, fresh saved data (a new GAME_DATA_DIR), fresh plain
/// singletons and global values, the device answering unpaid; exceptions the engine logs fail the test.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly List<string> Exceptions = new List<string>();

    private static readonly FieldInfo[] Globals = typeof(GlobalVarMgr).GetFields(BindingFlags.Public | BindingFlags.Static);
    private static readonly object[] GlobalDefaults = Array.ConvertAll(Globals, field => field.GetValue(null));

    protected GameTest()
    {
        Singleton<DBMgr>.Instance.Close();
        EngineHost.Reset();
        DOTween.KillAll();
        AndroidDevice.Reset();
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N")));
        foreach (Type type in typeof(DBMgr).Assembly.GetTypes())
        {
            if (type.IsClass && !type.IsAbstract && !type.ContainsGenericParameters && type.GetConstructor(Type.EmptyTypes) != null)
            {
                typeof(Singleton<>).MakeGenericType(type).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            }
        }
        for (int i = 0; i < Globals.Length; i++)
        {
            Globals[i].SetValue(null, GlobalDefaults[i]);
        }
        Application.logMessageReceived += OnLog;
    }

    private void OnLog(string message, string stackTrace, LogType type)
    {
        if (type == LogType.Exception)
        {
            Exceptions.Add(message);
        }
    }

    public virtual void Dispose()
    {
        Application.logMessageReceived -= OnLog;
        Assert.Empty(Exceptions);
    }

    /// <summary>
    /// An item prefab registered in ItemsPool and spawned from it, as the road builder places it.
    /// </summary>
    protected static T Spawn<T>(string name, Action<GameObject> build) where T : SolbeTro.ItemBase
    {
        PathologicalGames.SpawnPool pool = PathologicalGames.PoolManager.Pools.ContainsKey("ItemsPool") ? PathologicalGames.PoolManager.Pools["ItemsPool"] : PathologicalGames.PoolManager.Pools.Create("ItemsPool");
        if (!pool.prefabs.ContainsKey(name))
        {
            GameObject prefab = new GameObject(name);
            prefab.SetActive(false);
            build(prefab);
            pool.prefabs[name] = prefab.transform;
        }
        T item = pool.Spawn(name).GetComponent<T>();
        item.Init();
        return item;
    }

    /// <summary>
    /// A scene object with the given path of children, made like a scene would hold it.
    /// </summary>
    protected static GameObject Child(GameObject parent, string path)
    {
        return LoadingScene.Child(parent, path);
    }
}
