/*
 * Exposes a static Share call that stores the text, passes it to AndroidTools.Share, logs the call
 * and reports a "shareStarted" event to FlurryPlugin. While the component is enabled, it listens
 * to Helpers.ScreenshotCapturedEvent. It hands each captured texture, together with the most
 * recently shared text, to a private Share overload. Awake stores the component in a static field.
 */
using UnityEngine;

public class SharePlugin : MonoBehaviour
{
    #region Members

    private static SharePlugin plugin; 
    /// <summary>
    /// Holds the text of the latest Share call so the screenshot handler can pair it with the
    /// captured image.
    /// </summary>
    private static string lastSharedText;

    #endregion

    private void Awake()
    {
        plugin = this;
    }

    void OnEnable()
    {
        // Subscribing here and unsubscribing in OnDisable keeps a disabled component from
        // receiving captures. Because the handler is static, each enabled instance adds it once
        // more.
        Helpers.ScreenshotCapturedEvent += OnScreenshotCaptured;
    }

    void OnDisable()
    {
        Helpers.ScreenshotCapturedEvent -= OnScreenshotCaptured;
    }

    public static void Share(string text, bool takeScreenshot)
    {
        lastSharedText = text;
        AndroidTools.Share(lastSharedText);
        Debug.Log("[Share plugin] sharing menu called");

        FlurryPlugin.LogEvent("shareStarted", false);
    }

    public static void Share(string text)
    {
        Share(text, false);
    }

    private static void Share(string text, Texture2D texture)
    {
    }

    private static void OnScreenshotCaptured(Texture2D screenshot)
    {
        // Only the log depends on a non-null screenshot. Share is still called with a null
        // texture.
        if (screenshot != null)
            Debug.Log(string.Format("[SharePlugin] screenshot taken, time = {0}", Time.realtimeSinceStartup));
        Share(lastSharedText, screenshot);
    }

    /// <summary>
    /// Maps a share result to a short label; any value not listed in the switch gives "Unknown".
    /// </summary>
    private static string GetVerboseActivityType(ShareITControlManager.ShareITReturnTypes activityType)
    {
        switch (activityType)
        {
            case ShareITControlManager.ShareITReturnTypes.AssignToContact:
                return "Contact";
            case ShareITControlManager.ShareITReturnTypes.CopyToPasteboard:
                return "Pasteboard";
            case ShareITControlManager.ShareITReturnTypes.Mail:
                return "Mail";
            case ShareITControlManager.ShareITReturnTypes.Message:
                return "Message";
            case ShareITControlManager.ShareITReturnTypes.Facebook:
                return "Facebook";
            case ShareITControlManager.ShareITReturnTypes.Twitter:
                return "Twitter";
            case ShareITControlManager.ShareITReturnTypes.Weibo:
                return "Weibo";
            case ShareITControlManager.ShareITReturnTypes.Print:
                return "Print";
            case ShareITControlManager.ShareITReturnTypes.SaveToCameraRoll:
                return "CameraRoll";
                
        }

        return "Unknown";
    }
}
