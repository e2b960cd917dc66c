using System;
using System.IO;
using HybridCLR;
using UnityEngine;

public class ReporterGUI : MonoBehaviour
{
    private Reporter reporter;

	void Awake()
	{
		reporter = gameObject.GetComponent<Reporter>();
	}

    void OnGUI()
    {
        reporter.OnGUIDraw();
    }
}

public class Main : MonoBehaviour
{
    private AssemblyLoader assemblyLoader;
    private object gameInstance;

    private AssemblyLoader tssgclient_loader;
    private object briratorGameApp;

	private AssemblyLoader ui_loader;
	private object briratorGameUI;

	private bool isGameLaunchFinish = false;
	private static string[] frameworkAssemblies = new[]
	{
		"Framework",
		"GFramework",
		"SDKPlugins",
		"ResUpdate",
	};

	private static string[] bridgeAssemblies = new[]
	{
		"SceneBridge",
		"EffectBridge",
		"UEGUI",
	};

	void Start()
    {
        Debug.Log("Start");
#if IOS_HYBIRD
        Debug.Log("Main : IOS_HYBIRD");
#endif
        DontDestroyOnLoad(gameObject);
        LoadPreUpdateDifferentHybridAssemblyByBundle();
		LoadFrameworkAssembly();
#if UNITY_WEBGL
        if (!LauncherHelper.Instance.IsDebugBuild)
        {
            LoadAllDifferentHybridAssemblyByBundle();
        }
        LoadMetadataForAOTAssembly();
#else
        LoadGlobalVolume();
        LoadMetadataForAOTAssembly();
#endif
        assemblyLoader = new AssemblyLoader("GameLauncher");
        LauncherHelper.Instance.dictAssemblyLoader.Add("GameLauncher", assemblyLoader);
        LauncherHelper.Instance.CheckAndDeleteOldUpdateRes();
        LauncherHelper.Instance.SendBuryPoint("Start_LoadLauncher");
        InitHotUpdateManager();
    }

	private GameObject hotUpdateMainObj;
	private void InitHotUpdateManager()
	{
        Type gameInstanceClass = assemblyLoader.AssemblyGetType("GameInstanceComp");
		hotUpdateMainObj = new GameObject("HotUpdateMain");
		GameObject.DontDestroyOnLoad(hotUpdateMainObj);
		if (gameInstanceClass != null)
		{
			hotUpdateMainObj.AddComponent(gameInstanceClass);
		}
    }

    public void InitAfterHotUpdateGameStartManager()
	{
#if !UNITY_WEBGL
        LoadAfterUpdateDifferentHybridAssemblyByBundle();
        LoadGameAssembly();
#endif
        tssgclient_loader = new AssemblyLoader("BRIRATORClient");
		LauncherHelper.Instance.dictAssemblyLoader.Add("BRIRATORClient", tssgclient_loader);
		ui_loader = new AssemblyLoader("ClientUI");
		LauncherHelper.Instance.dictAssemblyLoader.Add("ClientUI", ui_loader);
		Type briratorGameAppClass = tssgclient_loader.AssemblyGetType("BRIRATORClient.BRIRATORGameAppComp");
		Type briratorGameUIClass = ui_loader.AssemblyGetType("BRIRATORClient.BRIRATORGameUIComp");

		if (hotUpdateMainObj == null)
		{
			hotUpdateMainObj = new GameObject("HotUpdateMain");
		}
		if (hotUpdateMainObj != null)
		{
			if (briratorGameAppClass != null)
			{
				hotUpdateMainObj.AddComponent(briratorGameAppClass);
			}
			if (briratorGameUIClass != null)
			{
				hotUpdateMainObj.AddComponent(briratorGameUIClass);
			}
		}
    }
		
	void InitGameStartManager()
	{
		Type gameInstanceClass = assemblyLoader.AssemblyGetType("GameInstanceComp");
		GameObject gameInstanceObj = new GameObject("HotUpdateMain");
		GameObject.DontDestroyOnLoad(gameInstanceObj);
		LoadGameAssembly();
		tssgclient_loader = new AssemblyLoader("BRIRATORClient");
		LauncherHelper.Instance.dictAssemblyLoader.Add("BRIRATORClient", tssgclient_loader);
		ui_loader = new AssemblyLoader("ClientUI");
		LauncherHelper.Instance.dictAssemblyLoader.Add("ClientUI", ui_loader);
		Type briratorGameAppClass = tssgclient_loader.AssemblyGetType("BRIRATORClient.BRIRATORGameAppComp");
		Type briratorGameUIClass = ui_loader.AssemblyGetType("BRIRATORClient.BRIRATORGameUIComp");

		if (gameInstanceClass != null)
		{
			gameInstanceObj.AddComponent(gameInstanceClass);
		}
		if (briratorGameAppClass != null)
		{
			gameInstanceObj.AddComponent(briratorGameAppClass);
		}
		if (briratorGameUIClass != null)
		{
			gameInstanceObj.AddComponent(briratorGameUIClass);
		}
	}

    private void LoadFrameworkAssembly()
	{
		for (int i = 0; i < frameworkAssemblies.Length; i++)
		{
			new AssemblyLoader(frameworkAssemblies[i]);
		}
	}

	private void LoadGameAssembly()
	{
		new AssemblyLoader("protocol");
		new AssemblyLoader("protocol1");
		new AssemblyLoader("SocketSerializer");
        LauncherHelper.Instance.dictAssemblyLoader["GameData"] = new AssemblyLoader("GameData");
        LauncherHelper.Instance.dictAssemblyLoader["BattleLogic"] = new AssemblyLoader("BattleLogic");
    }

    private void LoadGlobalVolume()
    {
        var globalVolume = GameObject.Find("GlobalVolume");
        if (globalVolume == null)
        {
            Debug.LogError("<Main> GlobalVolume is null, Please Check");
            return;
        }
        AssemblyLoader loader = new AssemblyLoader("SceneBridge");
        Type volumeMgrType = loader.AssemblyGetType("URP_VolumeManager");
        globalVolume.AddComponent(volumeMgrType);
        new AssemblyLoader("ProjectScene");
        new AssemblyLoader("EffectBridge");
        new AssemblyLoader("ProjectEffect");
        new AssemblyLoader("UEGUI");
    }

    public static void LoadMetadataForAOTAssembly()
	{
        for (int i = 0; i < AOTGenericReferences.PatchedAOTAssemblyList.Count; i++)
        {
            var assembly = AOTGenericReferences.PatchedAOTAssemblyList[i];
            var assemblyName = assembly.Replace(".dll", "");
            AssetBundle bundle = AssetBundle.LoadFromFile(LauncherHelper.Instance.GetFilePath(string.Format("{0}.unity3d", assemblyName.ToLower())).Replace("/gamecode/", "/gamecode/aot/").Replace("file:///", ""));
            if (bundle == null)
            {
                continue;
            }
            RuntimeApi.LoadMetadataForAOTAssembly(bundle.LoadAsset<TextAsset>(assemblyName).bytes, HomologousImageMode.SuperSet);
            bundle.Unload(true);
        }
    }

	public static void LoadAllDifferentHybridAssembly()
	{
		#region common
		for (int i = 0; i < frameworkAssemblies.Length; i++)
		{
			LoadDifferentHybridAssembly(frameworkAssemblies[i]);
		}
		for (int i = 0; i < bridgeAssemblies.Length; i++)
		{
			LoadDifferentHybridAssembly(bridgeAssemblies[i]);
		}
		LoadDifferentHybridAssembly("ProjectScene");
        LoadDifferentHybridAssembly("ProjectEffect");
        LoadDifferentHybridAssembly("protocol");
        LoadDifferentHybridAssembly("protocol1");
        LoadDifferentHybridAssembly("SocketSerializer");
        LoadDifferentHybridAssembly("GameData");
        LoadDifferentHybridAssembly("GameLauncher");
        LoadDifferentHybridAssembly("BattleLogic");
        LoadDifferentHybridAssembly("BRIRATORClient");
		LoadDifferentHybridAssembly("ClientUI");
		#endregion
	}

    public static void LoadAllDifferentHybridAssemblyByBundle()
    {
        #region common
        for (int i = 0; i < frameworkAssemblies.Length; i++)
        {
            LoadDifferentHybridAssemblyByBundle(frameworkAssemblies[i]);
        }
        for (int i = 0; i < bridgeAssemblies.Length; i++)
        {
            LoadDifferentHybridAssemblyByBundle(bridgeAssemblies[i]);
        }
        LoadDifferentHybridAssemblyByBundle("ProjectScene");
        LoadDifferentHybridAssemblyByBundle("ProjectEffect");
        LoadDifferentHybridAssemblyByBundle("protocol");
        LoadDifferentHybridAssemblyByBundle("protocol1");
        LoadDifferentHybridAssemblyByBundle("SocketSerializer");
        LoadDifferentHybridAssemblyByBundle("GameData");
        LoadDifferentHybridAssemblyByBundle("GameLauncher");
        LoadDifferentHybridAssemblyByBundle("BattleLogic");
        LoadDifferentHybridAssemblyByBundle("BRIRATORClient");
        LoadDifferentHybridAssemblyByBundle("ClientUI");
        #endregion
    }

    public static void LoadPreUpdateDifferentHybridAssemblyByBundle()
    {
        for (int i = 0; i < frameworkAssemblies.Length; i++)
        {
            LoadDifferentHybridAssemblyByBundle(frameworkAssemblies[i]);
        }
        for (int i = 0; i < bridgeAssemblies.Length; i++)
        {
            LoadDifferentHybridAssemblyByBundle(bridgeAssemblies[i]);
        }
        LoadDifferentHybridAssemblyByBundle("GameLauncher");
    }

    public static void LoadAfterUpdateDifferentHybridAssemblyByBundle()
    {
        LoadDifferentHybridAssemblyByBundle("ProjectScene");
        LoadDifferentHybridAssemblyByBundle("ProjectEffect");
        LoadDifferentHybridAssemblyByBundle("protocol");
        LoadDifferentHybridAssemblyByBundle("protocol1");
        LoadDifferentHybridAssemblyByBundle("SocketSerializer");
        LoadDifferentHybridAssemblyByBundle("GameData");
        LoadDifferentHybridAssemblyByBundle("BattleLogic");
        LoadDifferentHybridAssemblyByBundle("BRIRATORClient");
        LoadDifferentHybridAssemblyByBundle("ClientUI");
    }

	public static void LoadDifferentHybridAssembly(string assemblyName)
	{
		string dllPath = $"{LauncherHelper.strPersistentDir}gamecode/hotfix/{assemblyName}.dll.bytes";
		if (!File.Exists(dllPath))
		{
			LoadImageErrorCode err = RuntimeApi.LoadOriginalDifferentialHybridAssembly(assemblyName);
			if (err == LoadImageErrorCode.OK)
			{
				Debug.Log($"LoadOriginalDifferentialHybridAssembly {assemblyName} OK");
			}
			else
			{
				Debug.LogError($"LoadOriginalDifferentialHybridAssembly {assemblyName} failed, err={err}");
			}
			return;
		}

		byte[] dllBytes = File.ReadAllBytes(dllPath);
		byte[] mvCurrentBytes = File.ReadAllBytes($"{LauncherHelper.strPersistentDir}gamecode/hotfix/{assemblyName}.mv.bytes");
		byte[] mvOrgBytes = File.ReadAllBytes($"{LauncherHelper.strPersistentDir}gamecode/hotfix/OriginalMetaVersions/{assemblyName}.mv.bytes");
		LoadImageErrorCode err1 = RuntimeApi.LoadDifferentialHybridAssemblyWithMetaVersion(dllBytes, null, mvOrgBytes, mvCurrentBytes);
		if (err1 == LoadImageErrorCode.OK)
		{
			Debug.Log($"LoadDifferentialHybridAssembly {assemblyName} OK");
		}
		else
		{
			Debug.LogError($"LoadDifferentialHybridAssembly {assemblyName} failed, err={err1}");
		}
	}

    public static void LoadDifferentHybridAssemblyByBundle(string assemblyName)
    {
		string assemblyNameLower = assemblyName.ToLower();
        string dllPath = $"{LauncherHelper.strPersistentDir}gamecode/hotfix/{assemblyNameLower}.dll.unity3d";

        string orgMVPath = $"{LauncherHelper.strStreamingAssetsDir}gamecode/hotfix/originalmetaversions/{assemblyNameLower}.mv.unity3d".Replace("file:///", "");
		string orgBundlePath = $"{LauncherHelper.strPersistentDir}gamecode/hotfix/originalmetaversions/{assemblyNameLower}.mv.unity3d";
		if (File.Exists(orgBundlePath))
		{
           orgMVPath = orgBundlePath;

        }
        
        if (!File.Exists(dllPath))
        {
            LoadImageErrorCode err = RuntimeApi.LoadOriginalDifferentialHybridAssembly(assemblyName);
            if (err == LoadImageErrorCode.OK)
            {
                Debug.Log($"LoadOriginalDifferentialHybridAssembly {assemblyName} OK");
            }
            else
            {
                Debug.LogError($"LoadOriginalDifferentialHybridAssembly {assemblyName} failed, err={err}");
            }
            return;
        }

        AssetBundle dllAB = AssetBundle.LoadFromFile(dllPath);
        AssetBundle mvCurrentAB = AssetBundle.LoadFromFile($"{LauncherHelper.strPersistentDir}gamecode/hotfix/{assemblyNameLower}.mv.unity3d");
		AssetBundle mvOrgAB = AssetBundle.LoadFromFile(orgMVPath);
        TextAsset dllAsset = dllAB.LoadAsset<TextAsset>($"{assemblyName}.dll.bytes");
        TextAsset mvCurrentAsset = mvCurrentAB?.LoadAsset<TextAsset>($"{assemblyName}.mv.bytes");
        TextAsset mvOrgAsset = mvOrgAB?.LoadAsset<TextAsset>($"{assemblyName}.mv.bytes");
        if (dllAsset == null || mvCurrentAsset == null || mvOrgAsset == null)
        {
            Debug.LogError($"LoadDifferentialHybridAssembly {assemblyName} failed, (has dll: {dllAsset != null}, has current mv: {mvCurrentAsset != null}, has org mv: {mvOrgAsset != null})");
            dllAB.UnloadAsync(true);
            mvCurrentAB?.UnloadAsync(true);
            mvOrgAB?.UnloadAsync(true);
            return;
        }

        byte[] dllBytes = dllAsset.bytes;
        byte[] mvCurrentBytes = mvCurrentAsset.bytes;
        byte[] mvOrgBytes = mvOrgAsset.bytes;
        LoadImageErrorCode err1 = RuntimeApi.LoadDifferentialHybridAssemblyWithMetaVersion(dllBytes, null, mvOrgBytes, mvCurrentBytes);
        if (err1 == LoadImageErrorCode.OK)
        {
            Debug.Log($"LoadDifferentialHybridAssembly {assemblyName} OK");
        }
        else
        {
            Debug.LogError($"LoadDifferentialHybridAssembly {assemblyName} failed, err={err1}");
        }
        dllAB.UnloadAsync(true);
        mvCurrentAB.UnloadAsync(true);
        mvOrgAB.UnloadAsync(true);
    }

    public void StartGameApp()
	{
		LoadGameAssembly();
		if (tssgclient_loader != null)
		{
			briratorGameApp = tssgclient_loader.CreateInstance("BRIRATORClient.BRIRATORGameApp");
			if (briratorGameApp != null)
			{
				tssgclient_loader.InvokeMethod("BRIRATORClient.BRIRATORGameApp", "Initialize", briratorGameApp);
				tssgclient_loader.InvokeMethod("BRIRATORClient.BRIRATORGameApp", "StartGame", briratorGameApp);
			}
		}
		if (ui_loader != null)
		{
			briratorGameUI = ui_loader.CreateInstance("BRIRATORClient.BRIRATORGameUI");
			if (briratorGameUI != null)
			{
				ui_loader.InvokeMethod("BRIRATORClient.BRIRATORGameUI", "Initialize", briratorGameUI);
				ui_loader.InvokeMethod("BRIRATORClient.BRIRATORGameUI", "StartGame", briratorGameUI);
			}
		}
	}

	private void Update()
	{
        if (isGameLaunchFinish)
            return;
        if (assemblyLoader != null)
		{
            System.Reflection.FieldInfo fieldInfo = assemblyLoader.GetField("GameInstance", "IsUpdateFinsh");
			if (fieldInfo != null)
			{
				if (gameInstance == null)
				{
					gameInstance = assemblyLoader.InvokeStaticMethod("GameInstance", "Instance", null);
				}
				if ((bool)fieldInfo.GetValue(gameInstance))
				{
					assemblyLoader.InvokeMethod("GameInstance", "SetLaunchFinish", gameInstance);
                    InitAfterHotUpdateGameStartManager();
                    isGameLaunchFinish = true;
				}
			} else
			{
                Debug.LogError("GameInstance IsUpdateFinsh is not found!");
            }
		}
	}

	void LateUpdate()
	{
	}


	void OnDestroy()
	{
	}

	void OnApplicationPause(bool ispause)
	{
    }

    void OnApplicationFocus(bool focus)
    {
    }
}
