// Stand-in for pumpkin.display.MovieClip (uniSWF, the Flash player plug-in for Unity; the SWF art is missing): a clip
// made from an SWF path and a symbol is a blank placeholder named by its symbol: a blank box of a nominal 100x100
// stage pixels centred on its origin (where Flash symbols usually have their registration point). A child asked for
// by name that it does not have yet is created under that name (as a TextField, which is also a MovieClip, so it
// serves either way; it has the same nominal box). A slider's track ends, "trackStart" and "trackEnd", come into being
// 40 pixels left and right of the origin, so the track spans the box.
using pumpkin.swf;
using pumpkin.text;
using UnityEngine;

namespace pumpkin.display
{
    public class MovieClip : MovieClipPlayer
    {
        public MovieClip(string swf, string symbolName) : base(swf, symbolName)
        {
        }

        internal override Rect? OwnBox
        {
            get { return new Rect(-50f, -50f, 100f, 100f); }
        }

        public override DisplayObject getChildByName(string name)
        {
            DisplayObject child = base.getChildByName(name);
            if (child == null)
            {
                child = new TextField(name);
                if (name == "trackStart") child.x = -40f;
                if (name == "trackEnd") child.x = 40f;
                addChild(child);
            }
            return child;
        }

        public void gotoAndPlay(object to)
        {
            setFrame(FrameOf(to));
            isPlaying = true;
        }

        public void gotoAndStop(object to)
        {
            setFrame(FrameOf(to));
            isPlaying = false;
        }

        public void play()
        {
            isPlaying = true;
        }

        public void stop()
        {
            isPlaying = false;
        }

        // Stops this clip and every clip inside it.
        public void stopAll()
        {
            stop();
            for (int i = 0; i < numChildren; i++)
            {
                MovieClip child = getChildAt(i) as MovieClip;
                if (child != null) child.stopAll();
            }
        }
    }
}
