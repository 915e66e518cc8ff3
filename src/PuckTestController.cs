using UnityEngine;
public partial class PuckTestController : MonoBehaviour
{
  public GameObject Puck;   // The puck shown and moved
  public Vector2 Speed;     // The velocity the puck is kept at
  void Start()
  {
    Puck.GetComponent<Renderer>().enabled = true;
  }
  void Update()
  {
    Puck.GetComponent<Rigidbody2D>().velocity = Speed;
    // Offset -10 on z keeps the camera behind the 2D plane so the puck stays visible.
    Camera.main.transform.position = Puck.transform.position - new Vector3(0, 0, 10);
  }
}
