using UnityEngine;

/// <summary>
/// Moves a matching ball or guide to nextTarget and keeps its velocity.
/// </summary>
public class WormholeTeleport : Wormhole {
	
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
        if (other.gameObject.tag == "Player" && this.colorState == other.gameObject.GetComponent<GameController>().colorState ||
            other.gameObject.tag == "PlayerGuide" && this.colorState == other.gameObject.GetComponent<GameGuide>().ColorState)
        {

            if (nextTarget != null)
            {
                other.gameObject.transform.position = nextTarget.position;
            }
            }        // if the wh target is a white hole and the color is white, let them jump anyway
        else if (this.colorState == ColorState.White && nextTarget != null)
        {
            other.gameObject.transform.position = nextTarget.position;
        }
    }
}
