/*
 * Gives the xunit test classes a fresh engine for each test: xunit builds a new instance per test,
 * so the constructor clears the static scene and loader map and points the app at new folders, and
 * Dispose unsubscribes the log capture.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using UnityEngine;
using Xunit;

// The engine and LauncherHelper hold static state.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from an empty scene, no registered loaders, new persistent and StreamingAssets
/// folders with the AOT bundles, and records what is logged.
/// </summary>
public abstract class EngineTest : IDisposable
{
	protected readonly List<string> logs = new List<string>();
	protected readonly List<string> errors = new List<string>();
	protected readonly string persistentDir = NewDir();

	protected EngineTest()
	{
		// Inactive objects are included; a child already removed with its destroyed parent is
		// skipped, since DestroyObject returns once the object is off the scene.
		foreach (var go in UnityEngine.Object.FindObjectsOfType<GameObject>(true))
		{
			UnityEngine.Object.Destroy(go);
		}
		LauncherHelper.Instance.dictAssemblyLoader.Clear();
		Application.persistentDataPath = persistentDir;
		Application.streamingAssetsPath = NewDir();
		Application.version = "1.0";
		string runtimeDir = Path.GetDirectoryName(typeof(object).Assembly.Location);
		foreach (string dll in AOTGenericReferences.PatchedAOTAssemblyList)
		{
			string name = Path.GetFileNameWithoutExtension(dll);
			// For example System.Core.dll from the runtime's folder becomes
			// gamecode/aot/system.core.unity3d holding the entry System.Core.bytes.
			Bundle($"{Application.streamingAssetsPath}/gamecode/aot/{name.ToLower()}.unity3d", $"{name}.bytes", File.ReadAllBytes(Path.Combine(runtimeDir, dll)));
		}
		// Subscribed after the cleanup, so OnDestroy logs from the previous test's objects are not
		// recorded.
		Application.logMessageReceived += Capture;
	}

	public void Dispose()
	{
		Application.logMessageReceived -= Capture;
	}

	protected static void Bundle(string path, string assetName, byte[] bytes)
	{
		Directory.CreateDirectory(Path.GetDirectoryName(path));
		using var zip = ZipFile.Open(path, ZipArchiveMode.Create);
		using var stream = zip.CreateEntry(assetName).Open();
		stream.Write(bytes);
	}

	private static string NewDir()
	{
		return Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;
	}

	private void Capture(string condition, string stackTrace, LogType type)
	{
		(type == LogType.Error ? errors : logs).Add(condition);
	}
}
