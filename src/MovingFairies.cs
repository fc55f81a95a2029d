/*
 * After Delay seconds, moves the object down 0.2 units and back in an endless 1.5 s ping-pong
 * loop.
 */
using UnityEngine;

public class MovingFairies : MonoBehaviour {

	public float Delay;

	void Start ()
	{
		Invoke("StartMovingCicle",Delay);
	}

	void StartMovingCicle ()
	{
		iTween.MoveBy(gameObject, iTween.Hash("amount",(Vector3.down * 0.2f),"time",1.5f,"loopType","pingPong","easeType",iTween.EaseType.easeInOutQuad));
	}
}
