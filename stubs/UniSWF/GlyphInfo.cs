// Stand-in for pumpkin.text.GlyphInfo (uniSWF, the Flash player plug-in for Unity; the SWF art is missing): the size
// of one character of a text field's font.
namespace pumpkin.text
{
    public class GlyphInfo
    {
        public float charWidth;
    }
}
