using UnityEngine;

/// <summary>
/// Moves a matching ball or guide to nextTarget, stops it and clears Launched so it can be fired
/// again.
/// </summary>
public class WormholeRelaunch : Wormhole {
	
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

        if (other.gameObject != null)
        {
            // Guides without a GameController are ignored here, so the PlayerGuide branch needs a
            // GameController too.
            if (other.gameObject.GetComponent<GameController>() != null)
            {
                //If the current object is a player or a guide of the same color
                if (other.gameObject.tag == "Player" && this.colorState == other.gameObject.GetComponent<GameController>().colorState ||
                    other.gameObject.tag == "PlayerGuide" && this.colorState == other.gameObject.GetComponent<GameGuide>().ColorState)
                {
                    if (nextTarget != null)
                    {
                        other.gameObject.transform.position = nextTarget.position;
                        other.gameObject.GetComponent<Rigidbody2D>().velocity = Vector3.zero;
                        // Launched is cleared so the ball can be fired again from the new spot.
                        other.gameObject.GetComponent<GameController>().Launched = false;
                        // Landing on a colour-change hole takes that hole's colour, so the ball is
                        // not stuck with a colour it cannot use.
                        if (nextTarget.GetComponent<WormholeChangeColor>() != null)
                        {
                            other.gameObject.GetComponent<GameController>().ChangeColor(nextTarget.GetComponent<WormholeChangeColor>().colorState);
                        }
                    }
                }// if the wh target is a white hole and the color is white, let them jump anyway
                else if (this.colorState == ColorState.White && nextTarget != null)
                {
                    other.gameObject.transform.position = nextTarget.position;
                    other.gameObject.GetComponent<Rigidbody2D>().velocity = Vector3.zero;
                    other.gameObject.GetComponent<GameController>().Launched = false;
                    if(nextTarget.GetComponent<WormholeChangeColor>() != null)
                    {
                    other.gameObject.GetComponent<GameController>().ChangeColor(nextTarget.GetComponent<WormholeChangeColor>().colorState);
                    }
                }
            }
        }
    }


}
