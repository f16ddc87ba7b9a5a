// Stand-in for pumpkin.swf.MovieClipPlayer (uniSWF, the Flash player plug-in for Unity; the SWF art is missing): the
// timeline of a movie clip. A blank placeholder has one frame; a frame label asked for that it does not know yet
// comes into being on the next frame without a label, and a frame number past the end lengthens the timeline.
// While playing, the overlay camera moves it on one frame each engine frame, from the last frame back to 1.
using System;
using System.Collections.Generic;
using pumpkin.display;

namespace pumpkin.swf
{
    public class MovieClipPlayer : Sprite
    {
        private static readonly HashSet<string> _preloaded = new HashSet<string>();

        private readonly Dictionary<string, int> _labels = new Dictionary<string, int>();
        private readonly Dictionary<int, string> _labelOfFrame = new Dictionary<int, string>();
        private readonly string _symbolName;
        private int _totalFrames = 1;
        private int _currentFrame = 1;
        internal bool isPlaying = true;

        protected MovieClipPlayer(string swf, string symbolName)
        {
            _symbolName = symbolName;
            name = symbolName;
        }

        // Loads the SWF into the cache ahead of use; without the art there is nothing to read, it is only noted.
        public static void preloadSWF(string swf)
        {
            _preloaded.Add(swf);
        }

        public int currentFrame
        {
            get { return _currentFrame; }
        }

        // As in Flash: the label of the current frame, or else of the nearest labelled frame before it (null if none).
        public string currentLabel
        {
            get
            {
                for (int f = _currentFrame; f >= 1; f--)
                {
                    string label;
                    if (_labelOfFrame.TryGetValue(f, out label)) return label;
                }
                return null;
            }
        }

        public int getFrameLabel(string label)
        {
            int frame;
            if (_labels.TryGetValue(label, out frame)) return frame;
            frame = 1;
            while (_labelOfFrame.ContainsKey(frame)) frame++;
            _labels[label] = frame;
            _labelOfFrame[frame] = label;
            _totalFrames = Math.Max(_totalFrames, frame);
            return frame;
        }

        public string getSymbolName()
        {
            return _symbolName;
        }

        public int getTotalFrames()
        {
            return _totalFrames;
        }

        // Shows the frame without changing whether the clip plays.
        public void setFrame(int frame)
        {
            _currentFrame = FrameOf(frame);
        }

        // A frame label (string) or number (anything numeric) as a frame number.
        internal int FrameOf(object to)
        {
            string label = to as string;
            if (label != null) return getFrameLabel(label);
            int frame = Math.Max(1, Convert.ToInt32(to));
            _totalFrames = Math.Max(_totalFrames, frame);
            return frame;
        }

        internal void NextFrame()
        {
            if (isPlaying) _currentFrame = _currentFrame >= _totalFrames ? 1 : _currentFrame + 1;
        }
    }
}
