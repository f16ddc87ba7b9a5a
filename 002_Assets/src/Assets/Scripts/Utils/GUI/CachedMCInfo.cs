/*
 * Holds a loaded movie clip together with the path and key it was stored under.
 */
using System;
using pumpkin.display;

[Serializable]
public class CachedMCInfo
{
	public MovieClip mc;
	public string path;
	public string key;
	[NonSerialized]
	public static int totalDownloaded;

	public CachedMCInfo(MovieClip mc, string path, string key)
	{
		this.mc = mc;
		this.path = path;
		this.key = key;
	}
}
