// Stand-in for pumpkin.display.Stage (uniSWF, the Flash player plug-in for Unity; the SWF art is missing): the root of
// the display list drawn by the overlay camera (MovieClipOverlayCameraBehaviour); as large as the screen in pixels.
using UnityEngine;

namespace pumpkin.display
{
    public class Stage : DisplayObjectContainer
    {
        internal float screenScaleX = 1f, screenScaleY = 1f;   // MovieClipOverlayCameraBehaviour.stageScale

        public Stage()
        {
            name = "stage";
            stage = this;
        }

        public float stageWidth
        {
            get { return Screen.width; }
        }

        public float stageHeight
        {
            get { return Screen.height; }
        }
    }
}
