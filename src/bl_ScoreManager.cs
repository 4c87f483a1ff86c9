using TMPro;
using UnityEngine;

public class bl_ScoreManager : MonoBehaviour
{
    public int MaxPoint = 10;
    [HideInInspector] public int Score = 0;

    [Header("References")]
    [SerializeField]
    private TextMeshProUGUI ScoreText = null;

    private static bl_ScoreManager m_Instance;

    /// <summary>
    /// point is added as given, negative included, and the label shows the new total.
    /// </summary>
    public void SetPoint(int point)
    {
        Score += point;
        ScoreText.text = Score.ToString();
    }

    public static bl_ScoreManager Instance
    {
        get
        {
            if (m_Instance == null) { m_Instance = FindObjectOfType<bl_ScoreManager>(); }
            return m_Instance;
        }
    }
}
