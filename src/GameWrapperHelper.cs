/*
 * Bridges the Unity game and its hosting page through a singleton MonoBehaviour that answers
 * format, language, battle-mode and battle-time queries, offers redirect and ad requests, and
 * takes game-state reports through GameWrapper. The query methods return the serialized Testing
 * Inputs values and the redirect and ad methods only log, while matching JavaScript functions are
 * declared as __Internal imports. GameWrapper stores an optional callback and runs it at once
 * through Callback. GameDetails, GameUserDetail and UserDetail form the nested serializable
 * payload that GameWrapper accepts.
 */
using System;
using System.Runtime.InteropServices;
using UnityEngine;

[Serializable]
public class GameDetails
{
    public int game_score;
    public int game_level;
    public string game_status;
    public int game_end;
    public GameUserDetail game_user_detail;
}

[Serializable]
public class GameUserDetail
{
    /// <summary>
    /// Starts with one default UserDetail, so user_detail[0] can be read without creating the array
    /// first.
    /// </summary>
    public UserDetail[] user_detail = { new UserDetail() };
}

[Serializable]
public class UserDetail
{
    public int user_id;
    public int user_score;
    public string user_status;
}
public class GameWrapperHelper : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake with no duplicate check, so the last GameWrapperHelper to wake is the one
    /// other scripts reach.
    /// </summary>
    public static GameWrapperHelper Instance;

    [Header("Testing Inputs")]
    [SerializeField]
    private string defaultGameFormat;
    [SerializeField]
    private string defaultLanguage;
    [SerializeField]
    private int defaultGameTime;
    /// <summary>
    /// Kept as a string because IsBattleDirectPlay returns it unchanged as a string, not a bool.
    /// </summary>
    [SerializeField]
    private string isBattleDirectPlay;

    /// <summary>
    /// Takes the GameDetails fields and a single user's fields as separate flat arguments instead
    /// of the nested object.
    /// </summary>
    [DllImport("__Internal" , EntryPoint = "GameWrapperJS")]
    private static extern void GameWrapperJS(string action , int gameScore , int gameLevel , string gameStatus , int gameEnd , int userId , int userScore , string userStatus);

    [DllImport("__Internal" , EntryPoint = "GetGameFormatJS")]
    private static extern string GetGameFormatJS();

    [DllImport("__Internal" , EntryPoint = "GetLanguageJS")]
    private static extern string GetLanguageJS();

    [DllImport("__Internal" , EntryPoint = "IsBattleDirectPlayJS")]
    private static extern string IsBattleDirectPlayJS();

    [DllImport("__Internal" , EntryPoint = "GetBattleGameTimeJS")]
    private static extern int GetBattleGameTimeJS();

    [DllImport("__Internal" , EntryPoint = "RedirectToBattleFindPlayerJS")]
    private static extern void RedirectToBattleFindPlayerJS();

    [DllImport("__Internal" , EntryPoint = "RedirectToBattleGameResultJS")]
    private static extern void RedirectToBattleGameResultJS();

    [DllImport("__Internal" , EntryPoint = "RedirectToBattleResultJS")]
    private static extern void RedirectToBattleResultJS();

    [DllImport("__Internal" , EntryPoint = "RedirectToTournamentLeaderboardJS")]
    private static extern void RedirectToTournamentLeaderboardJS();

    [DllImport("__Internal" , EntryPoint = "LoadNormetixAdsJS")]
    private static extern void LoadNormetixAdsJS();

    [DllImport("__Internal" , EntryPoint = "RedirectToOnBoardingJS")]
    private static extern void RedirectToOnBoardingJS();

    private void Awake()
    {
        Instance = this;
    }
    
    private void Start()
    {
        // Reports a CHECK_TOKEN action at startup with no callback, so the Callback call inside
        // GameWrapper finds nothing to run.
        GameWrapper("CHECK_TOKEN", new GameDetails()
        {
            game_end = 0
        });
    }

    private Action callbackAction;
    /// <summary>
    /// The action and gameDetails arguments are not read here; the method logs, saves callback and
    /// invokes it immediately, so a caller's continuation runs before GameWrapper returns.
    /// </summary>
    public void GameWrapper(string action , GameDetails gameDetails , Action callback = null)
    {
        Debug.Log("Game Wrapper Called");
        callbackAction = callback;
        Callback();
    }

    public string GetGameFormat()
    {
        return defaultGameFormat;
    }

    public string GetLanguage()
    {
        return defaultLanguage;   
    }

    public string IsBattleDirectPlay()
    {
        return isBattleDirectPlay;
    }

    public int GetBattleGameTime()
    {
        return defaultGameTime;
    }

    public void RedirectToBattleFindPlayer()
    {
        Debug.Log("RedirectToBattleFindPlayer called");
    }

    public void RedirectToBattleGameResult()
    {
        Debug.Log("RedirectToBattleGameResult called");
    }

    public void RedirectToBattleResult()
    {
        Debug.Log("RedirectToBattleResult called");
    }

    public void RedirectToTournamentLeaderboard()
    {
        Debug.Log("RedirectToTournamentLeaderboard called");
    }

    public void LoadNormetixAds()
    {
        Debug.Log("LoadNormetixAds called");
    }

    public void RedirectToOnBoarding()
    {
        Debug.Log("Redirect To Onboarding Called");
    }

    /// <summary>
    /// Runs the stored action at most once and then clears it; when nothing is stored it does
    /// nothing.
    /// </summary>
    public void Callback()
    {
        if (callbackAction != null)
        {
            callbackAction();
            callbackAction = null;
        }
    }
}
