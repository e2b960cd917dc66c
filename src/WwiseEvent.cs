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
        // When is3DAudio is false nothing is created here, so the enable, disable and destroy
        // calls get a null loader.
        if (is3DAudio)
        {
            assemblyLoader = new AssemblyLoader("BRIRATORClient");
            wwiseManager = assemblyLoader.InvokeStaticMethod("WwiseManager", "GetInstance", null);
            wwiseEmitter = assemblyLoader.InvokeMethod("WwiseManager", "SpawnEmitter", wwiseManager, new object[] { "emitter", transform });
        }
    }

    void OnEnable()
    {
        // The returned id is kept so OnDisable stops this exact playback.
        playingId = (uint)assemblyLoader.InvokeMethod("WwiseManager", "PlayAudioEx", wwiseManager, new object[] { wwiseEmitter, eventName });
    }

    void OnDisable()
    {
        assemblyLoader.InvokeMethod("WwiseManager", "StopPlayingID", wwiseManager, new object[] { playingId });
    }

    void OnDestroy()
    {
        // Hands the emitter back to the manager.
        assemblyLoader.InvokeMethod("WwiseManager", "Recovery", wwiseManager, new object[] { wwiseEmitter }); 
    }
}
