using UnityEngine;

public class bl_PlatformPointer : MonoBehaviour
{
    private static bl_PlatformPointer m_Instance;

    /// <summary>
    /// Moves the pointer one unit over target and gives it the colour.
    /// </summary>
    public void Pointer(Transform target, Color color)
    {
        transform.position = target.position + Vector3.up;
        GetComponent<Renderer>().material.color = color;
    }

    public static bl_PlatformPointer Instance
    {
        get
        {
            if (m_Instance == null) { m_Instance = FindObjectOfType<bl_PlatformPointer>(); }
            return m_Instance;
        }
    }
}
