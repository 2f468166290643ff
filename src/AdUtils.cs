/*
 * Forwards ad, session and pause/quit requests from C# to static methods of a Java class through
 * Unity's AndroidJavaClass bridge. Each C# method calls the Java method of the same name. Every
 * call builds a fresh class handle.
 */
using UnityEngine;

public class AdUtils
{
    /// <summary>
    /// Fully qualified Java class name that every wrapper resolves; renaming the Java class means
    /// changing this string.
    /// </summary>
    static string className = "com.garbenix.utils.AdUtils";

    public enum RewardedType
    {
        unlock_6,
        unlock_7,
    }
    /// <summary>
    /// Shared rewarded-ad choice; nothing in this class reads or sets it.
    /// </summary>
    public static RewardedType Type;

    public static void loadInterstitialAd()
    {
        AndroidJavaClass czj = new AndroidJavaClass(className);
        czj.CallStatic("loadInterstitialAd");
    }
    public static void loadRewardVideoAd()
    {
        AndroidJavaClass czj = new AndroidJavaClass(className);
        czj.CallStatic("loadRewardVideoAd");
    }

    public static void quitGame()
    {
        AndroidJavaClass czj = new AndroidJavaClass(className);
        czj.CallStatic("quitGame");
    }

    /// <summary>
    /// 是否已经去广告
    /// </summary>
    public static bool getIsRemoveAd()
    {
        AndroidJavaClass czj = new AndroidJavaClass(className);
        // CallStatic<bool> expects the Java method to return a boolean.
        bool isRemove = czj.CallStatic<bool>("getIsRemoveAd");
        return isRemove;
    }

    public static void pauseGame()
    {
        AndroidJavaClass czj = new AndroidJavaClass(className);
        czj.CallStatic("pauseGame");
    }

    /// <summary>
    /// 切换场景时播放插屏广告
    /// </summary>
    public static void loadInterstitialAdBetweenScreens(string screenname)
    {
        AndroidJavaClass czj = new AndroidJavaClass(className);
        czj.CallStatic("loadInterstitialAdBetweenScreens", screenname);
    }

    public static void startSession()
    {
        AndroidJavaClass czj = new AndroidJavaClass(className);
        czj.CallStatic("startSession");
    }

    public static void finishSession()
    {
        AndroidJavaClass czj = new AndroidJavaClass(className);
        czj.CallStatic("finishSession");
    }
}
