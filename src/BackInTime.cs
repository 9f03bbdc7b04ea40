/*
 * Keeps a one-step undo of the game board. saveActualState copies each tile's position, type and
 * bonus into a parallel backup grid and arms the back step. getState writes those values back into
 * the live tiles, plays the sound and particle effect, and disarms the step. Because the flag is
 * cleared after a restore, a second undo needs another save first. init must run before either
 * call so the grids, audio source and particle system exist.
 */
using UnityEngine;

public class BackInTime : MonoBehaviour
{
    public GameObject                       _goPS;
    public AudioClip                        _audioClip;

    private AudioSource                     _audioSource;

    private GameObject[,]                   _gameObjectTiles;
    /// <summary>
    /// Backup grid sized columns by rows like the live board; entries are created on the first save
    /// that finds a tile at that cell and are reused on later saves.
    /// </summary>
    private GameTileBackup[,]               _scrGameTilesBackup;
    private AppController                   _appController;
    /// <summary>
    /// True only between a saveActualState and the next getState; it gates both restoring and
    /// isPossibleBackStep.
    /// </summary>
    private bool                            _bEnableBackStep                    = false;

    private GameConfig                      _configGame;
    private LevelConfig                     _configLevel;

    private int                             _iScore                             = 0;
    private float                           _fTime                              = 0.0f;

    private ParticleSystem                  _psBackStep;

    public void init(AppController _AppController, GameConfig _game, LevelConfig _level)
    {
        _configGame                         = _game;
        _configLevel                        = _level;
        _appController                      = _AppController;

        _audioSource                        = GetComponent<AudioSource>();
        _psBackStep                         = _goPS.GetComponent<ParticleSystem>();
        _gameObjectTiles                    = new GameObject [_configLevel._iTOTAL_COLS, _configLevel._iTOTAL_ROWS];
        _scrGameTilesBackup                 = new GameTileBackup[_configLevel._iTOTAL_COLS, _configLevel._iTOTAL_ROWS];

        _bEnableBackStep                    = false;
    }
    
    public void saveActualState(GameTile[,] _tiles)
    {
        // Both indices start at the game's configured start value, so cells below it in either
        // dimension are neither saved nor restored.
        for(int j = _configGame._iStartValue; j < _configLevel._iTOTAL_COLS; j++) 
        {
            for(int k = _configGame._iStartValue; k < _configLevel._iTOTAL_ROWS; k++)
            {
                if(_tiles[j,k]!= null)
                {
                    if(_scrGameTilesBackup[j,k] == null)
                    {
                         _scrGameTilesBackup[j,k]            = new GameTileBackup();
                    }

                    _scrGameTilesBackup[j,k]._iX            = _tiles[j,k]._iX;
                    _scrGameTilesBackup[j,k]._iY            = _tiles[j,k]._iY;
                    _scrGameTilesBackup[j,k]._iType         = _tiles[j,k]._iType;
                    _scrGameTilesBackup[j,k]._iBonus        = _tiles[j,k]._iBonus;
                }
            }
        }

        // Set after the copy loop, so a back step becomes possible after any save, even one that
        // found no tiles.
        _bEnableBackStep = true;
    }

    public void getState(GameTile[,] _tiles)
    {
        // Without a prior save there is nothing to restore, so neither the sound nor the effect
        // plays.
        if(!_bEnableBackStep)
        {
           return;
        }
        PlauAudioClip(_audioClip);
        _psBackStep.Play();

        for(int j = _configGame._iStartValue; j < _configLevel._iTOTAL_COLS; j++) 
        {
            for(int k = _configGame._iStartValue; k < _configLevel._iTOTAL_ROWS; k++)
            {
                if(_tiles[j,k]!= null)
                {
                    _tiles[j,k]._iX        = _scrGameTilesBackup[j,k]._iX;
                    _tiles[j,k]._iY        = _scrGameTilesBackup[j,k]._iY;
                    _tiles[j,k]._iType     = _scrGameTilesBackup[j,k]._iType;
                    _tiles[j,k]._iBonus    = _scrGameTilesBackup[j,k]._iBonus;

                    // After the raw fields are copied, activate receives the same backed-up values
                    // and then BackStepReload is called on the tile.
                    _tiles[j,k].activate(_scrGameTilesBackup[j,k]._iX , _scrGameTilesBackup[j,k]._iY , _scrGameTilesBackup[j,k]._iType, _scrGameTilesBackup[j,k]._iBonus);
                    _tiles[j,k].BackStepReload();
                }
            }
        }

        // Clearing the flag here limits undo to one step per save.
        _bEnableBackStep = false;
    }
  
    public bool isPossibleBackStep()
    {
        return _bEnableBackStep;
    }

    void PlauAudioClip(AudioClip _clip)
    {
        // Sound is skipped when the app controller reports sounds disabled, while the particle
        // effect in getState still plays.
        if(!_appController.isEnableSounds())
        {
            return;
        }

        _audioSource.clip     = _clip;
        _audioSource.Play();
    }
}

[System.Serializable]
public class GameGameobjects
{
    public GameObject     _goPrefGameTile;
    public GameObject     _goPrefGameTileLowend;
    public GameObject     _goGameTilesBackgroundField;
    public GameObject     _goGameTilesContainer;
    public GameObject     _goScoreController;
    public GameObject     _goShuffleController;
}
