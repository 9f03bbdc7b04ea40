/*
 * Runs a step-by-step tutorial over the game board. After 0.2 s, CreateTutorial makes one overlay
 * tile at each board tile, scaled to zero, and hides the scene buttons. setFirstStep then shows
 * overlays on all tiles but five free ones, plays the free tiles' tutorial effect and shows the
 * first text. Each SetTutorialStep call advances from the current step by changing the text; the
 * last call destroys the overlays and calls Data.SaveTutorial. Game input is off while text and
 * tiles change, and is back on after the first, second and final steps.
 */
using UnityEngine;
using System.Collections;

public class TutorialController : MonoBehaviour
{
    public TutorialComponents _components;
	
	//GLOBALS
	private bool _bShowNext;
	private bool _bDisableMe;
	private bool _bEnble;
	private bool _bTutoruialIsActive;
	
	public int _iActualStep;
	
	//Instances
	private SceneGame _sceneGame;
	private Game _scrGame;
	
	//Local Assets
	private TextConfig _text;
	private LevelConfig _configLevel;
	private GameObject[,] _goTutorialTiles;
	private BoxCollider[,] _collider;
	private GameTile[,] _scrGameTiles;
	private int[,] _iTutorialSequence;
	
	//Local Components
	private Animation _animation;
	private EasyFontTextMesh _fntTutorial;
    private ParticleSystem _psTutorial;
	

    // Update is called once per frame
    void Update()
    {
		// Update does nothing unless _bEnble is set, and each branch also waits for the current
		// clip to finish, so a hide clip completes before the next text shows or the object is
		// deactivated.
		if(!_bEnble){
			return;	
		}
	
		if(_bShowNext && !_animation.isPlaying){
            ShowTutorial();
            playAnimation(_components._acTextShow);
		}
	
		if(_bDisableMe && !_animation.isPlaying){
			hideTutorial();
		}
    }
	
	public void Init(SceneGame _sGame){
		_sceneGame = _sGame;
		_text = _sceneGame.getTextConfig();
		_iActualStep = 1;
		initComponents();
	}
	
	private void initComponents(){
        _fntTutorial = _components._goFntTutorial.GetComponent<EasyFontTextMesh>();
        _psTutorial = _components._goFntTutorialPS.GetComponent<ParticleSystem>();
        _animation = _components._goFntTutorial.GetComponent<Animation>();
	}
	
	/// <summary>
	/// Runs as a coroutine. The arrays are sized from the level config, so the board grids passed
	/// in must be at least TOTAL_COLS by TOTAL_ROWS.
	/// </summary>
	public IEnumerator CreateTutorial(Game _game, LevelConfig _configLevel, GameObject[,] _goGameTiles, GameTile[,] _gameTiles)
    {
        yield return new WaitForSeconds(.2f);
        
        this._configLevel = _configLevel;
		
		_scrGame = _game;
		_goTutorialTiles = new GameObject[_configLevel._iTOTAL_COLS,_configLevel._iTOTAL_ROWS];
        _collider = new BoxCollider[_configLevel._iTOTAL_COLS, _configLevel._iTOTAL_ROWS];
		_iTutorialSequence = new int[_configLevel._iTOTAL_COLS,_configLevel._iTOTAL_ROWS];
		_scrGameTiles = _gameTiles;
	
        for(int _iIdy = _configLevel._iTOTAL_ROWS-1; _iIdy >= 0; _iIdy--) {
            for(int _iIdx = 0; _iIdx < _configLevel._iTOTAL_COLS; _iIdx++) {
		        _goTutorialTiles[_iIdx, _iIdy] = (GameObject)Instantiate(_components._goTutorialTile, _goGameTiles[_iIdx,_iIdy].transform.position, transform.rotation);
		        _goTutorialTiles[_iIdx, _iIdy].SetActive(true);
		        // Overlays start at zero scale; setFirstStep plays a show clip on the overlays it
		        // uses.
		        _goTutorialTiles[_iIdx, _iIdy].transform.localScale = Vector3.zero;
		        _collider[_iIdx,_iIdy] = _goTutorialTiles[_iIdx,_iIdy].GetComponent<BoxCollider>();
            }
        }
	
		_sceneGame.hideButtons();
		// With step 0, SetTutorialStep matches no branch until setFirstStep sets step 1.
		_iActualStep = 0;
	}
	
	/// <summary>
	/// Each call moves the tutorial on from the current step: 1 goes to 2, 2 to 3, 3 to 4, and 4
	/// tears the tutorial down.
	/// </summary>
	public void SetTutorialStep(){
		if(_iActualStep == 1){
			setSecondStep();
		}else if(_iActualStep == 2){
			setThirdStep();
		}else if(_iActualStep == 3){
			setFourthStep();
		}else if(_iActualStep == 4){
			DestroyTutorial();
		}
	 }

	
	/// <summary>
	/// The counter follows CreateTutorial's order, top row first and left to right, so position p
	/// is row TOTAL_ROWS-1-p/COLS and column p%COLS. With 5 columns, positions 11 to 13 are columns
	/// 1 to 3 of the third row from the top, and 16 and 17 are columns 1 and 2 of the fourth. Free
	/// tiles get no overlay collider and play their tutorial effect; every other tile enables its
	/// overlay's collider and shows it.
	/// </summary>
	public IEnumerator setFirstStep(){
		yield return new WaitForSeconds(0.2f);
		
		_iActualStep = 1;
		_scrGame.setEnableInput(false);
		
		int _iTmp = 0;
		for(int _iIdy = _configLevel._iTOTAL_ROWS-1; _iIdy >= 0; _iIdy--) {
			for(int _iIdx = 0; _iIdx < _configLevel._iTOTAL_COLS; _iIdx++)
			{
				if(isFreeTile(_iTmp)){
					_collider[_iIdx,_iIdy].enabled = false;
					_scrGameTiles[_iIdx,_iIdy].PlayTutorial();
				}else{
					_collider[_iIdx,_iIdy].enabled = true;
					_goTutorialTiles[_iIdx,_iIdy].GetComponent<Animation>().Play("TutorialTileShow");
				}
				_iTmp ++;
			}
		}
		
		transform.localScale = Vector3.one;
		_fntTutorial.Size = _text.getTextHeight(TextConfig._TEXT_TUTORIAL_PART_1);
		_fntTutorial.Text = _text.getString(TextConfig._TEXT_TUTORIAL_PART_1);
		_animation.Play("tutorialTextShow");
        _psTutorial.Play();
		_scrGame.setEnableInput(true);

	}
	
	/// <summary>
	/// The hide clip started here is replaced by the show clip started below, since Animation.Play
	/// by name stops other clips on the same layer by default.
	/// </summary>
	public void setSecondStep(){
		_iActualStep = 2;
		_animation.Play("tutorialTextHide");
		_scrGame.setEnableInput(false);
        _fntTutorial.Size = _text.getTextHeight(TextConfig._TEXT_TUTORIAL_PART_2);
		_fntTutorial.Text = _text.getString(TextConfig._TEXT_TUTORIAL_PART_2);
		_scrGame.setEnableInput(true);
		_animation.Play("tutorialTextShow");
        _psTutorial.Play();
	}
	
	public void setThirdStep(){
	
		_iActualStep = 3;
		_scrGame.setEnableInput(false);
		_fntTutorial.Size = _text.getTextHeight(TextConfig._TEXT_TUTORIAL_PART_3);
        _fntTutorial.Text = _text.getString(TextConfig._TEXT_TUTORIAL_PART_3) + "\n" + _text.getString(TextConfig._TEXT_TURIAL_CLICK);
		
        for (int _iIdy = _configLevel._iTOTAL_ROWS - 1; _iIdy >= 0; _iIdy--)
        {
            for (int _iIdx = 0; _iIdx < _configLevel._iTOTAL_COLS; _iIdx++)
            {
                // The overlay tiles are destroyed here; input stays off until the back step, whose
                // DestroyTutorial opens the whole board.
                Destroy(_goTutorialTiles[_iIdx, _iIdy]);
            }
        }
		_animation.Play("tutorialTextShow");
		_sceneGame.ShowBtnBackStep();
        _psTutorial.Play();
	
	}
	
	/// <summary>
	/// Shows only the click prompt and keeps input off; the next SetTutorialStep call ends the
	/// tutorial.
	/// </summary>
	public void setFourthStep(){
		_iActualStep = 4;
		_scrGame.setEnableInput(false);
		_fntTutorial.Size = _text.getTextHeight(TextConfig._TEXT_TURIAL_CLICK);
		_fntTutorial.Text = _text.getString(TextConfig._TEXT_TURIAL_CLICK);
		_animation.Play("tutorialTextShow");
        _psTutorial.Play();
	}
	
	/// <summary>
	/// Reopens input and the pause button, calls Data.SaveTutorial and destroys the overlay tiles.
	/// </summary>
	public void DestroyTutorial(){
		_sceneGame.ShowBntPause();
		_scrGame.setEnableInput(true);
		_animation.Play("tutorialTextHide");
		
		Data.SaveTutorial();
		
        for(int _iIdy = _configLevel._iTOTAL_ROWS-1; _iIdy >= 0; _iIdy--) {
            for(int _iIdx = 0; _iIdx < _configLevel._iTOTAL_COLS; _iIdx++) {
    			Destroy(_goTutorialTiles[_iIdx, _iIdy]);
            }
        }
	}
	
	/// <summary>
	/// Positions are the scan counter from setFirstStep; only 11, 12, 13, 16 and 17 are free.
	/// </summary>
	public bool isFreeTile(int _iPos){
		if(_iPos == 11 || _iPos == 12 || _iPos == 13  ||(_iPos == 16 || _iPos == 17)){
			return true;
		}
		return false;
	}
	
	public void ShowTutorial(){
		if(!_bEnble){
			return;	
		}
		if(_iActualStep == 1){
			setStep(_iActualStep);	
		}else if(_iActualStep == 2){
			setStep(_iActualStep);
		}else if(_iActualStep == 3){
			setStep(_iActualStep);
		}
	}
	
	/// <summary>
	/// Going past step 3 schedules hiding instead of the next text; Update then deactivates the
	/// object once the hide clip ends.
	/// </summary>
	public void NextSpet(){
		if(!_bEnble){
			return;	
		}
		playAnimation(_components._acTextHide);
		_iActualStep ++;
		if(_iActualStep > 3){
			_bDisableMe = true;
		}else{
			_bShowNext = true;
		}
	}
	
	private void hideTutorial(){
		gameObject.SetActive(false);
	}
	
	private void setStep(int _iStep){
		if(!_bEnble){
			return;	
		}
		if(_iStep == 1){
			_fntTutorial.Size = _text.getTextHeight(TextConfig._TEXT_TUTORIAL_PART_1);
			_fntTutorial.Text = _text.getString(TextConfig._TEXT_TUTORIAL_PART_1);
		}else if(_iStep == 2){
			_fntTutorial.Size = _text.getTextHeight(TextConfig._TEXT_TUTORIAL_PART_2);
			_fntTutorial.Text = _text.getString(TextConfig._TEXT_TUTORIAL_PART_2);
		}else if(_iStep == 3){
			_fntTutorial.Size = _text.getTextHeight(TextConfig._TEXT_TUTORIAL_PART_3);
			_fntTutorial.Text = _text.getString(TextConfig._TEXT_TUTORIAL_PART_3);
		}
	}
	
	private void hideButtons(){
		
	}
	
	public bool TutorialIsActive(){
		return _bTutoruialIsActive;	
	}
	
	/// <summary>
	/// Sets the clip as the default before playing, because Animation.Play with no name plays the
	/// default clip.
	/// </summary>
	private void playAnimation(AnimationClip _clip){
        _animation.clip = _clip;
        _animation.Play();
	}
}
