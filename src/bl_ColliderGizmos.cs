/*
 * Draws a solid cube gizmo over this object's collider bounds in the chosen color.
 */
using UnityEngine;

public class bl_ColliderGizmos : MonoBehaviour
{
    public Color m_Color = Color.green;
    private Collider m_Collider;

    void OnDrawGizmos()
    {
        if (m_Collider == null) { m_Collider = GetComponent<Collider>(); }
        Gizmos.color = m_Color;
        Gizmos.DrawCube(m_Collider.bounds.center, m_Collider.bounds.size);
    }
}
