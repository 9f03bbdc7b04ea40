/*
 * Controls one card of a pair-matching grid: it sets up the card's looks, cycles its character
 * sprite while it is face up, and turns it over and back. CreateCard must run first: it stores the
 * owning game and its config and looks up the child sprite, text, animation and audio components.
 * ActivateCard then gives the card a grid position and type and draws its background, character
 * and number. Update advances the sprite cycle only while animation is enabled. TurnMe enables it
 * and raises the card, and TurnMeBack turns it off again after a short coroutine delay.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Card implementation. This script is responsible of instance and positionate card in screen 
/// and handle all user interactions with the card
/// </summary>
public class PexesoGameCard : MonoBehaviour
{
    // Components of card
    public CardComponents _components;

    // Internal variables and configurations
    private bool _bEnableAnimation;
    private bool _bCardWasTurned;
    private bool _bIsActivate;
    private int _iX; // Position of representation in virtual matrix
    private int _iY; // Position of representation in virtual matrix
    public int _iType;
    private int _iActualFrame;
    private Animation _animation;
    private AudioSource _audioSource;
    private GameConfig _configGame;
    private PexesoGame _scrGame;
    private tk2dSprite _tk2dSprBackground;
    private tk2dSprite _tk2dSprCharacter;
    private EasyFontTextMesh _fntNumber;
    private Vector3 _v3Position;
    private Vector3 _v3ActivatePosition;
    /// <summary>
    /// Character frame numbers, each repeated so one sprite frame stays on screen across several
    /// Update calls: indices 0–2 all show frame 0, so the sprite changes on every third update,
    /// except frame 5, which is listed only twice.
    /// </summary>
    private int[] _iFrameAnimation = new int[] { 0, 0, 0, 1, 1, 1, 2, 2, 2, 3, 3, 3, 4, 4, 4, 5, 5, 6, 6, 6, 7, 7, 7, 8, 8, 8, 9, 9, 9, 10, 10, 10, 11, 11, 11, 12, 12, 12, 13, 13, 13, 14, 14, 14, 15, 15, 15 };
    
    /// <summary>
    /// Auto-generated method by engine
    /// </summary>
    void Update()
    {
        updateAnimation();
    }

    /// <summary>
    /// Method for create and configurated card
    /// </summary>
    /// <param name="_Game">Instance of main script with all game logic</param>
    public void CreateCard(PexesoGame _Game)
    {
        // The config must be stored before resetVar runs, because resetVar reads its default
        // values.
        _scrGame = _Game;
        _v3Position = transform.position;
        _configGame = _scrGame.getGameConfig();
        resetVar();
        initComponents();
    }

    /// <summary>
    /// Method for activate card
    /// </summary>
    /// <param name="_ix">Virtual X position of representation of card</param>
    /// <param name="_iy">Virtual Y position of representation of card</param>
    public void ActivateCard(int _ix, int _iy, int _itype)
    {
        resetVar();
        _iX = _ix;
        _iY = _iy;
        _iType = _itype;
        // Random.Range with int arguments excludes its upper bound; this picks a random starting
        // point in the frame table for this card.
        _iActualFrame = Random.Range(_configGame._iStartValue, _iFrameAnimation.Length + _configGame._iDefNegIntVal);
        _bIsActivate = true;
        // Sprite names are built by adding the type, shifted by the config offset, to a name
        // prefix; the same shifted value indexes _fntColors below.
        setSprite(_tk2dSprBackground, _configGame._sGameObjBackground + (_iType + _configGame._iDefNegIntVal));
        setSprite(_tk2dSprCharacter, _configGame._sGameObjCharacters + (_iType + _configGame._iDefNegIntVal) + "_" + _iFrameAnimation[_iActualFrame]);
        setNumber(_components._fntColors[_iType + _configGame._iDefNegIntVal], _iType);
    }

    /// <summary>
    /// Method for show animated texture
    /// </summary>
    private void updateAnimation()
    {
        if (!_bEnableAnimation)
        {
            return;
        }
        // While the index is inside the table range the frame advances; past it, the index wraps
        // to the start value and that frame is drawn.
        if (_iActualFrame < _iFrameAnimation.Length + _configGame._iDefNegIntVal)
        {
            if (_iActualFrame + _configGame._iDefNegIntVal >= _configGame._iStartValue)
            {
                // Sets the sprite only when this entry differs from the neighbouring entry at the
                // config offset, so repeated entries do not re-set the same sprite.
                if (_iFrameAnimation[_iActualFrame] != _iFrameAnimation[_iActualFrame + _configGame._iDefNegIntVal])
                {
                    setSprite(_tk2dSprCharacter, _configGame._sGameObjCharacters + (_iType + _configGame._iDefNegIntVal) + "_" + _iFrameAnimation[_iActualFrame]);
                }
            }
            else
            {
                // When the neighbouring index would fall below the start value, the sprite is set
                // without comparison.
                setSprite(_tk2dSprCharacter, _configGame._sGameObjCharacters + (_iType + _configGame._iDefNegIntVal) + "_" + _iFrameAnimation[_iActualFrame]);
            }
            _iActualFrame++;
        }
        else
        {
            _iActualFrame = _configGame._iStartValue;
            setSprite(_tk2dSprCharacter, _configGame._sGameObjCharacters + (_iType + _configGame._iDefNegIntVal) + "_" + _iFrameAnimation[_iActualFrame]);
        }
    }

    private void updateMoveToCenter()
    {
    }

    private void updateMoveToPosition()
    {
    }

    public void TurnMe(bool _bSecond)
    {
        // Ignoring a second call on an already turned card keeps its sound and clip from
        // replaying.
        if (_bCardWasTurned)
        {
            return;
        }
        _bEnableAnimation = true;
        _bCardWasTurned = !_bCardWasTurned;
        // A second turned card is placed at a different depth than the first; both sit away from
        // the resting depth of -1.0 set after turning back.
        if (!_bSecond)
        {
            transform.position = new Vector3(transform.position.x, transform.position.y, -3.0f);
        }
        else
        {
            transform.position = new Vector3(transform.position.x, transform.position.y, -3.5f);   
        }
        playAudioVisualEffect(_components._auxTurn, _components._acTrun);
    }

    public void TurnMeBack()
    {
        if (!_bCardWasTurned)
        {
            return;
        }
        _bCardWasTurned = !_bCardWasTurned;
        playAudioVisualEffect(_components._auxTurnBack, _components._acTurnBack);
        // The turned flag clears at once, but sprite animation and depth stay as they are for
        // another 0.1 seconds while the turn-back clip starts.
        StartCoroutine(DisableAnimation());
    }

    /// <summary>
    /// Coroutine for control visual effects race condition
    /// </summary>
    /// <returns>Delegated action</returns>
    private IEnumerator DisableAnimation()
    {
        yield return new WaitForSeconds(0.1f);
        _bEnableAnimation = false;
        transform.position = new Vector3(transform.position.x, transform.position.y, -1.0f);
    }

    public int GetType()
    {
        return _iType;
    }

    public bool IsTurned()
    {
        return _bCardWasTurned;
    }

    public bool IsActive()
    {
        return _bIsActivate;
    }

    public bool IsAnimating()
    {
        // Reports the Animation component's turn or turn-back clip, not the sprite frame cycle.
        return _animation.isPlaying;
    }

    // Auxiliar methods for setting
    private void setNumber(Color _color, int _iType)
    {
        _fntNumber.FontColorTop = _color;
        _fntNumber.FontColorBottom = _color;
        // The text shows the raw type, while its colour comes from the offset index used in
        // ActivateCard.
        _fntNumber.Text = string.Empty + _iType;
    }
    private void setSprite(tk2dSprite _tk2dSpr, string _sSprite)
    {
        _tk2dSpr.SetSprite(_sSprite);
    }
    private void playAudioVisualEffect(AudioClip _auxClip, AnimationClip _aniClip)
    {
        playSound(_auxClip);
        playAnimation(_aniClip);
    }
    private void playSound(AudioClip _clip)
    {
        // With sounds disabled, only the sound is skipped; playAnimation still runs.
        if (!_scrGame.IsEnableSounds())
        {
            return;
        }
        _audioSource.clip = _clip;
        _audioSource.Play();
    }
    private void playAnimation(AnimationClip _clip)
    {
        _animation.clip = _clip;
        _animation.Play();
    }

    /// <summary>
    /// Needs _configGame to be set already; position, type and frame all return to the config
    /// default.
    /// </summary>
    private void resetVar()
    {
        _bCardWasTurned = false;
        _bEnableAnimation = false;
        _bIsActivate = false;
        _iX = _configGame._iDefNegIntVal;
        _iY = _configGame._iDefNegIntVal;
        _iType = _configGame._iDefNegIntVal;
        _iActualFrame = _configGame._iDefNegIntVal;
    }

    private void initComponents()
    {
        _animation = this.GetComponent<Animation>();
        _audioSource = this.GetComponent<AudioSource>();
        _fntNumber = _components._goCardFrontNumber.GetComponent<EasyFontTextMesh>();
        _tk2dSprCharacter = _components._goCardFrontCharacter.GetComponent<tk2dSprite>();
        _tk2dSprBackground = _components._goCardFrontBackgroudn.GetComponent<tk2dSprite>();
    }
}
