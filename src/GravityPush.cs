/*
 * Pushes a player or guide whose color matches this wormhole away from the wormhole's center on
 * every physics step that the body stays inside the trigger.
 */
using UnityEngine;

public class GravityPush : Wormhole {

	public float Force = 30f;
	// Use this for initialization
	void Start () {
		base.Start();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnTriggerStay2D(Collider2D other)
    {
		if (other.gameObject.tag == "Player" && this.colorState == other.gameObject.GetComponent<GameController>().colorState || other.gameObject.tag == "PlayerGuide" && this.colorState == other.gameObject.GetComponent<GameGuide>().ColorState)
		{

			// The offset is reversed from the pull, running from this center out to the body, so a
			// body 2 units to the right gets (60,0) when Force is 30.
			other.GetComponent<Rigidbody2D>().AddForce(  (other.transform.position-transform.position)*Force  );
		}
    }	
}
