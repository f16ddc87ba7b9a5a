// Stand-in for UnityScript.Lang.Extensions (UnityScript runtime, not available here): the `length` of a built-in array.
using System;

namespace UnityScript.Lang
{
	public static class Extensions
	{
		public static int get_length(Array a)
		{
			return a.Length;
		}
	}
}
