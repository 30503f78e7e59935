/*
 * Chases the player with a Rigidbody2D while the player is inside a box around it, hops when
 * blocked, and kills the player on contact. It dies from a sword hit, a falling attack, or
 * dropping below y -2, and once dead its physics step and fall check stop. Player state is read
 * and changed through the player's NinjaControlerScript.
 */
using UnityEngine;

public class ZombieController : MonoBehaviour {

    private float move;
    private float speed;
    private Rigidbody2D rbZombie;
    private Animator aZombie;
    public bool zombieIsDead;
    public AudioSource attack;
    public AudioSource dead;

    private bool facingRight = true;
    public GameObject player;
    private Vector3 offset;

    // Use this for initialization
    void Start () {
        rbZombie = GetComponent<Rigidbody2D>();
        aZombie = GetComponent<Animator>();

        zombieIsDead = false;
	}

	

    // Update is called once per frame
    void FixedUpdate () {

        if (zombieIsDead)
        {
            return;
        }

        // While the player is dead the walk animation stops, but velocity is not set, so the body
        // keeps whatever motion physics gives it.
        if (player.GetComponent<NinjaControlerScript>().playerIsDead)
        {
            
            aZombie.SetFloat("Speed",0f);
            return;
        }

        offset = player.transform.position - this.transform.position;
        float lastMove = move;

        // The player must be more than 1 and less than 10 units away horizontally and within 10
        // vertically. Inside 1 unit the zombie stops; for example, an offset of (0.5, 0) gives
        // move 0.
        if (offset.x < 10 && offset.x > 1 && offset.y < 10 && offset.y > -10)
        {
            move = 3;
           
        }
        else if (offset.x > -10 && offset.x < -1 && offset.y < 10 && offset.y > -10)
        {
            move = -3;
            
          }
        else{
            move = 0;          
    }

        
        
        speed = rbZombie.velocity.x;

        // Zero horizontal velocity while wanting to move, after moving the step before, counts as
        // blocked, so an upward force makes it hop.
        if (speed == 0 && move != 0 && lastMove != 0)
        {
            rbZombie.AddForce(new Vector2(0, 18000));
        }

        // Only x is set, so gravity and the hop force keep control of vertical speed.
        rbZombie.velocity = new Vector2(move, rbZombie.velocity.y);
        aZombie.SetFloat("Speed", Mathf.Abs(move));

        if (move > 0 && !facingRight)
        {
            Flip();
        }
        else if (move < 0 && facingRight)
        {
            Flip();

        }

    }

    private void Update()
    {

        if (zombieIsDead)
        {
            return;
        }
        // Falling below y -2 counts as death, and the collider is left in place.
        if (rbZombie.transform.position.y < -2f && !zombieIsDead)
        {
            zombieIsDead = true;
            dead.Play();

        }   
    }


    private void OnTriggerEnter2D(Collider2D other)
    {
        switch (other.tag)
        {
            case "Player":
                
                if (!zombieIsDead)
                {
                    // The attack animation and sound play even if the player is already dead; only
                    // the kill is skipped.
                    aZombie.SetBool("Attack", true);
                    attack.Play();
                    if (!player.GetComponent<NinjaControlerScript>().isPlayerDead() && !zombieIsDead)
                    {
                        player.GetComponent<NinjaControlerScript>().KillPlayer();
                    }
                
                }
                
                break;
            case "Sword":
                
                if (!zombieIsDead)
                {
                    dead.Play();
                    zombieIsDead = true;
                    aZombie.SetBool("Dead", true);
                    Destroy(GetComponent<BoxCollider2D>());
                }
                
                break;
            case "fallingAttack":


                if (!zombieIsDead && !player.GetComponent<NinjaControlerScript>().isPlayerDead())
                {
                    dead.Play();
                    player.GetComponent<NinjaControlerScript>().Rebound();
                    zombieIsDead = true;
                    aZombie.SetBool("Dead", true);
                    // Unlike a sword kill, collider removal here waits 0.2 s through killBox.
                    Invoke("killBox", .2f);
                }
                
                break;
        }

    }
    
    private void OnTriggerExit2D(Collider2D collision)
    {
        
        // Resets Attack when any collider leaves, not only the player.
        aZombie.SetBool("Attack", false);
        

    }

    private void killBox()
    {
        Destroy(GetComponent<BoxCollider2D>());
    }
    private void Flip()
    {

        facingRight = !facingRight;
        Vector3 scale = transform.localScale;
        // Mirroring the x scale flips the sprite and everything parented to it.
        scale.x *= -1;
        transform.localScale = scale;
    }
}
