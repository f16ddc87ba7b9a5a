// Stand-in for pumpkin.display.WWWMovieClip (uniSWF, the Flash player plug-in for Unity; the SWF art is missing): a
// clip whose SWF is downloaded from a URL; it dispatches CEvent.COMPLETE when loaded. There is nothing to download, so
// the blank placeholder is complete on the next engine frame (the overlay camera's Update).
using System.Collections.Generic;
using pumpkin.events;

namespace pumpkin.display
{
    public class WWWMovieClip : MovieClip
    {
        private static readonly List<WWWMovieClip> _loading = new List<WWWMovieClip>();

        public bool loadTextures;

        public WWWMovieClip(string url, string symbol) : base(url, symbol)
        {
            _loading.Add(this);
        }

        internal static void CompleteLoads()
        {
            WWWMovieClip[] loaded = _loading.ToArray();
            _loading.Clear();
            foreach (WWWMovieClip mc in loaded) mc.dispatchEvent(new CEvent(CEvent.COMPLETE));
        }
    }
}
