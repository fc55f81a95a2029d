/*
 * Sends a Splash to the parent Water at this trigger's x with velocity y * mass / 40; for example,
 * -8 * 5 / 40 gives -1.
 */
using UnityEngine;

public class WaterDetector : MonoBehaviour {

		void OnTriggerEnter2D (Collider2D Hit)
    {
		if (Hit.GetComponent<Rigidbody2D>() != null)
            transform.parent.GetComponent<Water>().Splash(transform.position.x, Hit.GetComponent<Rigidbody2D>().velocity.y * Hit.GetComponent<Rigidbody2D>().mass / 40f);

	}
	
}
