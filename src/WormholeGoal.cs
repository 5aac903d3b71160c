/*
 * Level exit: when the player of the matching color enters, the ball is stopped and drawn into the
 * center while its fireball particles shrink. After that, either the final menu opens or NextLevel
 * loads.
 */
using UnityEngine;
using System.Collections;

public class WormholeGoal : Wormhole {
	
	public string NextLevel;
	public GameObject FinalMenu;
	public PauseMenu MyPauseMenu;
	private GameObject sola;
	
    void OnTriggerEnter2D(Collider2D other)
    {
        
        if (other.gameObject.tag == "Player" && this.colorState == other.gameObject.GetComponent<GameController>().colorState)
        {
            sola = other.gameObject;
            StopCoroutine("Wormhole");
            StartCoroutine("Wormhole");
        }
    }
    IEnumerator Wormhole()
    {
        sola.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        Vector3 solaPosition = sola.transform.position;

		ParticleSystem BallPS = sola.transform.Find("PlayerFireBall/Ball").gameObject.GetComponent<ParticleSystem>();
		// Shrinking starts from the particles' current size rather than a fixed value.
		float BallPSstartSize = BallPS.startSize;
        float timer = 0;
        do
        {
            timer += Time.deltaTime;
            BallPS.startSize = Mathf.Lerp(BallPSstartSize,0.1f, timer);
            sola.transform.position = Vector3.Lerp(solaPosition, transform.position, timer);
            yield return null;
        } while (BallPS.startSize > 0.2f);

		// The literal "FinalMenu" replaces a scene load, locking the pause menu and showing the
		// FinalMenu object.
		if(NextLevel == "FinalMenu")
		{
			GameManager.Instance.SoundManager.Play(9);
			MyPauseMenu.isFinalOut = true;
			FinalMenu.SetActive(true);
		}else
		{
			GameManager.Instance.SoundManager.Play(UnityEngine.Random.Range(0,8));
			GameManager.Instance.LoadLevel(NextLevel);
		}
    }
}
