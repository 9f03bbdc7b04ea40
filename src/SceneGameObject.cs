/*
 * Groups inspector references for the game scene's UI: world objects, score and mode text, time
 * circle layers, collector-mode icons and texts, buttons, rules panels, score bar, load window and
 * tutorial. It is marked Serializable so Unity shows it nested inside the component that holds a
 * field of this type.
 */
using UnityEngine;

[System.Serializable]
public class SceneGameObject {
   public GameObject _goWorld;
   public GameObject _goWorldAnimation;
   public GameObject _goGameUI;
   public GameObject _goFntScore;
   public GameObject _goFntModeMove;
   public GameObject _goFntModeTime;
   public GameObject _goTimeCircleDark;
   public GameObject _goTimeCircleStatic;
   public GameObject _goTimeCircleLight;
   public GameObject _goModeCollChar1;
   public GameObject _goModeCollChar2;
   public GameObject _goModeCollChar3;
   public GameObject _goModeCollFnt1;
   public GameObject _goModeCollFnt2;
   public GameObject _goModeCollFnt3;
   public GameObject _goMaxVal;
   public GameObject _goBtnBackStep;
   public GameObject _goBtnPause;
   public GameObject _goBtnGoal;
   public GameObject _goRules;
   public GameObject _goRulesTime;
   public GameObject _goRulesMoves;
   public GameObject _goRulesPuzzle;
   public GameObject _goRulesMaxVal;
   public GameObject _goRulesCollector;
   public GameObject _goRulesScore;
   public GameObject _goScoreBar;
   public GameObject _goWindowLoad;
   public GameObject _goTutorial;
   public GameObject _goFntMaxVal;

   /// <summary>
   /// Paired transforms for the time, puzzle and score elements, each with a Comb variant.
   /// </summary>
   public Transform _tTimePos;
   public Transform _tTimeCombPos;
   public Transform _tPuzzlePos;
   public Transform _tPuzzleCombPos;
   public Transform _tScorePos;
   public Transform _tScoreCombPos;

   public Color[] _cTimeColors;

}
