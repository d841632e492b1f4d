/*
 * Unity component whose startup and per-frame callbacks are both empty.
 */
using UnityEngine;

public class MainMenuController : MonoBehaviour
{
	void Start ()
	{

	}

    void Update()
    {
    }
}
