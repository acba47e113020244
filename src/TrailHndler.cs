/*
 * Pushes the attached rigidbody forward with a force of 100 each time the left mouse button is
 * released.
 */
using UnityEngine;

public class TrailHndler : MonoBehaviour
{
	private Vector3 pos; 
	private TrailRenderer trail;

	void Start ()
	{
		
	}
		
	void Update()
	{
		if(Input.GetMouseButtonUp(0))
		{
			rigidbody.AddForce(Vector3.forward * 100f, ForceMode.Force );
		}
	}	
}
