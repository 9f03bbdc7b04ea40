/*
 * Turns its own GameObject on or off when asked.
 */
using UnityEngine;

public class HorizontController : MonoBehaviour
{

    public void ActivateHorizont()
    {
        gameObject.SetActive(true);
    }

    public void DeactivateHorizont()
    {
        gameObject.SetActive(false);
    }
}
