using System.IO;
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
}
