using System.Text.RegularExpressions;
using pumpkin.swf;
using pumpkin.text;

// Fonts of the GUI texts. The active language's font family comes in the SWF "Shared_Font_<family>.swf"; a text's
// style code "f<face>s<size>e<effect>" (such as "f0s24e0") picks the family's font face with that effect, and its size.
public static class FontManager
{
	static string _family;

	public static void LoadFile(string swfPath, string family)
	{
		_family = family;
		MovieClipPlayer.preloadSWF(swfPath + "Shared_Font_" + family + ".swf");
	}

	// Sets the font, size and letter spacing of `tf` for the text `key`: the phrase's own style code and letter
	// spacing win over `font` and the language's letter spacing.
	public static void Set(TextField tf, string key, string font)
	{
		PhraseInfo phrase = Localization.GetPhraseInfo(key);
		LanguageInfo language = Localization.GetLanguageInfo();
		if (phrase != null && !string.IsNullOrEmpty(phrase.font)) font = phrase.font;

		Match style = Regex.Match(font ?? string.Empty, @"^f(\d+)s(\d+)e(\d+)$");
		if (!style.Success) return;
		float spacing = phrase != null && !float.IsNaN(phrase.letterSpacing) ? phrase.letterSpacing
			: language != null && !float.IsNaN(language.letterSpacing) ? language.letterSpacing : 0f;

		TextFormat format = tf.textFormat ?? new TextFormat();
		format.font = _family + "_f" + style.Groups[1].Value + "e" + style.Groups[3].Value;
		format.size = float.Parse(style.Groups[2].Value);
		format.letterSpacing = spacing;
		tf.textFormat = format;
	}
}
