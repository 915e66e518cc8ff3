using UnityEngine;

/// <summary>
/// A sprite button of the victory screen: when the left button is let go over its collider, it
/// sends Message to ClickReceiver, which VictoryController hands it.
/// </summary>
public class CustomButtonController : MonoBehaviour
{
	public GameObject ClickReceiver;
	public string Message;

	public virtual void Update()
	{
		if (Input.GetMouseButtonUp(0) && GetComponent<Collider2D>().OverlapPoint(Camera.main.ScreenToWorldPoint(Input.mousePosition)))
			ClickReceiver.SendMessage(Message);
	}
}
