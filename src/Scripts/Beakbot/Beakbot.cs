/*
 * A draggable bot that fights enemies. On each physics step it casts a line to detect
 * "HighGround". When grounded, it walks the way it faces, turns at "DirectionTrigger" objects and
 * dashes at "Enemy" objects found at its front point, and it hits any Waspbot under its beak
 * point. Collisions and beak hits lower its HP. At zero HP it starts the explosion animation and
 * the second sound, then destroys itself after 0.6 s and lowers the bot count on the "Botton"
 * object. While it is dragged or airborne, horizontal mouse motion sets which way it faces.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Beakbot : MonoBehaviour {

	public float WalkSpeed;
	[HideInInspector] public bool facingRight = true;
	public int HP = 4;
	private bool walking = true;
	private bool animDelay = true;
	private Transform frontCheck;
	private Transform beak;
	private bool dead = false;
	protected Animator animator;
	public Transform sightStart;
	public Transform sightEnd;
	public bool grounded = false;
	public bool dragged = false;
	private Vector3 screenPoint;
	private Vector3 offset;
	public bool enemyhit = false;
	private AudioSource clip1;
	private AudioSource clip2;
	public bool playclip2 = false;
	private bool muted;
	private bool SFXmuted;

	void Awake()
	{
		// Both child objects must exist, because Find returns null and reading .transform on null
		// throws.
		frontCheck = transform.Find ("frontCheck").transform;	
		beak = transform.Find ("beak").transform;	
	}

	// Use this for initialization
	void Start () {
		animator = GetComponent<Animator> ();
		AudioSource[] clips = GetComponents<AudioSource>();
		// The object needs at least two AudioSource components: the first holds the dash sound and
		// the second the death sound.
		clip1 = clips[0];
		clip2 = clips[1];
		playclip2 = false;
	}
	
	// Update is called once per frame
	void Update () {
			// Walking is switched back on every frame, so a dash that stops it lasts at most until
			// the next Update.
			walking = true;
		SoundCheck();
		SFXSoundCheck ();
	}

	void FixedUpdate (){
		
		GroundCheck ();

		if(!grounded||dragged){
		float h = Input.GetAxis ("Mouse X");

			// A positive or negative mouse X movement turns the bot to match; zero leaves its
			// facing unchanged.
			if (h > 0 && !facingRight) {
				Flip ();
			} else if (h < 0 && facingRight) {
				Flip ();
			}
		}

		if(grounded){
			if(walking){	
				walker ();
			}
			// Only the first matching collider acts, because both branches end the loop: a
			// direction trigger flips the bot and an enemy starts the dash.
			Collider2D[] colliders = Physics2D.OverlapPointAll (frontCheck.position);
			foreach(Collider2D c in colliders){
				if(c.tag == "DirectionTrigger"){
					Flip();
					break;
				}

				if(c.tag == "Enemy")
				{
					animator.SetTrigger("dash");
					walking = false;
						
						if(!muted )
						{
							if(!SFXmuted && !audio.isPlaying )
							{
								clip1.Play ();
							}
							else if(SFXmuted && audio.isPlaying)
							{
								clip1.Stop();
							}
						}else if(muted)
						{
							clip1.Stop();
						}
					
					break;
				}
			}

			Collider2D[] beakpos = Physics2D.OverlapPointAll (beak.position);
			foreach(Collider2D b in beakpos){
				// There is no break, so each Waspbot under the beak is hit and costs this bot one
				// HP on every physics step that the overlap lasts while enemyhit is false.
				if(b.tag == "Enemy" && !enemyhit){
					b.gameObject.GetComponent <Waspbot> ().HitReceived(transform.position);
					CollateralDamage();
				}

			}
		}

		if(HP <= 0 && !dead && !playclip2){
			Death ();
			StartCoroutine(delayAnim());
			// Setting playclip2 right after Death means this block runs only once for each bot.
			playclip2 = true;
			if(playclip2)
			{
				if(!muted )
				{
					if(!SFXmuted && !audio.isPlaying )
					{
						clip2.Play ();
					}
					else if(SFXmuted && audio.isPlaying)
					{
						clip2.Stop();
					}
				}else if(muted)
				{
					clip2.Stop();
				}
				
			}
		}
	}

	public void walker(){
			// The sign of localScale.x, which Flip negates, sets the direction. For example, scale
			// x of -1 with WalkSpeed 3 gives an x velocity of -3. The y velocity is kept, and the
			// z part is dropped when the value is assigned to the 2D velocity.
			rigidbody2D.velocity = new Vector3 (transform.localScale.x * WalkSpeed, rigidbody2D.velocity.y, transform.localScale.y * WalkSpeed);
		}

	public void playclip(){
		clip2.Play();
	}

	void GroundCheck()
	{
		Debug.Log("grounded");

		Debug.DrawLine (sightStart.position, sightEnd.position, Color.blue);
			// The mask holds only the HighGround layer bit, so grounded is true when the segment
			// from sightStart to sightEnd crosses a collider on that layer.
			grounded = Physics2D.Linecast(sightStart.position, sightEnd.position, 1 << LayerMask.NameToLayer("HighGround"));
	
	}

	public void Flip()
	{
		// Switch the way the player is labelled as facing.
		facingRight = !facingRight;
		
		// Multiply the player's x local scale by -1.
		Vector3 theScale = transform.localScale;
		theScale.x *= -1;
		transform.localScale = theScale;
	}

	public void Hurt()
	{
		HP--;
	    Debug.Log(HP);
	}

	void Death(){
		StartCoroutine(Explosion());
	}

	public IEnumerator delayAnim() {
		yield return new WaitForSeconds(0.01f);
		animator.SetTrigger ("explosion");
		}



	public IEnumerator Explosion(){
		if(HP <= 0){
			yield return new WaitForSeconds(.6f);
			// Destroy is deferred to the end of the frame, so the count decrement below still
			// runs.
			Destroy(this.gameObject);
			GameObject go = GameObject.FindGameObjectWithTag("Botton");
			Bottons sb = (Bottons) go.GetComponent (typeof(Bottons));
			sb.bbotcount--;
		}
	}

	void OnMouseDown()
	{
		dragged = true;
			// The bot's screen depth is stored so that mouse positions can be turned back into
			// world points at the same distance.
			screenPoint = Camera.main.WorldToScreenPoint(gameObject.transform.position);
			
			offset = gameObject.transform.position - Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenPoint.z));
	}
	
	void OnMouseDrag()
	{
			Vector3 curScreenPoint = new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenPoint.z);
			
			Vector3 curPosition = Camera.main.ScreenToWorldPoint(curScreenPoint);
			
			// The bot's position jumps straight to the cursor's world point at the stored depth.
			transform.position = curPosition;

	}

	void OnMouseUp()
	{
		dragged = false;
	}

	public void CollateralDamage()
	{
		HP--;
	}

	void OnTriggerEnter2D (Collider2D bbcol)
	{
		// enemyhit latches after the first enemy contact, so only that collision removes 2 HP and
		// takes HP from the Waspbot; the latch also turns off beak hits.
		if (bbcol.tag == "Enemy" && !enemyhit) {
			bbcol.gameObject.GetComponent<Waspbot> ().RemoveHp ();
			HP -= 2;
			enemyhit = true;
		}

		if (bbcol.tag == "DestroyOffScreen")
		{
			// Leaving the screen removes the bot and lowers the count in the same way Explosion
			// does.
			Destroy(this.gameObject);
			GameObject go = GameObject.FindGameObjectWithTag("Botton");
			Bottons sb = (Bottons) go.GetComponent (typeof(Bottons));
			sb.bbotcount--;
		}
	}

	private void SoundCheck(){
		// Only the values 1 and 0 update the flag; a missing key reads as 0, which means not
		// muted.
		if(PlayerPrefs.GetInt("AudioIsMuted") == 1) {
			muted = true;
		}else if(PlayerPrefs.GetInt("AudioIsMuted") == 0) {
			muted = false;
		}
	}

	private void SFXSoundCheck(){
		if(PlayerPrefs.GetInt("SFXIsMuted") == 1) {
			SFXmuted = true;
		}else if(PlayerPrefs.GetInt("SFXIsMuted") == 0) {
			SFXmuted = false;
		}
	}
}
