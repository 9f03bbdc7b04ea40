/// <summary>
/// The goal of a level, picked by SceneGame.setGameMode from the level's mode flags; classic and
/// endless play use _eClassic.
/// </summary>
public enum eGameMode
{
	_eClassic,
	_eTime,
	_eTimePerception,
	_eMoves,
	_ePuzzle,
	_eScore,
	_eMaxValue,
	_eCollector,
	_eTimePlusCollector,
	_eTimePlusMax,
	_eTimePlusPuzzle,
	_eTimePlusScore,
	_eTimePerPlusCollector,
	_eTimePerPlusMax,
	_eTimePerPlusPuzzle,
	_eTimePerPlusScore,
	_eMaxPlusMoves,
	_ePuzzlePlusMax,
	_eScorePlusMax,
	_eScorePlusMoves
}
