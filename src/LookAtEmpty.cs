/*
 * Each frame rotates this object so its forward axis points at target.
 */
using UnityEngine;

public class LookAtEmpty : MonoBehaviour
{

    public Transform target ;
    public virtual void Start () {

	}
	
    public virtual void Update () {
        transform.LookAt(target);

    }
}
