/*
 * Turns the ladle to face the way it is moving each frame and pauses its animation while it stands
 * still.
 */
using UnityEngine;

public class LadleController : MonoBehaviour
{
    Vector3 OldPosition;
    Animator animator;
	// Use this for initialization
	void Start () {
        OldPosition = transform.position;
        animator = GetComponent<Animator>();
    }
	
	// Update is called once per frame
	void Update () {
        // OldPosition minus the new position is positive in x when the ladle moves left: going
        // from x 2 to 1.5 gives 0.5 and normal scale, while moving right flips the sprite.
        Vector3 direction = OldPosition - transform.position;
        OldPosition = transform.position;
        if (direction.x > 0)
        {
            animator.speed = 1;
            transform.localScale = Vector3.one;
        }else if (direction.x < 0)
        {
            animator.speed = 1;
            transform.localScale = new Vector3(-1, 1, 1);
        }   
        else
        {
            animator.speed = 0;
        }
	        
	}
}
