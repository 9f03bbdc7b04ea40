using UnityEngine;

/*
 * يعرض مشاهد المقدمة
 */
public class SceneIntro : MonoBehaviour {
	/// <summary>
	/// Scene references assigned in the Inspector; Init reads every object from here, so each must
	/// be set and carry the components fetched below.
	/// </summary>
	public SceneIntroComponents _components;
	//count the number of warriors and set the proper parameter
	private int _iActualCharacter = 1;
	//App Controller
	private AppController _appController;
	//Text Config
	private TextConfig _textConfig;
	//Animation
	private Animation _animCharacter;
	private Animation _animNumber;
	private Animation _animName;
	private Animation _animLogoDallefen;
	private Animation _animLogoGame;
	private Animation _animLogoTitle;
	private Animation _animCharacterContainer;

	//Particle System
	private ParticleSystem _psCharacter;
	private ParticleSystem _psStar_v1;
	private ParticleSystem _psStar_v2;

	//Text Mesh
	private EasyFontTextMesh _fntNumber;
	private EasyFontTextMesh _fntName;

	//Sprite
	private tk2dSprite _tk2dSpriteCharacter;

	//Array of mini animation scripts for all characters at the end
	private CharactersMiniAnimation[] _scrMiniAnimation;

	//Statrte Machine
	public eStateIntro _eIntroState = eStateIntro._eWait;
	/// <summary>
	/// Each warrior has four states in the fixed order Sprite, Number, Name, Hide. The update
	/// methods compare states only by equality, never by numeric value, so members can be reordered
	/// without changing the flow.
	/// </summary>
	public enum eStateIntro{	
		/// <summary>
		/// Idle state. No update method acts on it, so nothing happens until PlayIntro is called,
		/// and the scene returns here once the intro ends.
		/// </summary>
		_eWait,
		_eLogoShow,
		_eLogoTitle,
		_eLogoHide,

		_eWarrior_1_Sprite,
		_eWarrior_1_Number,
		_eWarrior_1_Name,
		_eWarrior_1_Hide,

		_eWarrior_2_Sprite,
		_eWarrior_2_Number,
		_eWarrior_2_Name,
		_eWarrior_2_Hide,

		_eWarrior_3_Sprite,
		_eWarrior_3_Number,
		_eWarrior_3_Name,
		_eWarrior_3_Hide,

		_eWarrior_4_Sprite,
		_eWarrior_4_Number,
		_eWarrior_4_Name,
		_eWarrior_4_Hide,
		
		_eWarrior_5_Sprite,
		_eWarrior_5_Number,
		_eWarrior_5_Name,
		_eWarrior_5_Hide,
		
		_eWarrior_6_Sprite,
		_eWarrior_6_Number,
		_eWarrior_6_Name,
		_eWarrior_6_Hide,
		
		_eWarrior_7_Sprite,
		_eWarrior_7_Number,
		_eWarrior_7_Name,
		_eWarrior_7_Hide,
		
		_eWarrior_8_Sprite,
		_eWarrior_8_Number,
		_eWarrior_8_Name,
		_eWarrior_8_Hide,

		_eWarrior_9_Sprite,
		_eWarrior_9_Number,
		_eWarrior_9_Name,
		_eWarrior_9_Hide,

		_eWarrior_10_Sprite,
		_eWarrior_10_Number,
		_eWarrior_10_Name,
		_eWarrior_10_Hide,

		_eWarrior_11_Sprite,
		_eWarrior_11_Number,
		_eWarrior_11_Name,
		_eWarrior_11_Hide,

		_eWarrior_12_Sprite,
		_eWarrior_12_Number,
		_eWarrior_12_Name,
		_eWarrior_12_Hide,

		_eWarrior_13_Sprite,
		_eWarrior_13_Number,
		_eWarrior_13_Name,
		_eWarrior_13_Hide,
		
		_eLogoGame,
		_eAllWarriors,
		_eAllWarriors_hide
	}

	/*
	 * update state machine
	 */
	void Update(){
		// Only one of these three calls matches any given state. A state set by an earlier call is
		// already checked by a later call in the same frame, but that call then usually waits
		// because the clip it just started is still playing.
		updateLogoAnimation();
		updateWarriorsSequence();
		updateAllCharactersSequence();
	}

	/*
	 * Init scene components and scripts
	 * AppController running logic of this scene
	 */
	public void Init(AppController _AppController){
		//send app controller
		_appController = _AppController;
		//setup text
		_textConfig = _appController.getConfigManager()._confText;

		//get tk2d and Easy Font objects
		_tk2dSpriteCharacter = _components._goCharacter.GetComponent<tk2dSprite>();
		_fntName = _components._goName.GetComponent<EasyFontTextMesh>();
		_fntNumber = _components._goNumber.GetComponent<EasyFontTextMesh>();

		//get animation
		_animCharacter = _components._goCharacter.GetComponent<Animation>();
		_animLogoDallefen = _components._goLogoDallefen.GetComponent<Animation>();
		_animName = _components._goName.GetComponent<Animation>();
		_animNumber = _components._goNumber.GetComponent<Animation>();
		_animLogoTitle = _components._goLogoDallefenTitle.GetComponent<Animation>();
		_animLogoGame = _components._goLogoGame.GetComponent<Animation>();
		_animCharacterContainer = _components._goCharactersContiner.GetComponent<Animation>();

		//get particle systems
		_psCharacter = _components._goCharacterPS.GetComponent<ParticleSystem>();
		_psStar_v1 = _components._goStarPS_v1.GetComponent<ParticleSystem>();
		_psStar_v2 = _components._goStarPS_v2.GetComponent<ParticleSystem>();

		//get mini animations characters
		_scrMiniAnimation = new CharactersMiniAnimation[_components._goMiniCharacters.Length];
		for (int i=0; i<_components._goMiniCharacters.Length; ++i) {
			_scrMiniAnimation[i] = _components._goMiniCharacters[i].GetComponent<CharactersMiniAnimation>();
		}
	}

	/*
	 * Set new state
	 */
	void setState(eStateIntro _eNewState){
		_eIntroState = _eNewState;
	}




	/*
	 * Play intro
	 * First is logo(Dallefen) to show, run its logo animation
	 */
	public void PlayIntro(){
		StartLogoDallefenSequence();
	}

	/*
	 * Logo show
	 * Start the animation for showing the Logo
	 */
	public void StartLogoDallefenSequence(){
		// The logo show clip starts first. updateLogoAnimation moves on only once this clip stops
		// playing.
		PlayAnimation(_animLogoDallefen,_components._animLogoShow);
		setState(eStateIntro._eLogoShow);
	}

	/*
	 * Start the first warrior animation
	 */
	public void StartWarriorsSwquence(){
		// The state is set before the first warrior's clips start. The first Sprite state then
		// waits for the show clip started below.
		setState(eStateIntro._eWarrior_1_Sprite);
		// _iActualCharacter is 1 here, so the first warrior uses name id 37, number "1", sprite
		// "gallery_1" and colour and offset index 0.
		setChacater(_iActualCharacter);
		PlayAnimation(_animCharacter,_components._animCharacterShow);

		//play the animation of the character's fourth child
		_components._goCharacter.transform.GetChild(3).transform.GetComponent<Animation>().Play();
	}

	/*
	 * Start selfie animation (all warriors)
	 */
	void StartSelfieSequence(){
		//animate mini characters to appear from left 
		for(int i=0; i<_scrMiniAnimation.Length; ++i){
			// Each mini character gets its array index, so the order of _goMiniCharacters sets the
			// order passed to Animate.
			_scrMiniAnimation[i].Animate(i);
		}

		// The game logo and the container of all characters start in the same frame. Only the
		// container clip decides when _eAllWarriors ends.
		PlayAnimation(_animLogoGame,_components._animaitonLogoShow);
		PlayAnimation(_animCharacterContainer,_components._animAllCharactersShow);
		setState(eStateIntro._eAllWarriors);
	}



	/*
	 * Set the current character with all it is animation
	 * Name, Sprite, Number
	 */
	void setChacater(int _iCharacter){
		//setup Name
		setName(_iCharacter-1);

		//Setup the proper number 1-13
		setNumber(_iCharacter);

		//Setup the proper sprite name
		setSprite(_iCharacter);
	}

	/*
	 * set Character Name
	 */
	void setName(int _iWarrior){
		//set the name color
		_fntName.FontColorTop = _components._fntColor[_iWarrior];
		_fntName.FontColorBottom = _components._fntColor[_iWarrior];

		//set the correct name for this worrier
		switch(_iWarrior)
		{
		case 0:
			_fntName.Text = _textConfig.getString(TextConfig._TEXT_WARRIOR_1); 
			break;
		case 1:
			_fntName.Text = _textConfig.getString(TextConfig._TEXT_WARRIOR_2); 
			break;
		case 2:
			_fntName.Text = _textConfig.getString(TextConfig._TEXT_WARRIOR_3); 
			break;
		case 3:
			_fntName.Text = _textConfig.getString(TextConfig._TEXT_WARRIOR_4); 
			break;
		case 4:
			_fntName.Text = _textConfig.getString(TextConfig._TEXT_WARRIOR_5); 
			break;
		case 5:
			_fntName.Text = _textConfig.getString(TextConfig._TEXT_WARRIOR_6); 
			break;
		case 6:
			_fntName.Text = _textConfig.getString(TextConfig._TEXT_WARRIOR_7); 
			break;
		case 7:
			_fntName.Text = _textConfig.getString(TextConfig._TEXT_WARRIOR_8); 
			break;
		case 8:
			_fntName.Text = _textConfig.getString(TextConfig._TEXT_WARRIOR_9); 
			break;
		case 9:
			_fntName.Text = _textConfig.getString(TextConfig._TEXT_WARRIOR_10); 
			break;
		case 10:
			_fntName.Text = _textConfig.getString(TextConfig._TEXT_WARRIOR_11); 
			break;
		case 11:
			_fntName.Text = _textConfig.getString(TextConfig._TEXT_WARRIOR_12); 
			break;
		case 12:
			_fntName.Text = _textConfig.getString(TextConfig._TEXT_WARRIOR_13); 
			break;
		}
	}

	/*
	 * set Character Sprite
	 */
	void setSprite(int _iCharacter){
		//first stop the particle system
		_psCharacter.Stop();

		//change the sprite
		_tk2dSpriteCharacter.SetSprite("gallery_"+_iCharacter);

		//change the sprite texture offset in the shader material
		_psCharacter.GetComponent<Renderer>().material.SetTextureOffset("_MainTex", new Vector2( _components._fTextureOffset[_iCharacter-1],0f));

		//play the particle system
		_psCharacter.Play();
	}

	/*
	 * set Character number
	 */
	void setNumber(int _iNumber){
		//set the name color
		_fntNumber.FontColorTop = _components._fntColor[_iNumber-1];
		_fntNumber.FontColorBottom = _components._fntColor[_iNumber-1];

		//set number
		_fntNumber.Text = "" + _iNumber;
	}


	/// <summary>
	/// Logo phase: the studio logo shows, then the title shows, then the logo hides, and after that
	/// the warrior sequence starts. Each step waits until its clip stops playing.
	/// </summary>
	void updateLogoAnimation(){
		if(_eIntroState == eStateIntro._eLogoShow)
		{
			//if logo Logic still play animation for showing, then do nothing
			if(IsPlaying(_animLogoDallefen,_components._animLogoShow.name))
				return;

			//next state is show the title
			setState(eStateIntro._eLogoTitle);
			// The star particle systems start together with the title and are not stopped in this
			// class.
			PlayAnimation(_animLogoTitle,_components._animLogoTitleShow);
			//play start
			_psStar_v1.Play();
			_psStar_v2.Play();
		}
		else if(_eIntroState == eStateIntro._eLogoTitle)
		{
			//if logo Title still play animation for showing, then do nothing
			if(IsPlaying(_animLogoTitle,_components._animLogoTitleShow.name))
				return;

			//next state is to hide the logo dallefen
			setState(eStateIntro._eLogoHide);
			//first play animation of logo Logic and alpha logo Title
			PlayAnimation(_animLogoDallefen,_components._animLogoHide);
		}
		else if(_eIntroState == eStateIntro._eLogoHide)
		{
			//if logo Logic still play animation for hiding, then do nothing
			if(IsPlaying(_animLogoDallefen,_components._animLogoHide.name))
				return;

			//next state start the warriors sequence
			setState(eStateIntro._eWait);
			//Start the animation of warriors sequence
			StartWarriorsSwquence();
		}
	}


	/// <summary>
	/// Warrior phase: thirteen warriors pass through the same four steps. A Hide state that
	/// finishes sets up the next warrior and jumps to its Sprite state. The thirteenth Hide state
	/// hands over to StartSelfieSequence instead.
	/// </summary>
	void updateWarriorsSequence(){
		// Sprite step: the show clip of the character has to finish before the number clip starts.
		if(_eIntroState == eStateIntro._eWarrior_1_Sprite)
		{
			//if the character is still playing the animation, then do nothing
			if(IsPlaying(_animCharacter,_components._animCharacterShow.name))
				return;

			//set the next state numner
			setState(eStateIntro._eWarrior_1_Number);
			//play number animation
			PlayAnimation(_animNumber,_components._animCharacterNumber);
			
		}
		else if(_eIntroState == eStateIntro._eWarrior_1_Number)
		{
			//if the number is still playing the animation, then do nothing
			if(IsPlaying(_animNumber,_components._animCharacterNumber.name))
				return;
			
			//set the next state name
			setState(eStateIntro._eWarrior_1_Name);
			//play name animation
			PlayAnimation(_animName,_components._animCharacterName);
		}
		else if(_eIntroState == eStateIntro._eWarrior_1_Name)
		{
			//if the character is complete its animation, then do nothing
			if(IsPlaying(_animName,_components._animCharacterName.name))
				return;
			
			//set the next state hide
			setState(eStateIntro._eWarrior_1_Hide);
			//prepare to play character hide animation
			PlayAnimation(_animCharacter,_components._animCharacterHide);
		}
		else if(_eIntroState == eStateIntro._eWarrior_1_Hide)
		{
			//if the character is hiding, then do nothing
			if(IsPlaying(_animCharacter,_components._animCharacterHide.name))
				return;
			//next warrior count
			_iActualCharacter++;

			//set the current warrior with (name, number, sprite)
			setChacater(_iActualCharacter);
			//play character appear animation
			PlayAnimation(_animCharacter,_components._animCharacterShow);

			//enter to the next warrior_2
			setState(eStateIntro._eWarrior_2_Sprite);
		}
		else if(_eIntroState == eStateIntro._eWarrior_2_Sprite)
		{
			//if the character is still playing the animation, then do nothing
			if(IsPlaying(_animCharacter,_components._animCharacterShow.name))
				return;
			
			//set the next state numner
			setState(eStateIntro._eWarrior_2_Number);
			//play number animation
			PlayAnimation(_animNumber,_components._animCharacterNumber);
			
		}
		else if(_eIntroState == eStateIntro._eWarrior_2_Number)
		{
			//if the number is still playing the animation, then do nothing
			if(IsPlaying(_animNumber,_components._animCharacterNumber.name))
				return;
			
			//set the next state name
			setState(eStateIntro._eWarrior_2_Name);
			//play name animation
			PlayAnimation(_animName,_components._animCharacterName);
		}
		else if(_eIntroState == eStateIntro._eWarrior_2_Name)
		{
			//if the character is complete its animation, then do nothing
			if(IsPlaying(_animName,_components._animCharacterName.name))
				return;
			
			//set the next state hide
			setState(eStateIntro._eWarrior_2_Hide);
			//prepare to play character hide animation
			PlayAnimation(_animCharacter,_components._animCharacterHide);
		}
		else if(_eIntroState == eStateIntro._eWarrior_2_Hide)
		{
			//if the character is hiding, then do nothing
			if(IsPlaying(_animCharacter,_components._animCharacterHide.name))
				return;
			//next warrior count
			_iActualCharacter++;
			
			//set the current warrior with (name, number, sprite)
			setChacater(_iActualCharacter);
			//play character appear animation
			PlayAnimation(_animCharacter,_components._animCharacterShow);
			
			//enter to the next warrior_3
			setState(eStateIntro._eWarrior_3_Sprite);
		}
		else if(_eIntroState == eStateIntro._eWarrior_3_Sprite)
		{
			//if the character is still playing the animation, then do nothing
			if(IsPlaying(_animCharacter,_components._animCharacterShow.name))
				return;
			
			//set the next state numner
			setState(eStateIntro._eWarrior_3_Number);
			//play number animation
			PlayAnimation(_animNumber,_components._animCharacterNumber);
			
		}
		else if(_eIntroState == eStateIntro._eWarrior_3_Number)
		{
			//if the number is still playing the animation, then do nothing
			if(IsPlaying(_animNumber,_components._animCharacterNumber.name))
				return;
			
			//set the next state name
			setState(eStateIntro._eWarrior_3_Name);
			//play name animation
			PlayAnimation(_animName,_components._animCharacterName);
		}
		else if(_eIntroState == eStateIntro._eWarrior_3_Name)
		{
			//if the character is complete its animation, then do nothing
			if(IsPlaying(_animName,_components._animCharacterName.name))
				return;
			
			//set the next state hide
			setState(eStateIntro._eWarrior_3_Hide);
			//prepare to play character hide animation
			PlayAnimation(_animCharacter,_components._animCharacterHide);
		}
		else if(_eIntroState == eStateIntro._eWarrior_3_Hide)
		{
			//if the character is hiding, then do nothing
			if(IsPlaying(_animCharacter,_components._animCharacterHide.name))
				return;
			//next warrior count
			_iActualCharacter++;
			
			//set the current warrior with (name, number, sprite)
			setChacater(_iActualCharacter);
			//play character appear animation
			PlayAnimation(_animCharacter,_components._animCharacterShow);
			
			//enter to the next warrior_4
			setState(eStateIntro._eWarrior_4_Sprite);
		}
		else if(_eIntroState == eStateIntro._eWarrior_4_Sprite)
		{
			//if the character is still playing the animation, then do nothing
			if(IsPlaying(_animCharacter,_components._animCharacterShow.name))
				return;
			
			//set the next state numner
			setState(eStateIntro._eWarrior_4_Number);
			//play number animation
			PlayAnimation(_animNumber,_components._animCharacterNumber);
			
		}
		else if(_eIntroState == eStateIntro._eWarrior_4_Number)
		{
			//if the number is still playing the animation, then do nothing
			if(IsPlaying(_animNumber,_components._animCharacterNumber.name))
				return;
			
			//set the next state name
			setState(eStateIntro._eWarrior_4_Name);
			//play name animation
			PlayAnimation(_animName,_components._animCharacterName);
		}
		else if(_eIntroState == eStateIntro._eWarrior_4_Name)
		{
			//if the character is complete its animation, then do nothing
			if(IsPlaying(_animName,_components._animCharacterName.name))
				return;
			
			//set the next state hide
			setState(eStateIntro._eWarrior_4_Hide);
			//prepare to play character hide animation
			PlayAnimation(_animCharacter,_components._animCharacterHide);
		}
		else if(_eIntroState == eStateIntro._eWarrior_4_Hide)
		{
			//if the character is hiding, then do nothing
			if(IsPlaying(_animCharacter,_components._animCharacterHide.name))
				return;
			//next warrior coune
			_iActualCharacter++;
			
			//set the current warrior with (name, number, sprite)
			setChacater(_iActualCharacter);
			//play character appear animation
			PlayAnimation(_animCharacter,_components._animCharacterShow);
			
			//enter to the next warrior_5
			setState(eStateIntro._eWarrior_5_Sprite);
		}
		else if(_eIntroState == eStateIntro._eWarrior_5_Sprite)
		{
			//if the character is still playing the animation, then do nothing
			if(IsPlaying(_animCharacter,_components._animCharacterShow.name))
				return;
			
			//set the next state numner
			setState(eStateIntro._eWarrior_5_Number);
			//play number animation
			PlayAnimation(_animNumber,_components._animCharacterNumber);
			
		}
		else if(_eIntroState == eStateIntro._eWarrior_5_Number)
		{
			//if the number is still playing the animation, then do nothing
			if(IsPlaying(_animNumber,_components._animCharacterNumber.name))
				return;
			
			//set the next state name
			setState(eStateIntro._eWarrior_5_Name);
			//play name animation
			PlayAnimation(_animName,_components._animCharacterName);
		}
		else if(_eIntroState == eStateIntro._eWarrior_5_Name)
		{
			//if the character is complete its animation, then do nothing
			if(IsPlaying(_animName,_components._animCharacterName.name))
				return;
			
			//set the next state hide
			setState(eStateIntro._eWarrior_5_Hide);
			//prepare to play character hide animation
			PlayAnimation(_animCharacter,_components._animCharacterHide);
		}
		else if(_eIntroState == eStateIntro._eWarrior_5_Hide)
		{
			//if the character is hiding, then do nothing
			if(IsPlaying(_animCharacter,_components._animCharacterHide.name))
				return;
			//next warrior count
			_iActualCharacter++;
			
			//set the current warrior with (name, number, sprite)
			setChacater(_iActualCharacter);
			//play character appear animation
			PlayAnimation(_animCharacter,_components._animCharacterShow);
			
			//enter to the next warrior_6
			setState(eStateIntro._eWarrior_6_Sprite);
		}
		else if(_eIntroState == eStateIntro._eWarrior_6_Sprite)
		{
			//if the character is still playing the animation, then do nothing
			if(IsPlaying(_animCharacter,_components._animCharacterShow.name))
				return;
			
			//set the next state numner
			setState(eStateIntro._eWarrior_6_Number);
			//play number animation
			PlayAnimation(_animNumber,_components._animCharacterNumber);
			
		}
		else if(_eIntroState == eStateIntro._eWarrior_6_Number)
		{
			//if the number is still playing the animation, then do nothing
			if(IsPlaying(_animNumber,_components._animCharacterNumber.name))
				return;
			
			//set the next state name
			setState(eStateIntro._eWarrior_6_Name);
			//play name animation
			PlayAnimation(_animName,_components._animCharacterName);
		}
		else if(_eIntroState == eStateIntro._eWarrior_6_Name)
		{
			//if the character is complete its animation, then do nothing
			if(IsPlaying(_animName,_components._animCharacterName.name))
				return;
			
			//set the next state hide
			setState(eStateIntro._eWarrior_6_Hide);
			//prepare to play character hide animation
			PlayAnimation(_animCharacter,_components._animCharacterHide);
		}
		else if(_eIntroState == eStateIntro._eWarrior_6_Hide)
		{
			//if the character is hiding, then do nothing
			if(IsPlaying(_animCharacter,_components._animCharacterHide.name))
				return;
			//next warrior count
			_iActualCharacter++;
			
			//set the current warrior with (name, number, sprite)
			setChacater(_iActualCharacter);
			//play character appear animation
			PlayAnimation(_animCharacter,_components._animCharacterShow);
			
			//enter to the next warrior_7
			setState(eStateIntro._eWarrior_7_Sprite);
		}
		else if(_eIntroState == eStateIntro._eWarrior_7_Sprite)
		{
			//if the character is still playing the animation, then do nothing
			if(IsPlaying(_animCharacter,_components._animCharacterShow.name))
				return;
			
			//set the next state numner
			setState(eStateIntro._eWarrior_7_Number);
			//play number animation
			PlayAnimation(_animNumber,_components._animCharacterNumber);
			
		}
		else if(_eIntroState == eStateIntro._eWarrior_7_Number)
		{
			//if the number is still playing the animation, then do nothing
			if(IsPlaying(_animNumber,_components._animCharacterNumber.name))
				return;
			
			//set the next state name
			setState(eStateIntro._eWarrior_7_Name);
			//play name animation
			PlayAnimation(_animName,_components._animCharacterName);
		}
		else if(_eIntroState == eStateIntro._eWarrior_7_Name)
		{
			//if the character is complete its animation, then do nothing
			if(IsPlaying(_animName,_components._animCharacterName.name))
				return;
			
			//set the next state hide
			setState(eStateIntro._eWarrior_7_Hide);
			//prepare to play character hide animation
			PlayAnimation(_animCharacter,_components._animCharacterHide);
		}
		else if(_eIntroState == eStateIntro._eWarrior_7_Hide)
		{
			//if the character is hiding, then do nothing
			if(IsPlaying(_animCharacter,_components._animCharacterHide.name))
				return;
			//next warrior count
			_iActualCharacter++;

			//set the current warrior with (name, number, sprite)
			setChacater(_iActualCharacter);
			//play character appear animation
			PlayAnimation(_animCharacter,_components._animCharacterShow);
			
			//enter to the next warrior_8
			setState(eStateIntro._eWarrior_8_Sprite);
		}
		else if(_eIntroState == eStateIntro._eWarrior_8_Sprite)
		{
			//if the character is still playing the animation, then do nothing
			if(IsPlaying(_animCharacter,_components._animCharacterShow.name))
				return;
			
			//set the next state numner
			setState(eStateIntro._eWarrior_8_Number);
			//play number animation
			PlayAnimation(_animNumber,_components._animCharacterNumber);
			
		}
		else if(_eIntroState == eStateIntro._eWarrior_8_Number)
		{
			//if the number is still playing the animation, then do nothing
			if(IsPlaying(_animNumber,_components._animCharacterNumber.name))
				return;
			
			//set the next state name
			setState(eStateIntro._eWarrior_8_Name);
			//play name animation
			PlayAnimation(_animName,_components._animCharacterName);
		}
		else if(_eIntroState == eStateIntro._eWarrior_8_Name)
		{
			//if the character is complete its animation, then do nothing
			if(IsPlaying(_animName,_components._animCharacterName.name))
				return;
			
			//set the next state hide
			setState(eStateIntro._eWarrior_8_Hide);
			//prepare to play character hide animation
			PlayAnimation(_animCharacter,_components._animCharacterHide);
		}
		else if(_eIntroState == eStateIntro._eWarrior_8_Hide)
		{
			//if the character is hiding, then do nothing
			if(IsPlaying(_animCharacter,_components._animCharacterHide.name))
				return;
			//next warrior count
			_iActualCharacter++;
			
			//set the current warrior with (name, number, sprite)
			setChacater(_iActualCharacter);
			//play character appear animation
			PlayAnimation(_animCharacter,_components._animCharacterShow);
			
			//enter to the next warrior_9
			setState(eStateIntro._eWarrior_9_Sprite);
		}
		else if(_eIntroState == eStateIntro._eWarrior_9_Sprite)
		{
			//if the character is still playing the animation, then do nothing
			if(IsPlaying(_animCharacter,_components._animCharacterShow.name))
				return;
			
			//set the next state numner
			setState(eStateIntro._eWarrior_9_Number);
			//play number animation
			PlayAnimation(_animNumber,_components._animCharacterNumber);
			
		}
		else if(_eIntroState == eStateIntro._eWarrior_9_Number)
		{
			//if the number is still playing the animation, then do nothing
			if(IsPlaying(_animNumber,_components._animCharacterNumber.name))
				return;
			
			//set the next state name
			setState(eStateIntro._eWarrior_9_Name);
			//play name animation
			PlayAnimation(_animName,_components._animCharacterName);
		}
		else if(_eIntroState == eStateIntro._eWarrior_9_Name)
		{
			//if the character is complete its animation, then do nothing
			if(IsPlaying(_animName,_components._animCharacterName.name))
				return;
			
			//set the next state hide
			setState(eStateIntro._eWarrior_9_Hide);
			//prepare to play character hide animation
			PlayAnimation(_animCharacter,_components._animCharacterHide);
		}
		else if(_eIntroState == eStateIntro._eWarrior_9_Hide)
		{
			//if the character is hiding, then do nothing
			if(IsPlaying(_animCharacter,_components._animCharacterHide.name))
				return;
			//next warrior count
			_iActualCharacter++;
			
			//set the current warrior with (name, number, sprite)
			setChacater(_iActualCharacter);
			//play character appear animation
			PlayAnimation(_animCharacter,_components._animCharacterShow);
			
			//enter to the next warrior_10
			setState(eStateIntro._eWarrior_10_Sprite);
		}
		else if(_eIntroState == eStateIntro._eWarrior_10_Sprite)
		{
			//if the character is still playing the animation, then do nothing
			if(IsPlaying(_animCharacter,_components._animCharacterShow.name))
				return;
			
			//set the next state numner
			setState(eStateIntro._eWarrior_10_Number);
			//play number animation
			PlayAnimation(_animNumber,_components._animCharacterNumber);
			
		}
		else if(_eIntroState == eStateIntro._eWarrior_10_Number)
		{
			//if the number is still playing the animation, then do nothing
			if(IsPlaying(_animNumber,_components._animCharacterNumber.name))
				return;
			
			//set the next state name
			setState(eStateIntro._eWarrior_10_Name);
			//play name animation
			PlayAnimation(_animName,_components._animCharacterName);
		}
		else if(_eIntroState == eStateIntro._eWarrior_10_Name)
		{
			//if the character is complete its animation, then do nothing
			if(IsPlaying(_animName,_components._animCharacterName.name))
				return;
			
			//set the next state hide
			setState(eStateIntro._eWarrior_10_Hide);
			//prepare to play character hide animation
			PlayAnimation(_animCharacter,_components._animCharacterHide);
		}
		else if(_eIntroState == eStateIntro._eWarrior_10_Hide)
		{
			//if the character is hiding, then do nothing
			if(IsPlaying(_animCharacter,_components._animCharacterHide.name))
				return;
			//next warrior count
			_iActualCharacter++;
			
			//set the current warrior with (name, number, sprite)
			setChacater(_iActualCharacter);
			//play character appear animation
			PlayAnimation(_animCharacter,_components._animCharacterShow);
			
			//enter to the next warrior_11
			setState(eStateIntro._eWarrior_11_Sprite);
		}
		else if(_eIntroState == eStateIntro._eWarrior_11_Sprite)
		{
			//if the character is still playing the animation, then do nothing
			if(IsPlaying(_animCharacter,_components._animCharacterShow.name))
				return;
			
			//set the next state numner
			setState(eStateIntro._eWarrior_11_Number);
			//play number animation
			PlayAnimation(_animNumber,_components._animCharacterNumber);
			
		}
		else if(_eIntroState == eStateIntro._eWarrior_11_Number)
		{
			//if the number is still playing the animation, then do nothing
			if(IsPlaying(_animNumber,_components._animCharacterNumber.name))
				return;
			
			//set the next state name
			setState(eStateIntro._eWarrior_11_Name);
			//play name animation
			PlayAnimation(_animName,_components._animCharacterName);
		}
		else if(_eIntroState == eStateIntro._eWarrior_11_Name)
		{
			//if the character is complete its animation, then do nothing
			if(IsPlaying(_animName,_components._animCharacterName.name))
				return;
			
			//set the next state hide
			setState(eStateIntro._eWarrior_11_Hide);
			//prepare to play character hide animation
			PlayAnimation(_animCharacter,_components._animCharacterHide);
		}
		else if(_eIntroState == eStateIntro._eWarrior_11_Hide)
		{
			//if the character is hiding, then do nothing
			if(IsPlaying(_animCharacter,_components._animCharacterHide.name))
				return;
			//next warrior count
			_iActualCharacter++;
			
			//set the current warrior with (name, number, sprite)
			setChacater(_iActualCharacter);
			//play character appear animation
			PlayAnimation(_animCharacter,_components._animCharacterShow);
			
			//enter to the next warrior_12
			setState(eStateIntro._eWarrior_12_Sprite);
		}
		else if(_eIntroState == eStateIntro._eWarrior_12_Sprite)
		{
			//if the character is still playing the animation, then do nothing
			if(IsPlaying(_animCharacter,_components._animCharacterShow.name))
				return;
			
			//set the next state numner
			setState(eStateIntro._eWarrior_12_Number);
			//play number animation
			PlayAnimation(_animNumber,_components._animCharacterNumber);
			
		}
		else if(_eIntroState == eStateIntro._eWarrior_12_Number)
		{
			//if the number is still playing the animation, then do nothing
			if(IsPlaying(_animNumber,_components._animCharacterNumber.name))
				return;
			
			//set the next state name
			setState(eStateIntro._eWarrior_12_Name);
			//play name animation
			PlayAnimation(_animName,_components._animCharacterName);
		}
		else if(_eIntroState == eStateIntro._eWarrior_12_Name)
		{
			//if the character is complete its animation, then do nothing
			if(IsPlaying(_animName,_components._animCharacterName.name))
				return;
			
			//set the next state hide
			setState(eStateIntro._eWarrior_12_Hide);
			//prepare to play character hide animation
			PlayAnimation(_animCharacter,_components._animCharacterHide);
		}
		else if(_eIntroState == eStateIntro._eWarrior_12_Hide)
		{
			//if the character is hiding, then do nothing
			if(IsPlaying(_animCharacter,_components._animCharacterHide.name))
				return;
			//next warrior count
			_iActualCharacter++;
			
			//set the current warrior with (name, number, sprite)
			setChacater(_iActualCharacter);
			//play character appear animation
			PlayAnimation(_animCharacter,_components._animCharacterShow);
			
			//enter to the next warrior_13
			setState(eStateIntro._eWarrior_13_Sprite);
		}
		else if(_eIntroState == eStateIntro._eWarrior_13_Sprite)
		{
			//if the character is still playing the animation, then do nothing
			if(IsPlaying(_animCharacter,_components._animCharacterShow.name))
				return;
			
			//set the next state numner
			setState(eStateIntro._eWarrior_13_Number);
			//play number animation
			PlayAnimation(_animNumber,_components._animCharacterNumber);
			
		}
		else if(_eIntroState == eStateIntro._eWarrior_13_Number)
		{
			//if the number is still playing the animation, then do nothing
			if(IsPlaying(_animNumber,_components._animCharacterNumber.name))
				return;
			
			//set the next state name
			setState(eStateIntro._eWarrior_13_Name);
			//play name animation
			PlayAnimation(_animName,_components._animCharacterName);
		}
		else if(_eIntroState == eStateIntro._eWarrior_13_Name)
		{
			//if the character is complete its animation, then do nothing
			if(IsPlaying(_animName,_components._animCharacterName.name))
				return;
			
			//set the next state hide
			setState(eStateIntro._eWarrior_13_Hide);
			//prepare to play character hide animation
			PlayAnimation(_animCharacter,_components._animCharacterHide);
		}
		else if(_eIntroState == eStateIntro._eWarrior_13_Hide)
		{
			//if the character is hiding, then do nothing
			if(IsPlaying(_animCharacter,_components._animCharacterHide.name))
				return;
			
			//start the animation of all warrior s showing together
			StartSelfieSequence();
		}
	}

	/// <summary>
	/// Final phase: once the container show clip ends, the logo and all characters play their hide
	/// clips. When the container hide clip ends, the menu opens.
	/// </summary>
	public void updateAllCharactersSequence(){
		if(_eIntroState == eStateIntro._eAllWarriors){

			//if the whole character is complete its animation, then do nothing
			if(IsPlaying(_animCharacterContainer,_components._animAllCharactersShow.name))
				return;

			//move logo to the left
			PlayAnimation(_animLogoGame,_components._animationLohoHide);
			//hide all characters
			PlayAnimation(_animCharacterContainer,_components._animAllCharactersHide);

			//set state as complete
			setState(eStateIntro._eAllWarriors_hide);
		}else if(_eIntroState == eStateIntro._eAllWarriors_hide){

			//if the whole character is complete its animation, then do nothing
			if(IsPlaying(_animCharacterContainer,_components._animAllCharactersHide.name))
				return;

			//now show menu scene
			setState(eStateIntro._eWait);
			_appController.showMenu();
			// Deactivating the GameObject stops Update for this component, which ends the intro.
			this.gameObject.SetActive(false);
		}
	}










	//check if animation is playing
	public bool IsPlaying(Animation _animation,string _sName){
		return _animation.IsPlaying(_sName);
	}
	//Play animation
	public void PlayAnimation(Animation _animation,AnimationClip _clip){
		// Setting the default clip first is required because Play() without arguments plays the
		// default clip. Calling it again on a clip that is already running restarts that clip.
		_animation.clip = _clip;
		_animation.Play();
	}
}
