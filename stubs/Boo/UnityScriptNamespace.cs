// Stand-in for the Boo.Lang.UnityScript namespace (UnityScript runtime, not available here): the project only names it
// in using lines, so this empty marker class makes the namespace exist.
namespace Boo.Lang.UnityScript
{
	public static class UnityScriptNamespaceMarker
	{
	}
}
