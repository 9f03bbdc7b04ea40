/*
 * Tracks a countdown value per warrior and, when a warrior's value drops to zero or below, shows a
 * pop-up with its sprite, text, animation and sound, then hides it again. Init must run first: it
 * caches the config and components, sets the default text, loads the values, reads the saved
 * new-character flag and deactivates the object. incrementValues is the usual entry point: it
 * lowers a value, writes it to PlayerPrefs and calls Show on the step that crosses zero. Show
 * reactivates the object and starts a coroutine that deactivates it once the animation clip has
 * played.
 */
using UnityEngine;
using System.Collections;

public class AtchievementsController : MonoBehaviour
{

    public AtchievementsComponents _components;

    private AppController _appController;
    private TextConfig _configText;
    /// <summary>
    /// Sets the length of the value array, so valid warrior indices run from 0 to 12.
    /// </summary>
    private int _iTotalWarriors = 13;

    private bool _bShowed = false;
    private bool _bNewNotification = false;
    private bool _bDeactivate;

    private Animation _animation;
    private AudioSource _audioSource;

    private EasyFontTextMesh _fntUlocked;
    private tk2dSprite _tk2dSpriteWarrior;

    /// <summary>
    /// One entry per warrior index; a value at or below zero is read as unlocked by
    /// IsWarriorUnlocked and incrementValues.
    /// </summary>
    private int[] _iWarriorsValues;
    /// <summary>
    /// Indexed by _configText.IDeviceLanguage and used only when warrior 6 is shown; it has seven
    /// entries, paired by index with the sizes below.
    /// </summary>
    string[] _levelsUnlocked = new string[]{ "Levely\nodomknuté", "LEVELS\nUNLOCKED", "LEVELS-MODUS\nFREIGESCHALTET", "MODE NIVEAUX\nDÉVERROUILLÉ", "NÍVEIS\nDESBLOQUEADO", "MODO NIVELES\nDESBLOQUEADO", "MODALITÀ LIVELLI\nSBLOCCATA"};
    float[] _levelsUnlockedSizes =new float[]{ 3f, 3f, 2f, 2.2f, 3f, 2f, 2f};

    public void Init(AppController _AppController)
    {
        //Zmena predaneho contraleru
        _appController = _AppController;
        _configText = _appController.getConfigManager()._confText;
        //Zmena predaneho contraleru

        initComponents();

        preapareText();
        loadAchievementsData();


        // Read before Deactivate, so the flag is known even while the pop-up stays hidden.
        _bNewNotification = PlayerPrefs.GetInt("newCharacter") == 1;
        // The pop-up starts hidden; only Show makes it visible again.
        Deactivate();
    }

    //Inicializacia komponentov
    private void initComponents()
    {
        _fntUlocked = _components._goFont.GetComponent<EasyFontTextMesh>();
        _tk2dSpriteWarrior = _components._goWarrior.GetComponent<tk2dSprite>();

        // The collection has to be chosen before setSprite runs, because sprite names are looked
        // up in it.
        setCollection(_tk2dSpriteWarrior);

        _animation = GetComponent<Animation>();
        _audioSource = GetComponent<AudioSource>();
    }

    private void loadAchievementsData()
    {
        _iWarriorsValues = new int[_iTotalWarriors];

        // Indices below the configured start value are never loaded and keep the array default of
        // 0, so they count as already unlocked.
        for (int i = _appController.getConfigManager()._confGame._iStartValue; i < _iTotalWarriors; i++)
        {
            _iWarriorsValues[i] = Data.LoadWarrior(Data._WARRIOR_ACHVIEVEMENT + i);
        }
    }

    //Nastavenie textov
    private void preapareText()
    {
        _fntUlocked.Size = _configText.getTextHeight(TextConfig._TEXT_WARRIOR_UNLOCKED);
        _fntUlocked.Text = _configText.getString(TextConfig._TEXT_WARRIOR_UNLOCKED);
    }

    private void setSprite(int _iWarrior)
    {
        // Shows frame 0 of the warrior's animation, e.g. warrior 3 gives "animation_3_0".
        _tk2dSpriteWarrior.SetSprite("animation_" + _iWarrior + "_0");
    }

    //Ziskat hodnotu aktualneho bojovnika
    public int getWarriorValue(int _iWarrior)
    {
        return _iWarriorsValues[_iWarrior];
    }

    public bool IsWarriorUnlocked(int _iWarrior)
    {
        // Zero and negative values both count as unlocked, since a value can go below zero.
        return (_iWarriorsValues[_iWarrior] <= 0);
    }

    //Navysenie populacie bojovnikov
    public void incrementValues(int _iValue, int _iCount)
    {
        // A warrior already unlocked (0 or below, as IsWarriorUnlocked reads it) is skipped, so its
        // pop-up shows only once.
        if (_iWarriorsValues[_iValue] <= 0)
            return;

        // Example: a value of 5 with a count of 3 becomes 2 and nothing is shown; another count of
        // 3 makes it -1, which triggers Show.
        _iWarriorsValues[_iValue] -= _iCount;

        PlayerPrefs.SetInt(Data._WARRIOR_ACHVIEVEMENT + _iValue, _iWarriorsValues[_iValue]);
        PlayerPrefs.Save();

        if (_iWarriorsValues[_iValue] <= 0)
            Show(_iValue);
    }

    public void Show(int _iWarrior)
    {
        Activate();

        // Stored one-based, so warrior 0 is stored as 1.
        TmpData._iUblockedCharID = _iWarrior + 1;
        setNotification(true);
        setSprite(_iWarrior);

        // Warrior 6 shows the localized level text; every other warrior resets the standard text,
        // because an earlier warrior-6 pop-up may have left the level text in place.
        if (_iWarrior == 6)
        {
            _fntUlocked.Size = _levelsUnlockedSizes[_configText.IDeviceLanguage];
            _fntUlocked.Text = _levelsUnlocked[_configText.IDeviceLanguage];
        }else{
            preapareText();
        }

        _animation.Play();
        playSoundClip(_components._acGetAchievement);

        // Activate ran first, which is needed because a coroutine cannot start on an inactive
        // object; the pop-up hides after exactly one clip length.
        StartCoroutine(hideAfter(_animation.clip.length));
    }

    IEnumerator hideAfter(float _fSec)
    {
        yield return new WaitForSeconds(_fSec);
        Hide();
    }

    private void Hide()
    {
        Deactivate();
    }

    void Update()
    {
    }

    private void playSoundClip(AudioClip _clip)
    {
        if (!_appController.isEnableSounds())
            return;
        _audioSource.clip = _clip;
        _audioSource.Play();
    }

    private void Activate()
    {
        gameObject.SetActive(true);
    }

    private void Deactivate()
    {
        _bDeactivate = false;
        gameObject.SetActive(false);
    }

    public void setNotification(bool _bNotification)
    {
        _bNewNotification = _bNotification;

        if (_bNewNotification)
            Data.SaveAchievement(Data._WARRIOR_NEW);
        else
            Data.SaveAchievement(Data._WARRIOR_DEFAULT);
    }

    public bool isNewNotification()
    {
        return _bNewNotification;
    }

    private void setCollection(tk2dSprite _sprite)
    {
        if (_appController.IsLowendDevice())
            _sprite.Collection = _components._tk2dCollectionDataLowend;
        else
            _sprite.Collection = _components._tk2dCollectionData;
    }
}
