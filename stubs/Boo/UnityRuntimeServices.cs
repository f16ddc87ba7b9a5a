// Stand-in for UnityScript.Lang.UnityRuntimeServices (UnityScript runtime, not available here): typeof of a value.
using System;

namespace UnityScript.Lang
{
	public static class UnityRuntimeServices
	{
		public static Type GetTypeOf(object o)
		{
			return o == null ? null : o.GetType();
		}
	}
}
