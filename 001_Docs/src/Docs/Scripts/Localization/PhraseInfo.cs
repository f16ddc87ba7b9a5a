/*
 * Extends base phrase info with parse-tagged font and letter spacing fields.
 */
using UnityEngine;
using MiniJSON;

#region Phrase and language info
public class PhraseInfo : BasePhraseInfo
{
	[Parse]
	public string font;
	
	[Parse]
	public float letterSpacing = float.NaN;			// Letter spacing to use

}
#endregion
