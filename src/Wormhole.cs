/*
 * Base for every wormhole behaviour. Each wormhole holds a ColorState, and on Start a Random state
 * is swapped for one of Red through Violet. Every particle system on the object or its children is
 * then tinted to match. Subclasses call base.Start and compare colorState with the player's or
 * guide's color to decide whether to act.
 */
using UnityEngine;

public enum ColorState
{
	Random,
	Red,
	Orange,
	Yellow,
	Green,
	Blue,
	Indigo,
	Violet,
	White,
	Black
};

public abstract class Wormhole : MonoBehaviour {

	public ColorState colorState;
	private ParticleSystem[] particleSys;
	/// <summary>
	/// Custom tints for colors that have no preset on Color.
	/// </summary>
	private Color Orange = new Color(1.0f,0.6f,0.0f,1.0f);
	private Color Indigo = new Color(0.3f,0.2f,0.5f,1.0f);
	private Color Violet = new Color(0.8f,0.5f,0.7f,1.0f);
	// Use this for initialization
	protected void Start () {
		
		//if random, generate random colors
	
			
			
		if(colorState == ColorState.Random)
		{
			// Int Range excludes the max, hence Violet+1, which gives values 1 to 7 and never
			// Random, White or Black.
			colorState = (ColorState)Random.Range((int)ColorState.Red,(int)ColorState.Violet+1); //returns color except black and white
		}
			

		// GetComponentsInChildren also returns systems on this object itself.
		particleSys = gameObject.GetComponentsInChildren<ParticleSystem>();
		foreach(ParticleSystem item in particleSys)
		{
			SetColor(colorState, item); //set color to what is selected
		}
	}
	
	// Update is called once per frame
	protected void Update () {
	
	}

    void OnTriggerEnter2D(Collider2D other)
    {
    }

	protected void SetColor(ColorState _colorState, ParticleSystem _particleSys)
	{
		// Random has no case, so a Random state leaves the start color unchanged.
		switch(_colorState)
		{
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
	}

}
