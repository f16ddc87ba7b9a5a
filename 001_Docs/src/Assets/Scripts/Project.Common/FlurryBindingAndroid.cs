/*
 * Forwards analytics calls from C# to a singleton Java plugin object through Unity's Android
 * bridge. StartSession and SetCaptureUncaughtExceptions fetch that object through the Java class's
 * static getInstance and cache it in a shared static field. The logging calls and EndSession use
 * the cached object, and they do nothing until one of those two methods has run and returned
 * non-null. Event parameters cross the bridge as one flattened string.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Android base implementation of the flurry plugin
/// </summary>
public class FlurryBindingAndroid
{
    /// <summary>
    /// Shared by every method; it is null until fetched and is reassigned on each fetch.
    /// </summary>
    private static AndroidJavaObject plugin;

    public FlurryBindingAndroid() { }

    /// <summary>
    /// Flattens pairs as key##value joined by |||, so {a:1, b:2} gives "a##1|||b##2". The order
    /// follows the dictionary's enumeration.
    /// </summary>
    private static String DictionaryToString(Dictionary<String, String> dict)
    {
        var list = new List<String>();

        foreach (KeyValuePair<String, String> pair in dict)
        {
            list.Add(String.Format("{0}##{1}", pair.Key, pair.Value));
        }

        return String.Join("|||", list.ToArray());
    }

    public static void StartSession(String apiKey)
    {
        using (var pluginClass = new AndroidJavaClass("ru.zenmenix.FlurryPlugin"))
        {
            FlurryBindingAndroid.plugin = pluginClass.CallStatic<AndroidJavaObject>("getInstance");
            // If getInstance yields null, the call is skipped and the field is left null, which
            // makes later calls do nothing.
            if (FlurryBindingAndroid.plugin == null)
                return;
            FlurryBindingAndroid.plugin.Call("startFlurrySession", apiKey);
        }
    }

    public static void EndSession()
    {
        if (FlurryBindingAndroid.plugin == null)
            return;
        FlurryBindingAndroid.plugin.Call("endFlurrySession");
    }

    public static void SetCaptureUncaughtExceptions(Boolean isEnabled)
    {
        using (var pluginClass = new AndroidJavaClass("ru.zenmenix.FlurryPlugin"))
        {
            FlurryBindingAndroid.plugin = pluginClass.CallStatic<AndroidJavaObject>("getInstance");
            if (FlurryBindingAndroid.plugin == null)
                return;
            FlurryBindingAndroid.plugin.Call("setCaptureUncaughtExceptions", isEnabled);
        }
    }

    public static void LogEvent(String eventName, Boolean isTimed)
    {
        if (FlurryBindingAndroid.plugin == null)
            return;
        FlurryBindingAndroid.plugin.Call("logFlurryEvent", eventName, isTimed);
    }

    public static void LogEventWithParameters(String eventName, Dictionary<String, String> parameters, Boolean isTimed)
    {
        if (FlurryBindingAndroid.plugin == null)
            return;
        // Parameters pass as the single string built by DictionaryToString.
        FlurryBindingAndroid.plugin.Call("logFlurryEvent", eventName, FlurryBindingAndroid.DictionaryToString(parameters), isTimed);
    }

    public static void EndTimedEvent(String eventName)
    {
        if (FlurryBindingAndroid.plugin == null)
            return;
        FlurryBindingAndroid.plugin.Call("endFlurryTimedEvent", eventName);
    }
}
