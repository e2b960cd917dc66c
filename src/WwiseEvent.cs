/*
 * Plays the Wwise event named by eventName while the component is enabled, calling a WwiseManager
 * in the BRIRATORClient assembly through reflection. Awake fetches the manager and, for 3D audio,
 * an emitter on this transform. OnEnable stores the playing id that OnDisable stops, and OnDestroy
 * hands the emitter back.
 */
using UnityEngine;

public class WwiseEvent : MonoBehaviour
{
    public string eventName;
    public bool is3DAudio = true;
    
    private AssemblyLoader assemblyLoader;
    private object wwiseManager = null;
    private object wwiseEmitter = null;
    private uint playingId;
    void Awake()
    {
        assemblyLoader = new AssemblyLoader("BRIRATORClient");
        wwiseManager = assemblyLoader.InvokeStaticMethod("WwiseManager", "GetInstance", null);
        if (is3DAudio)
        {
            wwiseEmitter = assemblyLoader.InvokeMethod("WwiseManager", "SpawnEmitter", wwiseManager, new object[] { "emitter", transform });
        }
    }

    void OnEnable()
    {
        // Without 3D audio, the emitter argument passed here is null.
        playingId = (uint)assemblyLoader.InvokeMethod("WwiseManager", "PlayAudioEx", wwiseManager, new object[] { wwiseEmitter, eventName });
    }

    void OnDisable()
    {
        assemblyLoader.InvokeMethod("WwiseManager", "StopPlayingID", wwiseManager, new object[] { playingId });
    }

    void OnDestroy()
    {
        assemblyLoader.InvokeMethod("WwiseManager", "Recovery", wwiseManager, new object[] { wwiseEmitter }); 
    }
}
