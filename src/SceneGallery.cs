/*
 * Runs a gallery screen that shows thirteen characters one at a time. Each character is drawn as a
 * full-colour sprite, a dark silhouette and a reflection of both, over a tinted table. init wires
 * up components from _gameObjects and must run before the first frame, because Update reads those
 * references. Arrow keys or horizontal swipes on the character change _iSelectedChar, start the
 * hide clips and start a top-bar slide; Update then swaps the sprites once the hide clips finish.
 * Locked characters show only a silhouette, while an unlocked character not yet marked as shown
 * fades from silhouette to colour, and StartShowSequence records it through Data so later visits
 * show it in colour directly.
 */
using UnityEngine;
using System.Collections;

public class SceneGallery : MonoBehaviour {
   /// <summary>
   /// Clip names on _animCenter that slide the character out; the matching show clips are
   /// "charShowLeft" and "charShowRight".
   /// </summary>
   private const string _CHARACTER_ANIM_LEFT_HIDE = "charHideLeft";
   private const string _CHARACTER_ANIM_RIGHT_HIDE = "charHideRight";

   [SerializeField] public GameObjectGallery _gameObjects;
   [SerializeField] public Color _cTmpColor;

   [SerializeField] public Color _cTmpColorBlack;
   [SerializeField] public Color _cTmpColorBlackRef;

   [SerializeField] public Color[] _cGalleryColors;

   private AppController _appController;

   /// <summary>
   /// Flags that Update polls each frame: _bUpdateBottom and _bUpdateCenter wait for the hide clips
   /// to end before showing the next character, _bDeactivate waits for every panel clip to end
   /// before disabling the scene, and _bUpdateTopBar is true while the top bar slides.
   /// </summary>
   private bool _bUpdateBottom = false;
   private bool _bUpdateCenter = false;
   private bool _bUpdateTop = false;
   private bool _bDeactivate = false;
   /// <summary>
   /// Direction of the last change: true when the selection moved to the next number (Left arrow or
   /// leftward swipe), false for the previous one. It picks the hide and show clips and the top-bar
   /// direction.
   /// </summary>
   private bool _bLeft;
   private bool _bUpdateTopBar = false;
   /// <summary>
   /// Indexed from 0 for character 1; reloadCharacters fills both arrays from the achievement
   /// controller and Data.
   /// </summary>
   private bool[] _bUnlockedCharater;
   private bool[] _bShowedCharater;

   /// <summary>
   /// Top-bar slide speed in world units per second: 30.5 for a single 10-unit step, 213.5 when the
   /// bar jumps across its whole range after a wrap.
   /// </summary>
   private float _fSpeed = 30.5f;
   /// <summary>
   /// Time.time when the current slide began, and the slide's straight-line length;
   /// updateTopBarPosition derives progress from both.
   /// </summary>
   private float _fTime;
   private float _fJourneyLength;
   /// <summary>
   /// Fade values for ChangeCharacterColor: _fDiff grows each frame, is added to _fAlphaShow for
   /// the colour sprites, and is subtracted from _fAlpha for the silhouettes.
   /// </summary>
   private float _fAlpha;
   private float _fAlphaShow;
   private float _fDiff;
   private float _fDiffShow;

   private GameConfig _gameConfig;
   private TextConfig _textConfig;

   private tk2dSprite _tk2dSpriteChar;
   private tk2dSprite _tk2dSpriteCharBlack;
   private tk2dSprite _tk2dSpriteCharRef;
   private tk2dSprite _tk2dSpriteCharRefBlack;
   private tk2dSlicedSprite _tk2dSpriteTable;
   private EasyFontTextMesh _fntCharName;
   private EasyFontTextMesh _fntCharProgress;
   private EasyFontTextMesh _fntUnlock;
   private EasyFontTextMesh _fntWindowUnlocked;
   private SiluetController _scrSiluet1;
   private SiluetController _scrSiluet2;
   private SiluetController _scrSiluet3;
   private SiluetController _scrSiluet4;

   /// <summary>
   /// Screen position where the current touch began and where it was last seen moving; their x
   /// difference decides a swipe.
   /// </summary>
   private Vector2 _v2Fp;
   private Vector2 _v2Lp;
   private Vector3 _v3StartPosition;
   private Vector3 _v3EndPosition;

   private Animation _animTop;
   private Animation _animBottom;
   private Animation _animCenter;
   private Animation _animUnlock;

   /// <summary>
   /// Selected character, counted from 1 to 13; arrays are indexed with _iSelectedChar - 1.
   /// </summary>
   public int _iSelectedChar =  1;
   
   private AudioSource _audioSource;
   
   private BoxCollider _collider;

   private ButtonNavigate _scrBtnBack;
   private ButtonWarrior[] _scrWarriorBtn;

   private string _sDefaultName = "\\]##?'-|./";
   private float[] _fPsitionX;
   private ParticleSystem _PS_Unock;
   private ParticleSystem _PS_Unock_Character;
   /// <summary>
   /// True while ChangeCharacterColor runs the reveal fade.
   /// </summary>
   private bool _bUpdateShowSequence = false;
   
   private enum AnimationState {
      _eWait,
      _eLeft,
      _eRight,
   }

   //Init
   public void init(AppController _AppController) {
      // Config must be fetched before initFonts, which reads text sizes, and both arrays must
      // exist before initComponents calls reloadCharacters.
      _appController = _AppController;
      _gameConfig = _appController.getConfigManager()._confGame;
      _textConfig = _appController.getConfigManager()._confText;

      _bUnlockedCharater = new bool[13];
      _bShowedCharater = new bool[13];

      initSprites();
      initFonts();
      initComponents();

      _iSelectedChar = 1;
   }

   //Grab references
   private void initSprites() {
      // Each GetComponent result is used without a null check, so every object referenced here
      // must carry the named component.
      _tk2dSpriteChar = _gameObjects._goCharacter.GetComponent<tk2dSprite>();
      _tk2dSpriteCharBlack = _gameObjects._goCharacterBlack.GetComponent<tk2dSprite>();
      _tk2dSpriteCharRef = _gameObjects._goCharacterRef.GetComponent<tk2dSprite>();
      _tk2dSpriteCharRefBlack = _gameObjects._goCharacterRefBlack.GetComponent<tk2dSprite>();
      _tk2dSpriteTable = _gameObjects._goCharacterTable.GetComponent<tk2dSlicedSprite>();
      
   }
   
   //Grab references
   private void initFonts() {
      _fntCharName = _gameObjects._goCharacterName.GetComponent<EasyFontTextMesh>();
      _fntCharProgress = _gameObjects._goCharacterProgerss.GetComponent<EasyFontTextMesh>();
      _fntUnlock = _gameObjects._goFntUnlock.GetComponent<EasyFontTextMesh>();
      _fntWindowUnlocked = _gameObjects._goUnlckWinTitle.GetComponent<EasyFontTextMesh>();

      _fntWindowUnlocked.Size = _textConfig.getTextHeight(TextConfig._TEXT_WARRIOR_UNLOCKED_BIG);
      _fntWindowUnlocked.Text = _textConfig.getString(TextConfig._TEXT_WARRIOR_UNLOCKED_BIG);
   }

   //Grab references
   private void initComponents() {
      _animBottom = _gameObjects._goBottom.GetComponent<Animation>();
      _animCenter = _gameObjects._goCenter.GetComponent<Animation>();
      _animTop = _gameObjects._goTop.GetComponent<Animation>();
      _animUnlock = _gameObjects._goUnlckWin.GetComponent<Animation>();
      
      _PS_Unock = _gameObjects._goUnlckParticles.GetComponent<ParticleSystem>();
      _PS_Unock_Character = _gameObjects._goUnlockPS.GetComponent<ParticleSystem>();
      
      _audioSource = this.GetComponent<AudioSource>();

      _collider = _gameObjects._goCharacterCollider.GetComponent<BoxCollider>();

      _scrSiluet1 = _gameObjects._goSiluet1.GetComponent<SiluetController>();
      _scrSiluet2 = _gameObjects._goSiluet2.GetComponent<SiluetController>();
      _scrSiluet3 = _gameObjects._goSiluet3.GetComponent<SiluetController>();
      _scrSiluet4 = _gameObjects._goSiluet4.GetComponent<SiluetController>();

      _scrSiluet1.init(_gameConfig);
      _scrSiluet2.init(_gameConfig);
      _scrSiluet3.init(_gameConfig);
      _scrSiluet4.init(_gameConfig);

      _scrBtnBack = _gameObjects._goBtnBack.GetComponent<ButtonNavigate>();
      _scrBtnBack.Init();

      _scrWarriorBtn = new ButtonWarrior[_gameObjects._goMiniWarrior.Length];

      // Every mini button except the last is stored and bound to this gallery. The last one is
      // initialised with the extra flag and hidden, and reloadCharacters shows it only when all
      // thirteen characters are unlocked. Because reloadCharacters reads entries 0 to 12,
      // _goMiniWarrior needs at least fourteen objects.
      for(int i = 0; i < _gameObjects._goMiniWarrior.Length - 1; i++) {
         _scrWarriorBtn[i] = _gameObjects._goMiniWarrior[i].GetComponent<ButtonWarrior>();
         _scrWarriorBtn[i].Init(this);
      }
      _gameObjects._goMiniWarrior[_gameObjects._goMiniWarrior.Length - 1].GetComponent<ButtonWarrior>().Init(this, true);
      _gameObjects._goMiniWarrior[_gameObjects._goMiniWarrior.Length - 1].SetActive(false);

      reloadCharacters();
      reloadButtons();
   }

   /// <summary>
   /// Returns this gallery and keeps no record of the button.
   /// </summary>
   public SceneGallery registerButton(ButtonWarrior _btn) {
      return this;
   }

   /// <summary>
   /// Refreshes every stored button except the extra last one, starting at the configured start
   /// index, to highlight _iSelectedChar.
   /// </summary>
   public void reloadButtons() {
      for(int i = _gameConfig._iStartValue; i < _scrWarriorBtn.Length - 1; i++) {
         _scrWarriorBtn[i].reload(_iSelectedChar);
      }
   }

   /// <summary>
   /// Same loop as reloadButtons, but highlights the given number, which may differ from
   /// _iSelectedChar.
   /// </summary>
   public void reloadButtonsTouch(int _iButton) {
      for(int i = _gameConfig._iStartValue; i < _scrWarriorBtn.Length - 1; i++) {
         _scrWarriorBtn[i].reload(_iButton);
      }
   }

   //Reload unlocked Characters
   public void reloadCharacters() {
      // bCheck stays true only if no character is locked; it turns false at the first locked one
      // and never resets. Example: with characters 0 to 11 unlocked and 12 locked, the count text
      // reads "12/13" and the extra button stays hidden.
      int iCharactersUnlockCount = 0;
      bool bCheck = true;
      for(int i = 0; i < 13; i++) {
         _bUnlockedCharater[i] = _appController.getAchievementController().IsWarriorUnlocked(i);
         // The shown flag is read from Data under _WARRIOR_SHOWED plus the 0-based index, the same
         // key StartShowSequence writes.
         _bShowedCharater[i] = Data.LoadShowedCharacter(Data._WARRIOR_SHOWED + i) == 1;
         _scrWarriorBtn[i].reload(_iSelectedChar, _bUnlockedCharater[i], _bShowedCharater[i]);
         
         if(_bUnlockedCharater[i]) {
            iCharactersUnlockCount ++;
         }
         else if(bCheck) {
            bCheck = false;
         }
      }
      
      if(bCheck) {
         _gameObjects._goMiniWarrior[_gameObjects._goMiniWarrior.Length - 1].SetActive(true);
      }

      _fntUnlock.Text = iCharactersUnlockCount + "/13";
   }
   
   /// <summary>
   /// Shows one character by number from 1 to 13. It clears the lock on its button, selects it,
   /// refreshes all buttons, runs show(), tints the table for it and always starts the reveal
   /// sequence.
   /// </summary>
   public void show(int _iCharacter) {
      if(_scrWarriorBtn[_iCharacter - 1] != null) {
         _scrWarriorBtn[_iCharacter - 1].LockedCharacter(false);
      }
      _iSelectedChar = _iCharacter;
      UnlockCharacter();
      reloadCharacters();
      reloadButtonsTouch(_iCharacter);
      if(_scrWarriorBtn[_iCharacter - 1] != null) {
         _scrWarriorBtn[_iCharacter - 1].reload(_iCharacter - 1);
      }
      show();
      _tk2dSpriteTable.color = _appController._colors._galleryCharacters[_iCharacter - 1];
      StartCoroutine(StartShowSequence());
   }

   /// <summary>
   /// Passes each character's unlocked state from the achievement controller to its button,
   /// skipping the extra last one.
   /// </summary>
   private void UnlockCharacter() {
      for(int i = _gameConfig._iStartValue; i < _scrWarriorBtn.Length - 1; i++) {
         _scrWarriorBtn[i].LockedCharacter(_appController.getAchievementController().IsWarriorUnlocked(i));
      }
   }

   //Show Scene components
   public void show() {
      // Activate comes before any clip is played so the animations run on an active object. For an
      // unlocked character, the silhouettes are made opaque black and the colour sprites
      // transparent white before showUblockedCharacter sets the final look.
      UnlockCharacter();
      reloadButtonsTouch(_iSelectedChar);

      Activate();
      reloadCharacters();

      _animBottom.Play("tableShow");

      setWarriorName(_iSelectedChar - 1);

      if(_appController.getAchievementController().IsWarriorUnlocked(_iSelectedChar - 1)) {

         setShadowColor(_tk2dSpriteCharBlack, false, true);
         setShadowColor(_tk2dSpriteCharRefBlack, false, true);
         setShadowColor(_tk2dSpriteChar, true, false);
         setShadowColor(_tk2dSpriteCharRef, true, false);
         
         showUblockedCharacter(_iSelectedChar);
      } else {
         showLockedCharacter(_iSelectedChar);
      }
      
      _animCenter.Play("charShowLeft");
      _animTop.Play("topShow");
      _scrBtnBack.Show();
      
      if(_appController.getAchievementController().IsWarriorUnlocked(_iSelectedChar - 1)) {
         playAudioClip(_gameObjects._acWarriorVoices[_iSelectedChar - 1]);
      }

      _animTop.Play("topShow");
   }
   
   //Hide Scene components
   public void hide() {
      // Only starts the hide clips; updateDeactivate disables the object once all three have
      // finished.
      _bDeactivate = true;
      _animBottom.Play("tableHide");
      _animCenter.Play(_CHARACTER_ANIM_LEFT_HIDE);
      _animTop.Play("topHide");
      _scrBtnBack.Hide();
   }

   /// <summary>
   /// Runs each step in this order every frame; every step reads references that init sets.
   /// </summary>
   void Update() {
      updateTopBarPosition();
      updateAnimation();
      updateDeactivate();
      updateKeyControls();
      updateTouchControls();
      ChangeCharacterColor();
   }
   private void updateAnimation() {
      updateBottom();
      updateCenter();
   }
   private void updateDeactivate() {
      // Waits until the top, bottom and centre clips have all stopped. The flag is cleared before
      // SetActive(false) because Update no longer runs on an inactive object.
      if(_bDeactivate) {
         if(_animTop.isPlaying) {
            return;
         }
         if(_animBottom.isPlaying) {
            return;
         }
         if(_animCenter.isPlaying) {
            return;
         }
         Deactivate();
      }
   }

   private void updateBottom() {
      // Once the table's hide clip from showCharacter ends, plays its show clip and recolours the
      // table for the new selection.
      if(_bUpdateBottom) {
         if(_animBottom.isPlaying) {
            return;
         }
         if(!_animBottom.IsPlaying("tableShow")) {
            _bUpdateBottom = false;
            _animBottom.Play("tableShow");
            _tk2dSpriteTable.color = _appController._colors._galleryCharacters[_iSelectedChar - 1];
         }
      }
   }

   /// <summary>
   /// Left arrow moves to the next number and Right arrow to the previous, wrapping 13 to 1 and 1
   /// to 13. Both then highlight buttons, slide the top bar, start the character swap and move the
   /// four silhouettes in the same direction. Unlike touch input, keys are read even while a clip
   /// plays.
   /// </summary>
   private void updateKeyControls() {
      if (Input.GetKeyDown(KeyCode.LeftArrow)) {
         if (_iSelectedChar == 13) {
            _iSelectedChar = 1;
         }
         else {
            _iSelectedChar++;
         }
         _bLeft = true;
         reloadButtonsTouch(_iSelectedChar);
         startMoveTopBar();
         showCharacter(_iSelectedChar);
         _scrSiluet1.moveToNewPosition(_bLeft);
         _scrSiluet2.moveToNewPosition(_bLeft);
         _scrSiluet3.moveToNewPosition(_bLeft);
         _scrSiluet4.moveToNewPosition(_bLeft);
         
      }
      else if(Input.GetKeyDown(KeyCode.RightArrow)) {
         if (_iSelectedChar == 1) {
            _iSelectedChar = 13;
         }
         else {
            _iSelectedChar--;
         }
         _bLeft = false;
         reloadButtonsTouch(_iSelectedChar);
         startMoveTopBar();
         showCharacter(_iSelectedChar);
         _scrSiluet1.moveToNewPosition(_bLeft);
         _scrSiluet2.moveToNewPosition(_bLeft);
         _scrSiluet3.moveToNewPosition(_bLeft);
         _scrSiluet4.moveToNewPosition(_bLeft);
      }
   }
   
   /// <summary>
   /// Ignored while the centre clip plays or the top bar slides, so a swipe cannot start a swap
   /// mid-transition. Every touch phase must land on the character collider; a touch outside it
   /// returns from the whole method, dropping any later touches this frame.
   /// </summary>
   private void updateTouchControls() {
      if(_animCenter.isPlaying) {
         return;
      }
      if(_bUpdateTopBar) {
         return;
      }
      foreach(Touch touch in Input.touches) {
         if(touch.phase == TouchPhase.Began) {
            _v2Fp = touch.position;
            _v2Lp = touch.position;
            if(!getSelectedPosition(touch.position)) {
               return;
            }
         }
         else if (touch.phase == TouchPhase.Moved) {
            if(!getSelectedPosition(touch.position)) {
               return;
            }
            _v2Lp = touch.position;
         }
         else if(touch.phase == TouchPhase.Ended) {
            if(!getSelectedPosition(touch.position)) {
               return;
            }
            // _v2Lp holds the last Moved position, not the release point. Example: a touch that
            // began at x 400 and last moved at x 300 gives 100, above 70, so it selects the next
            // character; a 50-pixel drag changes nothing.
            if (_v2Fp.x - _v2Lp.x > 70) {
               if (_iSelectedChar == 13) {
                  _iSelectedChar = 1;
               }
               else {
                  _iSelectedChar++;
               }
               _bLeft = true;
               reloadButtonsTouch(_iSelectedChar);
               startMoveTopBar();
               showCharacter(_iSelectedChar);
               _scrSiluet1.moveToNewPosition(_bLeft);
               _scrSiluet2.moveToNewPosition(_bLeft);
               _scrSiluet3.moveToNewPosition(_bLeft);
               _scrSiluet4.moveToNewPosition(_bLeft);
            }
            else if (_v2Fp.x - _v2Lp.x < -70) {
               if (_iSelectedChar == 1) {
                  _iSelectedChar = 13;
               }
               else {
                  _iSelectedChar--;
               }
               _bLeft = false;
               reloadButtonsTouch(_iSelectedChar);
               startMoveTopBar();
               showCharacter(_iSelectedChar);
               _scrSiluet1.moveToNewPosition(_bLeft);
               _scrSiluet2.moveToNewPosition(_bLeft);
               _scrSiluet3.moveToNewPosition(_bLeft);
               _scrSiluet4.moveToNewPosition(_bLeft);
            }
         }
      }
   }
   
   /// <summary>
   /// Once the centre hide clip ends, swaps in the new character's sprites and name while it is off
   /// screen and plays the show clip from the same side, then the voice if the character is
   /// unlocked.
   /// </summary>
   private void updateCenter() {
      if(_bUpdateCenter) {
         if(_animCenter.isPlaying) {
            return;
         }
         if(_bLeft) {
            if(!_animCenter.IsPlaying("charShowLeft")) {
               _bUpdateCenter = false;
               _animCenter.Play("charShowLeft");
               setWarriorName(_iSelectedChar - 1);
               if(_appController.getAchievementController().IsWarriorUnlocked(_iSelectedChar - 1)) {
                  showUblockedCharacter(_iSelectedChar);
               } else {
                  showLockedCharacter(_iSelectedChar);
               }
               
               if(_appController.getAchievementController().IsWarriorUnlocked(_iSelectedChar - 1)) {
                  playAudioClip(_gameObjects._acWarriorVoices[_iSelectedChar - 1]);
               }
            }
         }
         else if(!_animCenter.IsPlaying("charShowRight")) {
            _bUpdateCenter = false;
            _animCenter.Play("charShowRight");
            setWarriorName(_iSelectedChar - 1);
            if(_appController.getAchievementController().IsWarriorUnlocked(_iSelectedChar - 1)) {
               showUblockedCharacter(_iSelectedChar);
            } else {
               showLockedCharacter(_iSelectedChar);
            }
            
            if(_appController.getAchievementController().IsWarriorUnlocked(_iSelectedChar - 1)) {
               playAudioClip(_gameObjects._acWarriorVoices[_iSelectedChar - 1]);
            }
         }
      }
   }

   private void updateTopBarPosition() {
      if(!_bUpdateTopBar) {
         return;
      }

      // Progress is elapsed time times speed, divided by journey length, and Vector3.Lerp clamps
      // it at 1. Example: a 10-unit step at 30.5 units per second takes about 0.33 s, and a
      // 90-unit jump at 213.5 takes about 0.42 s.
      float _fDistCovered = (Time.time - _fTime) * _fSpeed;
      float _fFractionOfJourney = _fDistCovered / _fJourneyLength;

      _gameObjects._goTopBar.transform.position = Vector3.Lerp(_v3StartPosition, _v3EndPosition, _fFractionOfJourney);

      if(_fFractionOfJourney >= 1f) {
         _bUpdateTopBar = false;
      }
   }

   /// <summary>
   /// Keeps the top bar's x between -90 and 0. A step to the next character moves it 10 left and a
   /// step to the previous moves it 10 right; a wrap to character 1 or 13 jumps it to 0 or -90. At
   /// a limit with no wrap it stays put. Example: at x -20, Left to character 4 gives start -20 and
   /// end -30.
   /// </summary>
   private void startMoveTopBar() {
      // A slide that is already running is not retargeted; the new selection simply gets no bar
      // movement.
      if (_bUpdateTopBar) {
         return;
      }

      if (_bLeft) {
         if (_gameObjects._goTopBar.transform.position.x <= -90) {
            if (_iSelectedChar == 1) {
               _fSpeed = 213.5f;
               _v3StartPosition = _gameObjects._goTopBar.transform.position;
               _v3EndPosition = new Vector3(0, _gameObjects._goTopBar.transform.position.y, _gameObjects._goTopBar.transform.position.z);
               if (_v3StartPosition.x == _v3EndPosition.x) {
                  return;
               }
            }
            else {
               return;
            }

         }
         else {
            if (_iSelectedChar == 1) {
               _fSpeed = 213.5f;
               _v3StartPosition = _gameObjects._goTopBar.transform.position;
               _v3EndPosition = new Vector3(0, _gameObjects._goTopBar.transform.position.y, _gameObjects._goTopBar.transform.position.z);
               if (_v3StartPosition.x == _v3EndPosition.x) {
                  return;
               }
            }

            else {
               _fSpeed = 30.5f;
               _v3StartPosition = _gameObjects._goTopBar.transform.position;
               _v3EndPosition = new Vector3(_gameObjects._goTopBar.transform.position.x - 10f, _gameObjects._goTopBar.transform.position.y, _gameObjects._goTopBar.transform.position.z);
               if (_v3StartPosition.x == _v3EndPosition.x) {
                  return;
               }
            }
         }

      }
      else {
         if (_gameObjects._goTopBar.transform.position.x >= 0) {
            if (_iSelectedChar == 13) {
               _fSpeed = 213.5f;
               _v3StartPosition = _gameObjects._goTopBar.transform.position;
               _v3EndPosition = new Vector3(-90, _gameObjects._goTopBar.transform.position.y, _gameObjects._goTopBar.transform.position.z);
               if (_v3StartPosition.x == _v3EndPosition.x) {
                  return;
               }
            }
            else {
               return;
            }
         }
         else {
            if (_iSelectedChar == 13) {
               _fSpeed = 213.5f;
               _v3StartPosition = _gameObjects._goTopBar.transform.position;
               _v3EndPosition = new Vector3(-90, _gameObjects._goTopBar.transform.position.y, _gameObjects._goTopBar.transform.position.z);
               if (_v3StartPosition.x == _v3EndPosition.x) {
                  return;
               }
            }
            else {
               _fSpeed = 30.5f;
               _v3StartPosition = _gameObjects._goTopBar.transform.position;
               _v3EndPosition = new Vector3(_gameObjects._goTopBar.transform.position.x + 10f, _gameObjects._goTopBar.transform.position.y, _gameObjects._goTopBar.transform.position.z);
               if (_v3StartPosition.x == _v3EndPosition.x) {
                  return;
               }
            }
         }
      }
      if (_v3StartPosition.x == _v3EndPosition.x) {
         return;
      }
      // Stops a step to the right from pushing the bar past 0.
      if (_v3StartPosition.x == 0 && _v3EndPosition.x > 0) {
         return;
      }
      // The length and start time fix the slide's duration before updateTopBarPosition starts
      // lerping.
      _fJourneyLength = Vector3.Distance(_v3StartPosition, _v3EndPosition);
      _fTime = Time.time;
      _bUpdateTopBar = true;
   }

   /// <summary>
   /// Only starts the hide clips and sets the flags; updateBottom and updateCenter finish the swap
   /// in later frames once those clips end.
   /// </summary>
   public void showCharacter(int _iCharacter) {
      _iSelectedChar = _iCharacter;
      _animBottom.Play("tableHide");

      if(_bLeft) {
         _animCenter.Play(_CHARACTER_ANIM_LEFT_HIDE);
      }
      else {
         _animCenter.Play(_CHARACTER_ANIM_RIGHT_HIDE);
      }

      _bUpdateBottom = true;
      _bUpdateCenter = true;
      reloadButtons();
   }

   /// <summary>
   /// Sprite names use the 1-based number: character 3 loads _sGalleryChars followed by "3", and
   /// its reflection adds _sGalleryCharsRef after that. A character already shown gets all four
   /// sprites untinted and opaque. One not yet shown ends with opaque black silhouettes and
   /// transparent colour sprites, then StartShowSequence fades between them.
   /// </summary>
   private void showUblockedCharacter(int _iCharacter) {
      Debug.Log(_iSelectedChar + "_bShowedCharater[_iCharacter]: " + _bShowedCharater[_iCharacter - 1]);
      if(_bShowedCharater[_iCharacter - 1]) {
         setSprite(_tk2dSpriteChar, _gameConfig._sGalleryChars + _iCharacter);
         setSprite(_tk2dSpriteCharBlack, _gameConfig._sGalleryChars + _iCharacter);
         setSprite(_tk2dSpriteCharRef, _gameConfig._sGalleryChars + _iCharacter + _gameConfig._sGalleryCharsRef);
         setSprite(_tk2dSpriteCharRefBlack, _gameConfig._sGalleryChars + _iCharacter + _gameConfig._sGalleryCharsRef);
         
         setShadowColor(_tk2dSpriteCharBlack, false, false);
         setShadowColor(_tk2dSpriteCharRefBlack, false, false);
         setShadowColor(_tk2dSpriteChar, false, false);
         setShadowColor(_tk2dSpriteCharRef, false, false);
      } else {
         setSprite(_tk2dSpriteChar, _gameConfig._sGalleryChars + _iCharacter);
         setSprite(_tk2dSpriteCharBlack, _gameConfig._sGalleryChars + _iCharacter);
         setSprite(_tk2dSpriteCharRef, _gameConfig._sGalleryChars + _iCharacter + _gameConfig._sGalleryCharsRef);
         setSprite(_tk2dSpriteCharRefBlack, _gameConfig._sGalleryChars + _iCharacter + _gameConfig._sGalleryCharsRef);
         
         setShadowColor(_tk2dSpriteCharBlack, true, false);
         setShadowColor(_tk2dSpriteCharRefBlack, true, false);
         setShadowColor(_tk2dSpriteChar, false, false);
         setShadowColor(_tk2dSpriteCharRef, false, false);
         
         setShadowColor(_tk2dSpriteCharBlack, false, true);
         setShadowColor(_tk2dSpriteCharRefBlack, false, true);
         setShadowColor(_tk2dSpriteChar, true, false);
         setShadowColor(_tk2dSpriteCharRef, true, false);
         
         StartCoroutine(StartShowSequence());
      }
      _fntCharProgress.Text = string.Empty;
   }
   /// <summary>
   /// _bShadow picks black or white; _bTransparent gives alpha 0, otherwise alpha 1.
   /// </summary>
   private void setShadowColor(tk2dSprite _sprite, bool _bTransparent, bool _bShadow) {
      Color _clrSprite = Color.black;
      if(!_bShadow) {
         _clrSprite = Color.white;
      }
      if(_bTransparent) {
         _clrSprite.a = Mathf.MoveTowards(0.0f, 1f, 0f);  
      } else {
         _clrSprite.a = Mathf.MoveTowards(0.0f, 1f, 1f);  
      }
      _sprite.color = _clrSprite;
   }
   //Show requested character
   private void showLockedCharacter(int _iCharacter) {
      // The silhouettes get an opaque dark-red tint and the colour sprites go fully transparent,
      // so only the shape shows; the table still takes the character's colour.
      setSprite(_tk2dSpriteChar, _gameConfig._sGalleryChars + _iCharacter);
      setSprite(_tk2dSpriteCharBlack, _gameConfig._sGalleryChars + _iCharacter);
      setSprite(_tk2dSpriteCharRef, _gameConfig._sGalleryChars + _iCharacter + _gameConfig._sGalleryCharsRef);
      setSprite(_tk2dSpriteCharRefBlack, _gameConfig._sGalleryChars + _iCharacter + _gameConfig._sGalleryCharsRef);
      _tk2dSpriteTable.color = _appController._colors._galleryCharacters[_iCharacter - 1];
      _fntCharProgress.Text = string.Empty;
      setSpriteColor(_tk2dSpriteCharBlack, false);
      setSpriteColor(_tk2dSpriteCharRefBlack, false);
      setShadowColor(_tk2dSpriteChar, true, false);
      setShadowColor(_tk2dSpriteCharRef, true, false);
   }

   //Switch character
   public void switchCharacter(int _iNewCharacter) {
      // Applies the same dark-red tint to the colour sprite and its reflection.
      setSpriteColor(_tk2dSpriteChar, false);
      setSpriteColor(_tk2dSpriteCharRef, false);
   }

   //Set sprite
   private void setSprite(tk2dSprite _sprite, string _sSpriteName) {
      _sprite.SetSprite(_sSpriteName);
   }

   //Set sprite
   private void setSprite(tk2dSprite _sprite, int _iIdx) {
      _sprite.SetSprite(_iIdx);
   }

   //Set Color
   private void setSpriteColor(tk2dSprite _sprite, bool _bUnlock) {
      if(_bUnlock) {
         _sprite.color = Color.white;
      }
      else {
         _sprite.color = new Color32 (30, 0, 0, 255);
      }
   }

   //Touch method
   private bool getSelectedPosition(Vector3 _v3Input) {
      // Casts a ray from the main camera through the screen point, up to 100 units, and reports
      // whether the first hit has the same name as the character collider object.
      GameObject _goSelected;
      RaycastHit _hit;
      Ray ray = Camera.main.ScreenPointToRay(_v3Input);

      if (!Physics.Raycast(ray, out _hit, 100)) {
         return false;
      }

      _goSelected = _hit.collider.gameObject;

      if(_goSelected == null) {
         return false;
      }
      if(_goSelected.name.Equals(_gameObjects._goCharacterCollider.name)) {
         return true;
      }
      return false;
   }

   //Set the character name
   private void setWarriorName(int _iWarrior) {
      // Takes a 0-based index: 0 shows _TEXT_WARRIOR_1 and 12 shows _TEXT_WARRIOR_13. The font
      // colours are set first; an index outside 0 to 12 leaves the text unchanged.
      _fntCharName.FontColorTop = _gameObjects._colorsFnt[_iWarrior];
      _fntCharName.FontColorBottom = _gameObjects._colorsFnt[_iWarrior];
      switch(_iWarrior) {
      case 0: _fntCharName.Text = _textConfig.getString(TextConfig._TEXT_WARRIOR_1); break;
      case 1: _fntCharName.Text = _textConfig.getString(TextConfig._TEXT_WARRIOR_2); break;
      case 2: _fntCharName.Text = _textConfig.getString(TextConfig._TEXT_WARRIOR_3); break;
      case 3: _fntCharName.Text = _textConfig.getString(TextConfig._TEXT_WARRIOR_4); break;
      case 4: _fntCharName.Text = _textConfig.getString(TextConfig._TEXT_WARRIOR_5); break;
      case 5: _fntCharName.Text = _textConfig.getString(TextConfig._TEXT_WARRIOR_6); break;
      case 6: _fntCharName.Text = _textConfig.getString(TextConfig._TEXT_WARRIOR_7); break;
      case 7: _fntCharName.Text = _textConfig.getString(TextConfig._TEXT_WARRIOR_8); break;
      case 8: _fntCharName.Text = _textConfig.getString(TextConfig._TEXT_WARRIOR_9); break;
      case 9: _fntCharName.Text = _textConfig.getString(TextConfig._TEXT_WARRIOR_10); break;
      case 10: _fntCharName.Text = _textConfig.getString(TextConfig._TEXT_WARRIOR_11); break;
      case 11: _fntCharName.Text = _textConfig.getString(TextConfig._TEXT_WARRIOR_12); break;
      case 12: _fntCharName.Text = _textConfig.getString(TextConfig._TEXT_WARRIOR_13); break;
      }
   }

   /// <summary>
   /// Plays the unlock window and particles and removes the button's lock at once. After half a
   /// second it primes the fade, marks the character shown in memory and through Data, and starts
   /// ChangeCharacterColor. The character's particle texture is shifted horizontally by its
   /// _fTextureOffset entry.
   /// </summary>
   public IEnumerator StartShowSequence() {
      _animUnlock.Play();
      _PS_Unock.Play();
      _scrWarriorBtn[_iSelectedChar - 1].deactiveLock();

      yield return new WaitForSeconds(0.5f);
      
      _fAlpha = 1f;
      _fAlphaShow = 0f;
      _fDiff = 0f;
      
      // _cTmpColor keeps the colour sprite's current tint so only its alpha is animated; the
      // silhouette colour is the same dark red used for locked characters.
      _cTmpColor = _tk2dSpriteChar.color;
      _cTmpColorBlack = new Color32 (30, 0, 0, 255);
      
      _bShowedCharater[_iSelectedChar - 1] = true;
      Data.SaveShowedCharacter(Data._WARRIOR_SHOWED + (_iSelectedChar - 1));
      
      _bUpdateShowSequence = true;

      _PS_Unock_Character.GetComponent<Renderer>().material.SetTextureOffset("_MainTex", new Vector2(_gameObjects._fTextureOffset[_iSelectedChar - 1], 0f));
      _PS_Unock_Character.Play();
   }
   
   private void ChangeCharacterColor() {
      if(!_bUpdateShowSequence) {
         return;
      }
      
      // The fade is frame-based: _fDiff rises by 0.05 each frame. Example: after 10 frames it is
      // 0.5, so colour sprites and silhouettes both have alpha 0.5; at 20 frames the colour
      // sprites reach 1 and the silhouettes 0. The flag clears once _fDiff exceeds 2, roughly 40
      // frames in.
      if(_fDiff > 2f) {
         _bUpdateShowSequence = false;
         return;
      }
      
      if(_fDiff > 0.5 && _fDiff < 0.6) {
      }
      
      _fDiff += 0.05f;
      
      _cTmpColor.a = Mathf.MoveTowards(0.0f, 1f, _fAlphaShow + _fDiff);
      _cTmpColorBlack.a = Mathf.MoveTowards(0.0f, 1f, _fAlpha - _fDiff);
      // The reflection silhouette keeps the RGB held in the serialized _cTmpColorBlackRef; only
      // its alpha changes here.
      _cTmpColorBlackRef.a = Mathf.MoveTowards(0.0f, 1f, _fAlpha - _fDiff);

      _tk2dSpriteChar.color = _cTmpColor;
      _tk2dSpriteCharRef.color = _cTmpColor;
      _tk2dSpriteCharBlack.color = _cTmpColorBlack;
      _tk2dSpriteCharRefBlack.color = _cTmpColorBlackRef;
   }
   
   private void DecodeName() {
      
   }
   private void AddNumber() {
      
   }
      
   public void ShowLockedMessage() {
      
   }
   
   //Activate scene
   private void Activate() {
      this.gameObject.SetActive(true);
   }
   //Deactivate scene
   private void Deactivate() {
      _bDeactivate = false;
      this.gameObject.SetActive(false);
   }
   
   //Play sound effect
   private void playAudioClip(AudioClip _clip) {
      // Does nothing when sounds are disabled; otherwise it replaces the clip and restarts
      // playback, so a new voice cuts off one still playing from this source.
      if(!_appController.isEnableSounds()) {
         return;
      }
      
      _audioSource.clip = _clip;
      _audioSource.Play();                         
   }
}
