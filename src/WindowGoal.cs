/*
 * Holds the goal window's inspector references and show and hide clips. init caches the title's
 * text mesh, and Activate and Deactivate switch the window's GameObject on and off.
 */
using UnityEngine;

[System.Serializable]
public class WinGoalsComponents{
    /* Objkects */
    public GameObject _goTitle;
    public GameObject _goGameModeTime;
    public GameObject _goGameModeTimePer;
    public GameObject _goGameModeCollector;
    public GameObject _goPuzzle;
    /* Animation clips */
    public AnimationClip _acWindowShow;
    public AnimationClip _acWindowHide;
}

public class WindowGoal : MonoBehaviour
{
    public WinGoalsComponents _gameObjects;

    private LevelConfig _configLevel;
    private TextConfig _configText;
    private EasyFontTextMesh _fntGoalTitle;
	
    // Use this for initialization
	public void init ()
    {
        // Must run before anything reads _fntGoalTitle, which stays null until this call.
        _fntGoalTitle = _gameObjects._goTitle.GetComponent<EasyFontTextMesh>();
	}
	
    private void prepareGoals(){}
    
    /* Show and Hide */
    public void Show(){}	
	public void Hide(){}

    /* Active and DeActive */
    private void Activate(){
        gameObject.SetActive(true);
    }
	private void Deactivate(){
		gameObject.SetActive(false);
	}
}
