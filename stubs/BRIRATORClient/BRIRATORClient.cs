// Stand-in for the game's hot-update assembly BRIRATORClient: the game app and the sound manager,
// each logging what it does.
using UnityEngine;

namespace BRIRATORClient
{
	public class BRIRATORGameAppComp : MonoBehaviour
	{
	}

	public class BRIRATORGameApp
	{
		public void Initialize()
		{
			Debug.Log("BRIRATORGameApp Initialize");
		}

		public void StartGame()
		{
			Debug.Log("BRIRATORGameApp StartGame");
		}
	}
}

public class WwiseManager
{
	private static WwiseManager instance;
	private uint lastPlayingId;

	public static WwiseManager GetInstance()
	{
		return instance ??= new WwiseManager();
	}

	public GameObject SpawnEmitter(string name, Transform parent)
	{
		var emitter = new GameObject(name);
		emitter.transform.SetParent(parent);
		Debug.Log($"WwiseManager SpawnEmitter {name} under {parent.name}");
		return emitter;
	}

	/// <summary>
	/// Plays the event on the emitter, or in 2D when there is none, and returns its new playing id.
	/// </summary>
	public uint PlayAudioEx(GameObject emitter, string eventName)
	{
		lastPlayingId++;
		Debug.Log($"WwiseManager PlayAudioEx {eventName} on {(emitter == null ? "2D" : emitter.name)}, playing id {lastPlayingId}");
		return lastPlayingId;
	}

	public void StopPlayingID(uint playingId)
	{
		Debug.Log($"WwiseManager StopPlayingID {playingId}");
	}

	public void Recovery(GameObject emitter)
	{
		Debug.Log($"WwiseManager Recovery {(emitter == null ? "no emitter" : emitter.name)}");
	}
}
