/*
 * On the main menu, a wormhole of the player's color captures the player. It stops the body and
 * slides it into the center while shrinking the fireball particles from size 2 to 0.1. Then it
 * plays a random sound and loads NextLevel.
 */
using UnityEngine;
using System.Collections;

public class MainMenuWormHoles : Wormhole {

    public string NextLevel;
    private GameObject sola;
	
    void OnTriggerEnter2D(Collider2D other)
    {
        
        if (other.gameObject.tag == "Player" && this.colorState == other.gameObject.GetComponent<GameController>().colorState)
        {
            sola = other.gameObject;
            // Stopping by name first restarts the capture if the player enters again, because
            // StopCoroutine with a string only halts coroutines that were started by that name.
            StopCoroutine("Wormhole");
            StartCoroutine("Wormhole");
        }
    }
    IEnumerator Wormhole()
    {
        sola.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        Vector3 solaPosition = sola.transform.position;

        ParticleSystem BallPS = sola.transform.Find("PlayerFireBall/Ball").gameObject.GetComponent<ParticleSystem>();
        float BallPSstartSize = 2f; 
        float timer = 0;
        do
        {
            // Doubling the time step makes timer reach 1 after about 0.5 s, which ends the loop.
            timer += Time.deltaTime * 2f;
            BallPS.startSize = Mathf.Lerp(BallPSstartSize,0.1f, timer);
            sola.transform.position = Vector3.Lerp(solaPosition, transform.position, timer);
            yield return null;
        } while (timer < 1f);	
		// Range with int arguments excludes the upper bound, so the sound index is 0 to 7.
		GameManager.Instance.SoundManager.Play(UnityEngine.Random.Range(0,8));
		GameManager.Instance.LoadLevel(NextLevel);
    }
}
