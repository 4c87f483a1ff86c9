using TMPro;
using UnityEngine;

public class bl_UIManager : MonoBehaviour
{
    [Header("References")]
    [SerializeField]
    private TextMeshProUGUI PointText = null;

    private static bl_UIManager m_Instance;

    /// <summary>
    /// Shows the points of a landing on the floating label, placed at t.
    /// </summary>
    public void SetText(Transform t, int point)
    {
        PointText.text = "+" + point;
        PointText.transform.position = t.position;
    }

    public static bl_UIManager Instance
    {
        get
        {
            if (m_Instance == null) { m_Instance = FindObjectOfType<bl_UIManager>(); }
            return m_Instance;
        }
    }
}
