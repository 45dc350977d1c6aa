using System;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts on an empty scene, as the engine would after loading one, with Steam English.
/// </summary>
public abstract class Scene : IDisposable
{
	protected Scene()
	{
		Host.Reset();
		Steamworks.SteamApps.language = "english";
		Rewired.ReInput.isReady = false;
		Rewired.ReInput.players.Clear();
	}

	public virtual void Dispose() { Host.Reset(); }

	/// <summary>Adds T to an inactive object, sets its serialized fields, then activates it.</summary>
	protected static T Create<T>(string name, params (string, object)[] fields) where T : Component
	{
		var go = new GameObject(name);
		go.SetActive(false);
		var c = go.AddComponent<T>();
		foreach (var (field, value) in fields)
			Host.SetField(c, field, value);
		go.SetActive(true);
		return c;
	}

	protected static void Frames(int count, float deltaTime = 0.1f)
	{
		for (int i = 0; i < count; i++)
			Host.RunFrame(deltaTime);
	}
}
