/*
 * Pulls a player or guide whose color matches this wormhole toward the wormhole's center on every
 * physics step that the body stays inside the trigger.
 */
using UnityEngine;

public class GravityPull : Wormhole {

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
		if (other.gameObject.tag == "Player" && this.colorState == other.gameObject.GetComponent<GameController>().colorState || 
			other.gameObject.tag == "PlayerGuide" && this.colorState == other.gameObject.GetComponent<GameGuide>().ColorState)
		{

			// The pull scales with distance, so a farther body is pulled harder: an offset of
			// (3,4) times a Force of 30 gives (90,120).
			other.GetComponent<Rigidbody2D>().AddForce( (transform.position - other.transform.position) *Force  );
		}
    }
}
