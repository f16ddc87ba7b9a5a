// Stand-in for pumpkin.display.Graphics (uniSWF, the Flash player plug-in for Unity; the SWF art is missing): the list
// of a sprite's drawing operations (empty, as the art is missing).
using System.Collections.Generic;

namespace pumpkin.display
{
    public class Graphics
    {
        public List<GraphicsDrawOP> drawOPs = new List<GraphicsDrawOP>();
    }
}
