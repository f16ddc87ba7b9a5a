// Stand-in for pumpkin.text.TextFormat (uniSWF, the Flash player plug-in for Unity; the SWF art is missing): the font
// name, size (Flash's default 12) and letter spacing of a text field.
namespace pumpkin.text
{
    public class TextFormat
    {
        public string font;
        public float size = 12f;
        public float letterSpacing;
    }
}
