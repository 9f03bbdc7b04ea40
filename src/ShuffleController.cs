using UnityEngine;

/// <summary>
/// Turns the board's tiles a quarter to the left: every tile takes the cell the turn brings it to,
/// in Game's grid, in its own coordinates and on screen.
/// </summary>
public class ShuffleController : MonoBehaviour
{
	private Game _game;

	public void Init(Game _scrGame)
	{
		_game = _scrGame;
	}

	/// <summary>
	/// Rows count up from the bottom, so column x, row y goes to column (rows - 1 - y), row x: the
	/// top row becomes the left column. The turn swaps the board's sides, so it needs a square board.
	/// </summary>
	public void rotateLeft90()
	{
		LevelConfig _configLevel = _game.getLevelConfig();
		GameObject[,] _goTiles = _game.getGameTileGameObj();
		GameTile[,] _scrTiles = _game.getGameTiles();

		GameObject[,] _goOldTiles = (GameObject[,])_goTiles.Clone();
		GameTile[,] _scrOldTiles = (GameTile[,])_scrTiles.Clone();

		for(int _iX = 0; _iX < _configLevel._iTOTAL_COLS; _iX++)
		{
			for(int _iY = 0; _iY < _configLevel._iTOTAL_ROWS; _iY++)
			{
				int _iNewX = _configLevel._iTOTAL_ROWS - 1 - _iY;
				int _iNewY = _iX;

				_goTiles[_iNewX, _iNewY] = _goOldTiles[_iX, _iY];
				_scrTiles[_iNewX, _iNewY] = _scrOldTiles[_iX, _iY];

				// Holes hold no tile.
				if(_scrOldTiles[_iX, _iY] == null)
					continue;

				_scrOldTiles[_iX, _iY]._iX = _iNewX;
				_scrOldTiles[_iX, _iY]._iY = _iNewY;
				_scrOldTiles[_iX, _iY].transform.position = _configLevel.getScaledVector(_iNewX, _iNewY);
			}
		}
	}
}
