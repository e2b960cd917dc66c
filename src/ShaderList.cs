/*
 * Keeps a public shader array for the Inspector, which nothing here reads.
 */
using UnityEngine;

public class ShaderList : MonoBehaviour
{
    public Shader[] useShader;

}
