using UnityEngine;

/// <summary>
/// On the main camera: a back step or a medal shakes it for a moment, then it is put back where
/// it stood at Init.
/// </summary>
public class ShakeCamera : MonoBehaviour
{
	public float _fShakeTime = 0.3f;
	public float _fShakeAmount = 0.1f;

	private Vector3 _v3StartPosition;
	private float _fTimeLeft;

	void Update()
	{
		if(_fTimeLeft <= 0f)
			return;

		_fTimeLeft -= Time.deltaTime;

		if(_fTimeLeft > 0f)
			transform.localPosition = new Vector3(
				_v3StartPosition.x + Random.Range(-_fShakeAmount, _fShakeAmount),
				_v3StartPosition.y + Random.Range(-_fShakeAmount, _fShakeAmount),
				_v3StartPosition.z);
		else
			transform.localPosition = _v3StartPosition;
	}

	public void Init()
	{
		_v3StartPosition = transform.localPosition;
		_fTimeLeft = 0f;
	}

	// A shake during a shake starts the time again; the rest position stays the one from Init.
	public void startShake()
	{
		_fTimeLeft = _fShakeTime;
	}
}
