using System.Collections.Generic;

#region Language info base
public class BaseLanguageInfo
{
	[Parse]
	public string name;				// Language name as Application.systemLanguage gives it ("English")

	[Parse]
	public string[] alias;			// Other names; alias[0] is the game's short code ("en")

	public Dictionary<string, PhraseInfo> phrases = new Dictionary<string, PhraseInfo>();	// key -> phrase
}
#endregion
