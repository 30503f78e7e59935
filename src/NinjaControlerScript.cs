using UnityEngine;

public class NinjaControlerScript : MonoBehaviour {

    public bool playerIsDead;
    private Rigidbody2D rbPlayer;

    // Use this for initialization
    void Start () {
        rbPlayer = GetComponent<Rigidbody2D>();

        playerIsDead = false;
	}

    public bool isPlayerDead()
    {
        return playerIsDead;
    }

    public void KillPlayer()
    {
        playerIsDead = true;
    }

    /// <summary>
    /// Throws the player up off a stomped zombie. The horizontal velocity is kept.
    /// </summary>
    public void Rebound()
    {
        rbPlayer.velocity = new Vector2(rbPlayer.velocity.x, 10);
    }
}
