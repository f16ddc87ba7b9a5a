using System;
using UnityEngine;

/// <summary>
///	Tiny API for trackers stuff
/// </summary>
public static class D
{
	public static void Log(System.Object obj)
	{
	}

	public static void LogWarning(System.Object obj)
	{
	}

	public static void LogError(System.Object obj)
	{
	}
}
