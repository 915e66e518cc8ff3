/*
 * Returns to the "Menu" scene when the mouse button or the Escape key is released.
 */
using System;
using UnityEngine;

[Serializable]
public class TapToBackController : MonoBehaviour
{
	public virtual void Update()
	{
		if (Input.GetMouseButtonUp(0) || Input.GetKeyUp(KeyCode.Escape))
		{
			Application.LoadLevel("Menu");
		}
	}
}
