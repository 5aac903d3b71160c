using UnityEngine;

/// <summary>
/// Slows the matching ball tenfold when its next second of travel points at this wormhole, then
/// restores speed when it leaves.
/// </summary>
public class SlowMotion : MonoBehaviour {

    private float radius = 10.0f;
    private Collider2D[] Overlapped;
    /// <summary>
    /// Layer 2 only; the ball must be on that layer to be found.
    /// </summary>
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

        foreach (var opals in Overlapped) {

            // Only a ball whose colour matches this goal triggers it.
            if (opals.gameObject.tag == "Player" && opals.gameObject.GetComponent<GameController>().colorState == gameObject.GetComponent<WormholeGoal>().colorState) {
                isPlayerFound = true;
                // Casts ahead by one second of the current velocity.
                lineHit = Physics2D.Linecast(opals.gameObject.transform.position, new Vector2(opals.gameObject.transform.position.x, opals.gameObject.transform.position.y) + opals.gameObject.GetComponent<Rigidbody2D>().velocity);
               
                // isSlowMotion keeps the speed from being cut again on later frames.
                if (lineHit.collider && lineHit.collider.tag == "WormHoleEnd" && !isSlowMotion) {
                    tempVelocity = opals.GetComponent<Rigidbody2D>().velocity;
                    opals.GetComponent<Rigidbody2D>().velocity = opals.GetComponent<Rigidbody2D>().velocity / 10;
                    isSlowMotion = true;
                }
            }
        }

        if (!isPlayerFound && isSlowMotion) {
            // Restores speed on the object named "Sola", not the overlapped collider.
            sola.GetComponent<Rigidbody2D>().velocity = tempVelocity;
            isSlowMotion = false;
        }
    }
}
