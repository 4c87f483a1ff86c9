using UnityEngine;

public static class bl_Utils
{
    public static bool IsMobile { get { return Application.isMobilePlatform; } }

    /// <summary>
    /// Keeps a bool as the PlayerPrefs int 1 or 0.
    /// </summary>
    public static class PlayerPrefsX
    {
        public static bool GetBool(string key)
        {
            return PlayerPrefs.GetInt(key, 0) == 1;
        }

        public static void SetBool(string key, bool value)
        {
            PlayerPrefs.SetInt(key, value ? 1 : 0);
        }
    }
}
