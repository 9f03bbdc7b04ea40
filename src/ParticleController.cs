using UnityEngine;

/// <summary>
/// A game tile's level-up effects: a burst of the warrior the tile has become and a burst of stars.
/// GameTile plays them when a merge raises it and in the win sequence.
/// </summary>
public class ParticleController : MonoBehaviour
{
	public GameObject _goPSWarrior;
	public GameObject _goPSStars;

	/// <summary>
	/// The warrior particle's texture is a strip of the 13 warriors; a horizontal offset picks one,
	/// as the gallery and intro particles do.
	/// </summary>
	private const float _fTextureStep = 1f / 13f;

	private Game _game;
	private ParticleSystem _psWarrior;
	private ParticleSystem _psStars;

	public void init(Game _scrGame)
	{
		_game = _scrGame;
		_psWarrior = _goPSWarrior.GetComponent<ParticleSystem>();
		_psStars = _goPSStars.GetComponent<ParticleSystem>();
	}

	// _iType is the warrior index, the tile type minus one
	public void playEffects(int _iType)
	{
		_psWarrior.GetComponent<Renderer>().material.SetTextureOffset("_MainTex", new Vector2(_iType * _fTextureStep, 0f));

		_psWarrior.Stop();
		_psWarrior.Play();
		_psStars.Stop();
		_psStars.Play();
	}
}
