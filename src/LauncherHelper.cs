using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class LauncherHelper
{
	public static readonly LauncherHelper Instance = new LauncherHelper();

	public Dictionary<string, AssemblyLoader> dictAssemblyLoader = new Dictionary<string, AssemblyLoader>();

	public static string strPersistentDir => Application.persistentDataPath + "/";

	public static string strStreamingAssetsDir => Application.streamingAssetsPath + "/";

	public bool IsDebugBuild => Debug.isDebugBuild;

	/// <summary>
	/// The downloaded file where there is one, else the one shipped with the build.
	/// </summary>
	public string GetFilePath(string fileName)
	{
		string downloaded = $"{strPersistentDir}gamecode/{fileName}";
		return File.Exists(downloaded) ? downloaded : $"{strStreamingAssetsDir}gamecode/{fileName}";
	}

	/// <summary>
	/// Deletes the downloaded update when it belongs to another app version, then records this one.
	/// </summary>
	public void CheckAndDeleteOldUpdateRes()
	{
		string versionPath = $"{strPersistentDir}updateversion.txt";
		string updateDir = $"{strPersistentDir}gamecode/";
		if (File.Exists(versionPath) && File.ReadAllText(versionPath) != Application.version && Directory.Exists(updateDir))
		{
			Directory.Delete(updateDir, true);
		}
		File.WriteAllText(versionPath, Application.version);
	}

	public void SendBuryPoint(string pointName)
	{
		// No tracking service is in this code, so the point is only logged.
		Debug.Log($"SendBuryPoint {pointName}");
	}
}
