/*
 * Moves any player or guide that enters to nextTarget and gives it this wormhole's color, with no
 * color match required. When nextTarget is not set, it does nothing.
 */
using UnityEngine;

public class WormholeChangeColor : Wormhole {

	public Transform nextTarget;
	
	// Use this for initialization
	void Start () {
		base.Start();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnTriggerEnter2D(Collider2D other)
    {

        if (nextTarget != null)
        {


            if (other.gameObject.tag == "Player")
            {
               
               
                // Only the position changes and velocity is kept, so the body leaves the target
                // moving as it came in.
                other.gameObject.transform.position = nextTarget.position;
                other.gameObject.GetComponent<GameController>().ChangeColor(colorState);

            }
            else if (other.gameObject.tag == "PlayerGuide")
            {

                other.gameObject.transform.position = nextTarget.position;
                other.gameObject.GetComponent<GameGuide>().ColorState = colorState;
            }
        }
    }


}
