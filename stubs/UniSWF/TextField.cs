// Stand-in for pumpkin.text.TextField (uniSWF, the Flash player plug-in for Unity; the SWF art is missing): a text
// field holding its text and format. Without the art a child asked for by name may be a text field or a clip, so
// the placeholder children are text fields that are also movie clips. The fonts are missing: the stand-in font is
// monospaced, every glyph half the font size wide.
using pumpkin.display;

namespace pumpkin.text
{
    public class TextField : MovieClip
    {
        internal TextField(string name) : base(null, name)
        {
        }

        public string text { get; set; } = "";

        public TextFormat textFormat { get; set; } = new TextFormat();

        public GlyphInfo getGlyph(char c)
        {
            GlyphInfo glyph = new GlyphInfo();
            glyph.charWidth = (textFormat != null ? textFormat.size : 12f) / 2f;
            return glyph;
        }
    }
}
