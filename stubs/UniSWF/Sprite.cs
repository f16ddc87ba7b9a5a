// Stand-in for pumpkin.display.Sprite (uniSWF, the Flash player plug-in for Unity; the SWF art is missing): a container
// with vector drawing operations (none without the art) and the hand-cursor flag.
namespace pumpkin.display
{
    public class Sprite : DisplayObjectContainer
    {
        private Graphics _graphics;

        public bool buttonMode { get; set; }

        public Graphics graphics
        {
            get { return _graphics ?? (_graphics = new Graphics()); }
        }
    }
}
