/*
 * In Start, adds Main and AotTypes to this GameObject, then destroys only this component.
 */
using UnityEngine;

public class mainbegin : MonoBehaviour
{
    private int requestIndex = 0;
    void Awake()
    {
        Debug.Log("mainbegin Awake");
    }

    void Start()
    {
        Debug.Log("mainbegin Start");
        gameObject.AddComponent<Main>();
        gameObject.AddComponent<AotTypes>();
        Destroy(this);
    }

}
