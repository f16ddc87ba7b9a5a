// Stand-in for UnityEngine.SystemInfo, QualitySettings and Handheld (device services, not available here):
// operatingSystem describes the machine this runs on; the quality levels are the project's ("Low",
// "Normal": the ones the code selects; ProjectSettings are not in the tree); a full-screen movie cannot be
// shown, so its path is printed.
using System.Runtime.InteropServices;

namespace UnityEngine
{
    public sealed class SystemInfo
    {
        public static string operatingSystem { get { return RuntimeInformation.OSDescription; } }
    }

    public sealed class QualitySettings
    {
        static readonly string[] _names = { "Low", "Normal" };
        static int _level = _names.Length - 1;

        public static string[] names { get { return (string[])_names.Clone(); } }

        public static void SetQualityLevel(int index, bool applyExpensiveChanges)
        {
            if (index >= 0 && index < _names.Length) _level = index;
        }
    }

    public sealed class Handheld
    {
        public static bool PlayFullScreenMovie(string path, Color bgColor)
        {
            Debug.Log("[Handheld] full-screen movie: " + path);
            return true;
        }
    }
}
