#region Phrase info base
public class BasePhraseInfo
{
	public string key;				// Key the code asks for

	[Parse]
	public string text;				// Text in the language
}
#endregion
