/*
 * Shows Play Again only for HARD puzzles and Next Level otherwise; the "difficulty" parameter must
 * be present, since the dictionary indexer throws on a missing key.
 */
using UnityEngine;
using System.Collections.Generic;

using TelraTia.Extensions;

public class PuzzlePopupView : View
{
	public GameObject m_NextLevelBtn;
	public GameObject m_PlayAgainBtn;

	#region View OverRide
	public override void OnViewLoaded(Dictionary<string,object> parameters)
	{
		base.OnViewLoaded(parameters);

		bool difficultyIsHard = (PuzzleScene.PuzzleDifficulty)parameters["difficulty"] == PuzzleScene.PuzzleDifficulty.HARD;

		m_PlayAgainBtn.SetActiveRecursivelyPre4(difficultyIsHard);
		m_NextLevelBtn.SetActiveRecursivelyPre4(!difficultyIsHard);
	}
	#endregion
}
