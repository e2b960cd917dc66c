using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class LauncherTests : EngineTest
{
	[Fact]
	public void MainbeginAddsMainAndAotTypesAndRemovesItself()
	{
		var main = new GameObject("Main");
		main.AddComponent<mainbegin>();

		Player.RunFrame();

		Assert.NotNull(main.GetComponent<Main>());
		Assert.NotNull(main.GetComponent<AotTypes>());
		Assert.Null(main.GetComponent<mainbegin>());
	}

	[Fact]
	public void AssemblyLoaderForAMissingAssemblyAnswersNullAndLogsIt()
	{
		var loader = new AssemblyLoader("NoSuchAssembly");

		Assert.Null(loader.AssemblyGetType("GameInstance"));
		Assert.Null(loader.GetField("GameInstance", "IsUpdateFinsh"));
		Assert.Null(loader.CreateInstance("GameInstance"));
		Assert.Contains(errors, e => e.Contains("NoSuchAssembly"));
	}

	[Fact]
	public void OldUpdateResIsDeletedOnlyForAnotherAppVersion()
	{
		string updateDir = Path.Combine(persistentDir, "gamecode");
		Directory.CreateDirectory(updateDir);

		LauncherHelper.Instance.CheckAndDeleteOldUpdateRes();
		LauncherHelper.Instance.CheckAndDeleteOldUpdateRes();
		Assert.True(Directory.Exists(updateDir));

		Application.version = "1.1";
		LauncherHelper.Instance.CheckAndDeleteOldUpdateRes();
		Assert.False(Directory.Exists(updateDir));
	}

	[Fact]
	public void StartAttachesTheVolumeManagerAndGameInstanceComp()
	{
		var volume = new GameObject("GlobalVolume");
		Launch(2);

#if !UNITY_WEBGL
		Assert.Contains("URP_VolumeManager", Names(volume));
#else
		Assert.Contains("LoadOriginalDifferentialHybridAssembly ClientUI OK", logs);
#endif
		Assert.Contains("GameInstanceComp", Names(GameObject.Find("HotUpdateMain")));
		Assert.Contains("SendBuryPoint Start_LoadLauncher", logs);
		Assert.True(File.Exists(Path.Combine(persistentDir, "updateversion.txt")));
		Assert.Empty(errors);
	}

#if !UNITY_WEBGL
	[Fact]
	public void StartWithoutGlobalVolumeLogsItAndGoesOn()
	{
		Launch(2);

		Assert.Equal(new[] { "<Main> GlobalVolume is null, Please Check" }, errors);
		Assert.NotNull(GameObject.Find("HotUpdateMain"));
	}
#endif

	[Fact]
	public void AfterTheUpdateTheGameComponentsAreAttachedOnce()
	{
		Launch(5);

		Assert.Equal("Transform, GameInstanceComp, BRIRATORGameAppComp, BRIRATORGameUIComp", string.Join(", ", Names(GameObject.Find("HotUpdateMain"))));
		Assert.Single(logs, "GameInstance SetLaunchFinish");
		Assert.Subset(LauncherHelper.Instance.dictAssemblyLoader.Keys.ToHashSet(), new[] { "GameLauncher", "BRIRATORClient", "ClientUI",
#if !UNITY_WEBGL
			"GameData", "BattleLogic",
#endif
		}.ToHashSet());
	}

	[Fact]
	public void StartGameAppAfterTheLaunchStartsTheAppAndTheUI()
	{
		Launch(5);

		GameObject.Find("Main").GetComponent<Main>().StartGameApp();

		Assert.Equal(new[] { "BRIRATORGameApp Initialize", "BRIRATORGameApp StartGame", "BRIRATORGameUI Initialize", "BRIRATORGameUI StartGame" }, logs.Where(l => l.StartsWith("BRIRATORGame")));
	}

	[Fact]
	public void AnUpdateBundleReplacesTheBuildsAssembly()
	{
		HotUpdateBundles("GameLauncher", "GameLauncher.dll.bytes");
		Launch(2);

		Assert.Contains("LoadDifferentialHybridAssembly GameLauncher OK", logs);
		var hotUpdate = LauncherHelper.Instance.dictAssemblyLoader["GameLauncher"].AssemblyGetType("GameInstanceComp").Assembly;
		Assert.NotSame(typeof(GameInstanceComp).Assembly, hotUpdate);
		Assert.Same(hotUpdate, GameObject.Find("HotUpdateMain").GetComponents<Component>()[1].GetType().Assembly);
	}

	[Fact]
	public void AnUpdateBundleWithoutItsAssetLeavesTheBuildsAssembly()
	{
		HotUpdateBundles("GameLauncher", "Other.dll.bytes");
		int loaded = GameLauncherCount();

		Main.LoadDifferentHybridAssemblyByBundle("GameLauncher");

		Assert.Contains("LoadDifferentialHybridAssembly GameLauncher failed, (has dll: False, has current mv: True, has org mv: True)", errors);
		Assert.Equal(loaded, GameLauncherCount());
	}

	[Fact]
	public void LoadAllDifferentHybridAssemblyTakesUpdateFilesElseTheOriginals()
	{
		string hotfix = $"{persistentDir}/gamecode/hotfix/";
		Directory.CreateDirectory(hotfix + "OriginalMetaVersions");
		File.Copy(Path.Combine(AppContext.BaseDirectory, "GameData.dll"), hotfix + "GameData.dll.bytes");
		File.WriteAllBytes(hotfix + "GameData.mv.bytes", new byte[1]);
		File.WriteAllBytes(hotfix + "OriginalMetaVersions/GameData.mv.bytes", new byte[1]);

		Main.LoadAllDifferentHybridAssembly();

		Assert.Contains("LoadDifferentialHybridAssembly GameData OK", logs);
		Assert.Contains("LoadOriginalDifferentialHybridAssembly ClientUI OK", logs);
		Assert.Empty(errors);
	}

	[Fact]
	public void LoadAllDifferentHybridAssemblyByBundleTakesUpdateBundlesElseTheOriginals()
	{
		HotUpdateBundles("GameData", "GameData.dll.bytes");

		Main.LoadAllDifferentHybridAssemblyByBundle();

		Assert.Contains("LoadDifferentialHybridAssembly GameData OK", logs);
		Assert.Contains("LoadOriginalDifferentialHybridAssembly ClientUI OK", logs);
		Assert.Empty(errors);
	}

	[Fact]
	public void LoadMetadataForAOTAssemblyReadsTheStreamingAssetsBundles()
	{
		Main.LoadMetadataForAOTAssembly();

		Assert.Empty(errors);
	}

	private static void Launch(int frames)
	{
		new GameObject("Main").AddComponent<mainbegin>();
		for (int i = 0; i < frames; i++)
		{
			Player.RunFrame();
		}
	}

	private static string[] Names(GameObject go)
	{
		return go.GetComponents<Component>().Select(c => c.GetType().Name).ToArray();
	}

	private static int GameLauncherCount()
	{
		return AppDomain.CurrentDomain.GetAssemblies().Count(a => a.GetName().Name == "GameLauncher");
	}

	private void HotUpdateBundles(string name, string dllAsset)
	{
		string hotfix = $"{persistentDir}/gamecode/hotfix/{name.ToLower()}";
		Bundle($"{hotfix}.dll.unity3d", dllAsset, File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, $"{name}.dll")));
		Bundle($"{hotfix}.mv.unity3d", $"{name}.mv.bytes", new byte[1]);
		Bundle($"{Application.streamingAssetsPath}/gamecode/hotfix/originalmetaversions/{name.ToLower()}.mv.unity3d", $"{name}.mv.bytes", new byte[1]);
	}
}
