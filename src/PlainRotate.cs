/*
 * Colors a plane's line renderer from colorState and passes that color on contact. In Awake a
 * Random state becomes a random rainbow state, and the starting state decides whether the plane
 * counts as white. When the player hits it, a random sound plays, a non-white plane recolors the
 * player, and a color-changing plane then advances its own state; guides hitting a non-white plane
 * take its state.
 */
using UnityEngine;

public class PlainRotate : MonoBehaviour {

    /// <summary>
    /// Set only in Awake from the starting state, and not updated when colorState changes later.
    /// </summary>
    public bool isWhite;
    public bool isColorChange;
    
    public ColorState colorState;
    private LineRenderer lineRend;
    private Color Orange = new Color(1.0f, 0.6f, 0.0f, 1.0f);
    private Color Indigo = new Color(0.3f, 0.2f, 0.5f, 1.0f);
    private Color Violet = new Color(0.8f, 0.5f, 0.7f, 1.0f);

    // Use this for initialization
    void Awake() {
        lineRend = gameObject.GetComponent<LineRenderer>();

        if (colorState == ColorState.Random) {
            // Random.Range with ints excludes the upper bound, so Red to Violet are picked.
            colorState = (ColorState)Random.Range((int)ColorState.Red, (int)ColorState.Violet + 1);
        }

        if (colorState == ColorState.White) {
            isWhite = true;
        }
        else {
            isWhite = false;
        }

        SetColor(colorState, lineRend);
    }

    void FixedUpdate() {
        // Reapplied every physics step, so a state changed by a hit or from outside shows without
        // another call.
        SetColor(colorState, lineRend);
    }
  
    void OnCollisionEnter2D(Collision2D other) {

        if (other.gameObject.tag == "Player") {

            // Picks sound index 0 to 7, so SoundManager's ClipsList must hold at least eight clips
            // or indexing fails.
            GameManager.Instance.SoundManager.Play(Random.Range(0, 8));

            if (!isWhite) {
                // The player takes the color before the plane advances, so it gets the color shown
                // at impact, not the next one.
                other.gameObject.GetComponent<GameController>().ChangeColor(colorState);
            }

            // Moves one state on per hit and stops at Violet.
            if (isColorChange && colorState < ColorState.Violet) {
                colorState = (ColorState)((int)colorState + 1);
            }
        }

        else if (other.gameObject.tag == "PlayerGuide" && !isWhite) {
            other.gameObject.GetComponent<GameGuide>().ColorState = colorState;
        }
    }

    /// <summary>
    /// A state with no case, such as Random, leaves the line colors as they were.
    /// </summary>
    private void SetColor(ColorState _colorState, LineRenderer _lineRend) {
        switch (_colorState) {
            case ColorState.Red:
                _lineRend.SetColors(Color.red, Color.red);
                break;
            case ColorState.Orange:
                _lineRend.SetColors(Orange, Orange);
                break;
            case ColorState.Yellow:
                _lineRend.SetColors(Color.yellow, Color.yellow);
                break;
            case ColorState.Green:
                _lineRend.SetColors(Color.green, Color.green);
                break;
            case ColorState.Blue:
                _lineRend.SetColors(Color.blue, Color.blue);
                break;
            case ColorState.Indigo:
                _lineRend.SetColors(Indigo, Indigo);
                break;
            case ColorState.Violet:
                _lineRend.SetColors(Violet, Violet);
                break;
            case ColorState.White:
                _lineRend.SetColors(Color.white, Color.white);
                break;
            case ColorState.Black:
                _lineRend.SetColors(Color.black, Color.black);
                break;
        }
    }
}
