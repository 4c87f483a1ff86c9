using UnityEngine;

public class bl_GameManager : MonoBehaviour
{
    public static bool GameStarted = false;
    [HideInInspector] public bool gameTrulyStarted = false;

    [Header("References")]
    [SerializeField]
    private GameObject StartPanel = null;
    [SerializeField]
    private GameObject GameOverPanel = null;

    private static bl_GameManager m_Instance;

    void Awake()
    {
        // Static flag, reset here so a reloaded scene does not inherit it.
        GameStarted = false;
    }

    void Start()
    {
        gameTrulyStarted = true;
    }

    /// <summary>
    /// Called on the first jump.
    /// </summary>
    public void OnStartGame()
    {
        StartPanel.SetActive(false);
    }

    /// <summary>
    /// Needs a bl_CameraMovement in the scene, or this throws. Reports the score with game_end 1.
    /// </summary>
    public void GameOver()
    {
        GameStarted = false;
        gameTrulyStarted = false;
        FindObjectOfType<bl_CameraMovement>().FinalShake();
        GameOverPanel.SetActive(true);
        GameWrapperHelper.Instance.GameWrapper("GAME_OVER", new GameDetails()
        {
            game_score = bl_ScoreManager.Instance.Score,
            game_end = 1
        });
    }

    public static bl_GameManager Instance
    {
        get
        {
            // Unity's == treats an object of an unloaded scene as null, so a reloaded scene's
            // manager is found again.
            if (m_Instance == null) { m_Instance = FindObjectOfType<bl_GameManager>(); }
            return m_Instance;
        }
    }
}
