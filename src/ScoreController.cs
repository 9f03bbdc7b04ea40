using UnityEngine;

/// <summary>
/// The board's "+points" label: each merge shows the points it earned where the tiles met, in the
/// colour of the new tile, and the label hides again once its clip has ended.
/// </summary>
public class ScoreController : MonoBehaviour
{
	public GameObject _goFntPoints;
	public AnimationClip _acPoints;

	private Game _game;
	private EasyFontTextMesh _fntPoints;
	private Animation _animation;

	void Update()
	{
		if(_goFntPoints.activeSelf && !_animation.isPlaying)
			_goFntPoints.SetActive(false);
	}

	public void Init(Game _scrGame)
	{
		_game = _scrGame;
		_fntPoints = _goFntPoints.GetComponent<EasyFontTextMesh>();
		_animation = _goFntPoints.GetComponent<Animation>();
		_goFntPoints.SetActive(false);
	}

	// A new or restarted board starts with no label showing.
	public void activate()
	{
		gameObject.SetActive(true);
		_goFntPoints.SetActive(false);
	}

	public void playAnimation(Vector3 _v3Pos, Color _cColor, int _iPoints)
	{
		_goFntPoints.SetActive(true);
		// Just in front of the tile that rose.
		_goFntPoints.transform.position = new Vector3(_v3Pos.x, _v3Pos.y, _v3Pos.z - 1f);

		_fntPoints.Text = "+" + _iPoints;
		_fntPoints.FontColorTop = _cColor;
		_fntPoints.FontColorBottom = _cColor;

		_animation.clip = _acPoints;
		_animation.Play();
	}
}
