// Stand-in for the game's hot-update assembly SceneBridge: the renderer's volume manager, with no behaviour.
using UnityEngine;

public class URP_VolumeManager : MonoBehaviour
{
}
