using UnityEngine;

/// <summary>
/// A handle of the colour screen. HOVER while the pointer is over its collider, CLICK while the
/// left button that was pressed on it is held, when it follows the pointer's x along its row
/// between MinX and MaxX; IDLE otherwise. Its place along the row is Value, from 0 to 1.
/// </summary>
public class Draggable : MonoBehaviour
{
	public enum States { IDLE, HOVER, CLICK };
	public States State = States.IDLE;

	// The ends of the row, in world x.
	public float MinX = -4f;
	public float MaxX = 4f;

	public float Value
	{
		get { return Mathf.InverseLerp(MinX, MaxX, transform.position.x); }
		set
		{
			Vector3 position = transform.position;
			position.x = Mathf.Lerp(MinX, MaxX, value);
			transform.position = position;
		}
	}

	public virtual void Update()
	{
		Vector2 pointer = Camera.main.ScreenToWorldPoint(Input.mousePosition);
		if (State == States.CLICK && Input.GetMouseButton(0))
			Value = Mathf.InverseLerp(MinX, MaxX, pointer.x);
		else if (GetComponent<Collider2D>().OverlapPoint(pointer))
			State = Input.GetMouseButtonDown(0) ? States.CLICK : States.HOVER;
		else
			State = States.IDLE;
	}
}
