/*
 * Drives the player ball: holding Fire1 keeps launching short-lived guide copies toward the
 * pointer, and releasing launches the ball itself once along the same direction. The direction
 * comes from a 3D raycast through the main camera; with AdvancedControls it runs from the first
 * touch point instead of from the ball. Collisions with objects tagged Plain boost slow bounces
 * and count hits toward a replay. GameManager's pause and play events freeze and restore the
 * body's velocity, and the particle start color follows colorState.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameController : MonoBehaviour {

    /// <summary>
    /// Shared by every instance; GameManager sets it from PlayerPrefs in its Awake.
    /// </summary>
    public static bool AdvancedControls = false;

    public float PlayerForcePower = 10;
    public float GuideForcePower = 10;
    public float GuideTime = 1.0f;
    public float GuideLife = 1.0f;
    public bool Launched = false;
    public ParticleSystem particleSys;
    public ColorState colorState = ColorState.White;
    public GameObject TouchPointPrefab;
    /// <summary>
    /// Number of Plain collisions allowed before GameManager.ReplayLevel is asked to restart the
    /// level.
    /// </summary>
    public int maxHits = 10;
    
    private Color Orange = new Color(1.0f, 0.6f, 0.0f, 1.0f);
    private Color Indigo = new Color(0.3f, 0.2f, 0.5f, 1.0f);
    private Color Violet = new Color(0.8f, 0.5f, 0.7f, 1.0f);
    private int hits = 0;
    private Camera mainCam;
    /// <summary>
    /// Kept between frames: the release branch reads the hit point stored by the hold branch, or by
    /// the press branch under advanced controls.
    /// </summary>
    private RaycastHit vHit = new RaycastHit();
    private GameObject playerGuide, pgInstance;
    private Vector3 guideDirection;
    private GameObject firstTouchObject;
    private Vector3 firstTouch;
    
    private Vector3 pauseVelocity;
    private bool isPaused;

    // Dialogue
    private LevelHintBubble DialogueBubble;

    private void Start() {
        mainCam = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();
        playerGuide = GameObject.FindGameObjectWithTag("PlayerGuide");

        if (GameObject.FindGameObjectWithTag("Dialogue") != null) {
            DialogueBubble = GameObject.FindGameObjectWithTag("Dialogue").GetComponent<LevelHintBubble>();
        }

        SetColor(colorState, particleSys);
        GameManager.OnPause += Paused;
        GameManager.OnPlay += Played;
    }

    private void Paused() {
        isPaused = true;
        pauseVelocity = GetComponent<Rigidbody2D>().velocity;
        GetComponent<Rigidbody2D>().velocity = Vector2.zero;
    }

    private void Played() {
        // A pause cancelled before it took effect stored no velocity to restore.
        if (!isPaused) {
            return;
        }
        isPaused = false;
        GetComponent<Rigidbody2D>().velocity = pauseVelocity;
    }
    
    private void OnDestroy() {
        GameManager.OnPause -= Paused;
        GameManager.OnPlay -= Played;
    }

    /// <summary>
    /// Counts down only while Fire1 is held, so a guide spawns at most once per GuideTime of
    /// holding; it is not reset on release, so leftover time carries into the next hold.
    /// </summary>
    private float cooldown = 0.0f;
    private void Update() {
        if (!isPaused) {
            if (Input.GetButtonDown("Fire1")) {
                Ray v3ray = mainCam.ScreenPointToRay(Input.mousePosition);
                if (Physics.Raycast(v3ray, out vHit, 100.0f) && AdvancedControls) {
                    firstTouch = vHit.point;
                    firstTouch.x -= 1;
                    if (TouchPointPrefab) {
                        firstTouchObject = Instantiate(TouchPointPrefab, firstTouch, Quaternion.identity) as GameObject;
                    }
                }
            }

            if (Input.GetButton("Fire1") && !Launched) {

                Ray v3ray = mainCam.ScreenPointToRay(Input.mousePosition);

                // Needs a hit within 100 units that is at least 4 units from the ball, so pointing
                // near the ball never aims.
                if (Physics.Raycast(v3ray, out vHit, 100.0f) && cooldown <= 0.0f && Vector3.Distance(vHit.point, transform.position) >= 4.0f) {
                    if (AdvancedControls) {
                        guideDirection = Vector3.Normalize(vHit.point - firstTouch);
                    } else {
                        guideDirection = Vector3.Normalize(vHit.point - transform.position);    
                    }

                    pgInstance = Instantiate(playerGuide, transform.position, Quaternion.identity) as GameObject;
                    // The force is the unit direction times 50 times GuideForcePower; with the
                    // default of 10 that is 500.
                    pgInstance.GetComponent<Rigidbody2D>().AddForce(guideDirection * 50.0f * GuideForcePower);
                    // Each guide lives GuideLife seconds, and cooldown then blocks the next one
                    // for GuideTime.
                    Destroy(pgInstance, GuideLife);
                    cooldown = GuideTime;

                    if (DialogueBubble != null) {
                        DialogueBubble.Hide();
                    }
                }

                // Also ticks on the frame that spawned, so with GuideTime 1 the next guide comes
                // after about one second of holding.
                cooldown -= Time.deltaTime;
            }

            if (Input.GetButtonUp("Fire1")) {

                if (firstTouchObject != null) {
                    Destroy(firstTouchObject);
                }

                // Launch happens once: Launched stays true, so later releases only remove the
                // touch marker or show the hint.
                if (!Launched && Vector3.Distance(vHit.point, transform.position) >= 4.0f) {
                    Destroy(pgInstance);
                    GetComponent<Rigidbody2D>().AddForce(guideDirection * 50.0f * PlayerForcePower);
                    Launched = true;
                }
                else if (Vector3.Distance(vHit.point, transform.position) < 4.0f && DialogueBubble != null) {
                    DialogueBubble.ShowHint();
                }

            }
        }
    }

    private void OnCollisionExit2D(Collision2D other) {
        if (other.gameObject.tag == "Plain") {
            // AddForce takes effect at the next physics step, so all three checks see the same
            // speed; a speed of 4 passes all three and gets velocity times 7 times
            // PlayerForcePower in total.
            if (GetComponent<Rigidbody2D>().velocity.magnitude < 20) {
                GetComponent<Rigidbody2D>().AddForce(GetComponent<Rigidbody2D>().velocity * PlayerForcePower);
            }
            if (GetComponent<Rigidbody2D>().velocity.magnitude < 10) {
                GetComponent<Rigidbody2D>().AddForce(GetComponent<Rigidbody2D>().velocity * PlayerForcePower * 2);
            }
            if (GetComponent<Rigidbody2D>().velocity.magnitude < 5) {
                GetComponent<Rigidbody2D>().AddForce(GetComponent<Rigidbody2D>().velocity * PlayerForcePower * 4);
            }
            // Reaching maxHits, 10 by default, calls ReplayLevel, which reloads only scenes whose
            // names start with Level.
            hits += 1;
            if (hits >= maxHits) {
                GameManager.ReplayLevel();
            }
        }
    }

    /// <summary>
    /// Maps each named color state onto the particle start color; a state with no case, such as
    /// Random, leaves the color as it was but is still stored.
    /// </summary>
    private void SetColor(ColorState _colorState, ParticleSystem _particleSys) {
        switch (_colorState) {
            case ColorState.Red:
                _particleSys.startColor = Color.red;
                break;
            case ColorState.Orange:
                _particleSys.startColor = Orange;
                break;
            case ColorState.Yellow:
                _particleSys.startColor = Color.yellow;
                break;
            case ColorState.Green:
                _particleSys.startColor = Color.green;
                break;
            case ColorState.Blue:
                _particleSys.startColor = Color.blue;
                break;
            case ColorState.Indigo:
                _particleSys.startColor = Indigo;
                break;
            case ColorState.Violet:
                _particleSys.startColor = Violet;
                break;
            case ColorState.White:
                _particleSys.startColor = Color.white;
                break;
            case ColorState.Black:
                _particleSys.startColor = Color.black;
                break;
        }

        colorState = _colorState;
    }

    public void ChangeColor(ColorState _colorState) {
        SetColor(_colorState, particleSys);
        colorState = _colorState;
    }

    /// <summary>
    /// Matches the exact, case-sensitive names; any other string is ignored and colorState keeps
    /// its value.
    /// </summary>
    public void ChangeColor(string _colorName) {
        switch (_colorName) {
            case "Red":
                SetColor(ColorState.Red, particleSys);
                break;
            case "Orange":
                SetColor(ColorState.Orange, particleSys);
                break;
            case "Yellow":
                SetColor(ColorState.Yellow, particleSys);
                break;
            case "Green":
                SetColor(ColorState.Green, particleSys);
                break;
            case "Blue":
                SetColor(ColorState.Blue, particleSys);
                break;
            case "Indigo":
                SetColor(ColorState.Indigo, particleSys);
                break;
            case "Violet":
                SetColor(ColorState.Violet, particleSys);
                break;
            case "White":
                SetColor(ColorState.White, particleSys);
                break;
            case "Black":
                SetColor(ColorState.Black, particleSys);
                break;
            default:
                break;
        }
    }
}
