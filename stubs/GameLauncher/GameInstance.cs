// Stand-in for the game's hot-update assembly GameLauncher: the launch state that Main waits on.
using UnityEngine;

public class GameInstance
{
	private static GameInstance instance;

	public bool IsUpdateFinsh;

	public static GameInstance Instance()
	{
		return instance ??= new GameInstance();
	}

	public void SetLaunchFinish()
	{
		Debug.Log("GameInstance SetLaunchFinish");
	}
}

public class GameInstanceComp : MonoBehaviour
{
	void Start()
	{
		// There is no update server here, so the update is finished at once.
		GameInstance.Instance().IsUpdateFinsh = true;
	}
}
