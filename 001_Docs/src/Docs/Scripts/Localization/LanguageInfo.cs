/*
 * Adds two letter-spacing settings to the base language data, both tagged [Parse]; each defaults
 * to NaN, and since NaN equals nothing, unset checks need float.IsNaN.
 */
using UnityEngine;
using MiniJSON;

#region Language info
public class LanguageInfo : BaseLanguageInfo
{
	
	
	/////////////////////////////////// INTERNATIONALIZATION /////////////////////////////////
	
	[Parse]
	public float letterSpacing = float.NaN;			// Letter spacing to use
	
	[Parse]
	public float letterSpacingHei = float.NaN;
	
}
#endregion
