/*
 * Adds two optional extras to a base Button's show and hide: a notification object and a particle
 * effect in a child object. Init must run first so the base components exist.
 */
using UnityEngine;

public class ButtonNavigate : Button
{
	public bool _bGallery;
	private bool _bNotificationHide;

	public GameObject _goNotificaion;

	public void Init() {

		// Init components
		base.InitComponents();
	}

	public void ShowWithNotification(bool _bNotification){
		base.Show();

		// With a notification, the object is shown and its animation played. Without one, it is
		// hidden only if it is currently active.
		if(_bNotification){
			ShowNewNotification();
			_bNotificationHide = true;
		}else{
			if(_goNotificaion.activeSelf)
				HideNotification();
		}
	}

	public void ShowWithEffect()
	{
		base.Show();

		// Play particles
		transform.GetComponentInChildren<ParticleSystem>().Play();
	}

	public void DisableEffect()
	{
		// The effect is stopped before hiding. Only the first ParticleSystem found among the
		// children is used.
		transform.GetComponentInChildren<ParticleSystem>().Stop();
		base.Hide();
	}

	public void ShowNewNotification(){
		_goNotificaion.SetActive(true);
		_goNotificaion.GetComponent<Animation>().Play();
	}

	public void HideNotification(){
		_goNotificaion.SetActive(false);
	}
}
