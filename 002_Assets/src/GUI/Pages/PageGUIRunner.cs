/*
 * Serializable base page with an empty constructor and an overridable, empty Dispose.
 */
using System;

[Serializable]
public class PageGUIRunner : IDisposable
{
    public PageGUIRunner()
    {

    }

    public virtual void Dispose()
    {
    }
}
