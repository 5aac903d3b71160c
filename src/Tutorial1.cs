/*
 * Runs the first tutorial. Until Fire1 is pressed, it shows a hand at handpos and fires guide
 * copies from sola toward a fixed raycast point. Holding the button moves the hand off screen and
 * shows the release instruction; releasing shows the wormhole goal.
 */
using UnityEngine;

public class Tutorial1 : MonoBehaviour {
    public GameObject sola;
    public GameObject hand;
    public GameObject handpos;
    public GameObject text;
    public float GuideForcePower = 10;
    public float GuideTime = 1.0f;
    public float GuideLife = 1.0f;
    bool Launched = false;
    bool ishandon = false;
    GameObject playerGuide, pgInstance;
    Vector3 guideDirection;
    float cooldown = 0.0f;
    bool showtutorial = true;

    void Start() {
        playerGuide = GameObject.FindGameObjectWithTag("PlayerGuide");
    }

    void Update() {
        if (showtutorial) {
            GenerateGuide();
        }
        if (Input.GetButton("Fire1")) {
            showtutorial = false;
            text.GetComponent<TextMesh>().text = "Release \nTo Hit the blue \nAnd change sola color";
            text.transform.position = new Vector3(-30, 15, 0);
            hand.transform.position = new Vector3(100, 100, 0);
        }
        if (Input.GetButtonUp("Fire1")) {
            showtutorial = false;
            text.GetComponent<TextMesh>().text = "Get \nBlue Sola to WormHole";
            text.transform.position = new Vector3(0, 15, 0);
        }
    }
    void GenerateGuide() {
        // Moves the hand only once, so it stays put while guides repeat.
        if (!ishandon) {
            ishandon = true;
            hand.transform.position = handpos.transform.position;
        }
        if (!Launched) {
            // Cooldown resets even when the ray hits nothing, so a miss still waits GuideTime
            // before the next try.
            if (cooldown <= 0.0f) {
                RaycastHit vHit = new RaycastHit();
                // The ray starts at a fixed world point and points along +z, so the aim never
                // follows the pointer.
                Ray v3ray = new Ray(new Vector3(-27.7f, -0.3f, -9.7f), new Vector3(0, 0, 1));
                if (Physics.Raycast(v3ray, out vHit, 100.0f)) {
               
                        guideDirection = Vector3.Normalize(vHit.point - sola.transform.position);

                    pgInstance = Instantiate(playerGuide, sola.transform.position, Quaternion.identity) as GameObject;
                    // Uses the same force scaling as GameController: the unit direction times 50
                    // times GuideForcePower.
                    pgInstance.GetComponent<Rigidbody2D>().AddForce(guideDirection * 50.0f * GuideForcePower);
                    Destroy(pgInstance, GuideLife);
                }
                cooldown = GuideTime;
            }
            cooldown -= Time.deltaTime;
        }
    }
}
