using UnityEngine;

/// <summary>
/// In an IL2CPP build this holds the generic instantiations that hot-update code needs; none are needed here.
/// </summary>
public class AotTypes : MonoBehaviour
{
}
