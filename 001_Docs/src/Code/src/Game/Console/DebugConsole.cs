/*
 * Keeps the in-memory log shown by the in-game console. Every Log, LogWarning, LogError and
 * LogConsole call records a LogDetail with a type, the text and the local time in one shared list.
 * It also forwards the message to Unity's Debug log. The overloads that take an id record
 * FixedMessage entries, kept one per id. The first one is inserted at the head of the list, and
 * later ones with the same id replace it where it sits. Readers get the live list through listLog.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public static class DebugConsole
{
    /// <summary>
    /// Plain entries are appended in call order, while a new fixed entry goes to index 0.
    /// </summary>
    private static List<LogDetail> _listLog = new List<LogDetail>();
    /// <summary>
    /// Maps each fixed id to its latest entry and decides whether an id has been seen before. A
    /// null id makes the dictionary throw ArgumentNullException.
    /// </summary>
    private static Dictionary<string, LogDetail> _listFixedLog = new Dictionary<string, LogDetail>();

    // id-сообщения. Сообщения с одинаковым id объединяются в одно.
    public static void Log(string message, string id)
    {
        _inLog(LogDetail.MessType.FixedMessage, message, id);
        Debug.Log(message);
    }
    public static void Log(object message, string id)
    {
        // ToString is called before anything is recorded, so a null object message throws
        // NullReferenceException and nothing reaches either log.
        _inLog(LogDetail.MessType.FixedMessage, message.ToString(), id);
        Debug.Log(message);
    }
    public static void Log(string message)
    {
        _inLog(LogDetail.MessType.Message, message);
        Debug.Log(message);
    }
    public static void Log(object message)
    {
        _inLog(LogDetail.MessType.Message, message.ToString());
        Debug.Log(message);
    }

    public static void LogWarning(string message)
    {
        _inLog(LogDetail.MessType.Warning, message);
        Debug.LogWarning(message);
    }
    public static void LogWarning(object message)
    {
        _inLog(LogDetail.MessType.Warning, message.ToString());
        Debug.LogWarning(message);
    }

    public static void LogError(string message)
    {
        _inLog(LogDetail.MessType.Error, message);
        Debug.LogError(message);
    }
    public static void LogError(object message)
    {
        _inLog(LogDetail.MessType.Error, message.ToString());
        Debug.LogError(message);
    }

    public static void LogConsole(string message)
    {
        _inLog(LogDetail.MessType.ConsoleMessage, message);
        Debug.Log(message);
    }
    public static void LogConsole(Exception e)
    {
        // The console entry combines the exception's message and its stack trace, separated by "
        // ::: ".
        LogConsole(e.Message + " ::: " + e.StackTrace);
    }

    private static void _inLog(LogDetail.MessType type, string message)
    {
        LogDetail mess = new LogDetail();

        mess.type = type;
        mess.message = message;
        mess.time = DateTime.Now;
        _listLog.Add(mess);
    }
    /// <summary>
    /// Example: Log("a", "hp") inserts at index 0. A later Log("b", "hp") overwrites the dictionary
    /// entry and the first list entry whose id is "hp", so the list length stays the same. That
    /// list entry can drift down as other new ids are inserted ahead of it.
    /// </summary>
    private static void _inLog(LogDetail.MessType type, string message, string id)
    {
        LogDetail mess = new LogDetail();

        mess.type = type;
        mess.message = message;
        mess.time = DateTime.Now;
        mess.id = id;
        if (_listFixedLog.ContainsKey(id))
        {
            _listFixedLog[id] = mess;
            for (int i = 0; i < _listLog.Count; ++i)
            {
                if (_listLog[i].id == id)
                {
                    _listLog[i] = mess;
                    break;
                }
            }
        }
        else
        {
            _listFixedLog.Add(id, mess);
            _listLog.Insert(0, mess);
        }
    }

    public static void Break()
    {
        Debug.Break();
    }

    /// <summary>
    /// Returns the list itself rather than a copy, so callers see later additions and any change
    /// they make affects the console.
    /// </summary>
    public static List<LogDetail> listLog
    {
        get
        {
            return _listLog;
        }
    }
    /// <summary>
    /// New collections are created instead of clearing the old ones, so a list obtained earlier
    /// from listLog keeps its old entries.
    /// </summary>
    public static void Clear()
    {
        _listLog = new List<LogDetail>();
        _listFixedLog = new Dictionary<string, LogDetail>();
    }
}
