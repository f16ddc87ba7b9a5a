// Level 1-1's tutorial: a Helper (the level's script interpreter) with the script its Inspector would hold.
// It points an arrow from the fox at the chicken until the fox has caught it, then at the checkpoint zone
// until the chicken is scored, with the assistant's voice at each step. Its named references (referEditor):
// "fox", "chicken", and "checkpoint", an empty slot the script fills with the zone LevelManager.Start makes.
using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
	// The voice lines are paths under SoundManager2.pathAudio (the audio is missing: blank clips).
	public const string TUTORIAL_1_1 =
		"WAITLOADING\n" +
		"FIND 'Checkpoint(Clone)'\n" +
		"MOV checkpoint ax\n" +
		"WPVOICE 'tutorial/catch_chicken'\n" +
		"PREY: ADDARROW fox chicken '' 'ARROW'   // bx: the arrow on show\n" +
		"MOV bx ax\n" +
		"CATCH: GETCATCH fox\n" +
		"ISNULL ax\n" +
		"IF ax CATCH\n" +
		"REMARROW bx\n" +
		"IFM 'CATCHPREYS' NULL                    // cx: the catches scored so far (star gates count too)\n" +
		"MOV cx ax\n" +
		"PVOICE 'tutorial/bring_to_checkpoint'\n" +
		"ADDARROW fox checkpoint '' 'ARROW'\n" +
		"MOV bx ax\n" +
		"CARRY: IFM 'CATCHPREYS' NULL\n" +
		"MORE ax cx\n" +
		"IF ax SCORED\n" +
		"GETCATCH fox\n" +
		"ISNULL ax\n" +
		"IFNOT ax CARRY\n" +
		"REMARROW bx                              // dropped: back to the chicken\n" +
		"JMP PREY\n" +
		"SCORED: REMARROW bx\n" +
		"PVOICE 'tutorial/well_done'\n";

	/// <summary>
	/// Builds the tutorial Helper for the fox and chicken given. Its script addresses them only by
	/// the reference names set below.
	/// </summary>
	public static Helper Tutorial(GameObject fox, GameObject chicken)
	{
		var helper = New("Tutorial", typeof(Helper)).GetComponent<Helper>();
		// These names must match the script's words "fox", "chicken" and "checkpoint". The
		// checkpoint slot starts empty, and the script's MOV after FIND fills it.
		helper.referEditor = new List<Helper.EditorReference> {
			new Helper.EditorReference("fox", fox), new Helper.EditorReference("chicken", chicken), new Helper.EditorReference("checkpoint", null) };
		helper.originalCodeEditor = TUTORIAL_1_1;
		return helper;
	}
}
