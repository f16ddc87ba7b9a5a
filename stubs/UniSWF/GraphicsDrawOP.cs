// Stand-in for pumpkin.display.GraphicsDrawOP (uniSWF, the Flash player plug-in for Unity; the SWF art is missing): one
// drawn rectangle (e.g. a glyph of a text field) with its colour.
using UnityEngine;

namespace pumpkin.display
{
    public class GraphicsDrawOP
    {
        public Color color;
        public float x;
        public float y;
        public float width;
        public float height;
    }
}
