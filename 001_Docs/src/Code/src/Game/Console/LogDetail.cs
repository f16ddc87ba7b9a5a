using System;

// One line of the console's log screen (DebugConsole.listLog).
public class LogDetail
{
    public MessType type;
    public string message;
    public DateTime time;
    // lines with the same id are merged into one (DebugConsole.Log(message, id))
    public string id;

    /// <summary>
    /// None has no point icon in SupportGUI.Log_Line; List uses it for DEFAULT rows.
    /// </summary>
    public enum MessType
    {
        None,
        Message,
        Warning,
        Error,
        ConsoleMessage,
        FixedMessage
    }
}
