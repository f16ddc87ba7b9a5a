// Stand-in for pumpkin.geom.Rectangle (uniSWF, the Flash player plug-in for Unity; the SWF art is missing): a
// rectangle by its top-left corner and size; left is its x (setting it moves the left edge, keeping the right one).
namespace pumpkin.geom
{
    public class Rectangle
    {
        public float x, y, width, height;

        public Rectangle(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }

        public float left
        {
            get { return x; }
            set { width += x - value; x = value; }
        }
    }
}
