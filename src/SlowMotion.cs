/*
 * Slows the player near a wormhole when the player's color matches this object's WormholeGoal
 * color. Each frame it gathers colliders on layer 2 within radius 10; if a matching player's
 * velocity line hits a WormHoleEnd collider, the player drops to a tenth of its speed. When no
 * matching player is left in range, the saved velocity is given to the object named Sola.
 */
using UnityEngine;

public class SlowMotion : MonoBehaviour {

    private float radius = 10.0f;
    private Collider2D[] Overlapped;
    private int layerMask = 1 << 2;
    private RaycastHit2D lineHit;
    
    private bool isSlowMotion;
    private bool isPlayerFound;
    private Vector2 tempVelocity;
    private GameObject sola;

    void Start() {
        sola = GameObject.Find("Sola");
    }

    void Update() {
        isPlayerFound = false;

        Overlapped = Physics2D.OverlapCircleAll(transform.position, radius, layerMask);

        foreach (var other in Overlapped) {

            if (other.gameObject.tag == "Player" && other.gameObject.GetComponent<GameController>().colorState == gameObject.GetComponent<WormholeGoal>().colorState) {
                isPlayerFound = true;
                // The line ends where the player would be after one second; for example, at (0,0)
                // moving at (20,0) it runs to (20,0).
                lineHit = Physics2D.Linecast(other.gameObject.transform.position, new Vector2(other.gameObject.transform.position.x, other.gameObject.transform.position.y) + other.gameObject.GetComponent<Rigidbody2D>().velocity);
               
                if (lineHit.collider && lineHit.collider.tag == "WormHoleEnd" && !isSlowMotion) {
                    // Saved only on entry; isSlowMotion keeps later frames from dividing the speed
                    // again.
                    tempVelocity = other.GetComponent<Rigidbody2D>().velocity;
                    other.GetComponent<Rigidbody2D>().velocity = other.GetComponent<Rigidbody2D>().velocity / 10;
                    isSlowMotion = true;
                }
            }
        }

        // Restores the speed only after the player has left the radius.
        if (!isPlayerFound && isSlowMotion) {
            sola.GetComponent<Rigidbody2D>().velocity = tempVelocity;
            isSlowMotion = false;
        }
    }
}
