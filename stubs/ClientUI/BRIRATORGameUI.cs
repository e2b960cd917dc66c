// Stand-in for the game's hot-update assembly ClientUI: the game UI, logging what it does.
using UnityEngine;

namespace BRIRATORClient
{
	public class BRIRATORGameUIComp : MonoBehaviour
	{
	}

	public class BRIRATORGameUI
	{
		public void Initialize()
		{
			Debug.Log("BRIRATORGameUI Initialize");
		}

		public void StartGame()
		{
			Debug.Log("BRIRATORGameUI StartGame");
		}
	}
}
