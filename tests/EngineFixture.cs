using System;
using System.IO;
using UnityEngine;

// Every test class derives from this: a fresh engine and a fresh save folder per test.
public abstract class EngineFixture : IDisposable
{
	protected readonly string save_dir;

	protected EngineFixture()
	{
		Host.Reset();
		save_dir = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(save_dir);
		Application.persistentDataPath = save_dir;
	}

	public void Dispose()
	{
		Host.Reset();
		try { Directory.Delete(save_dir, true); } catch (IOException) { }
	}
}
