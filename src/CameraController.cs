/*
 * Positions the camera each frame after movement has run, using the camera-to-player offset
 * captured once at start. Horizontally it follows the player only from x 10 on, and vertically it
 * holds a fixed height unless the player climbs to 9 or higher.
 */
using UnityEngine;

public class CameraController : MonoBehaviour {

    
    public GameObject player;
    private Vector3 offset;

    // Use this for initialization
    void Start () {

        // Requires player to be assigned before Start, and offset stays fixed from here on.
        offset = transform.position - player.transform.position;
    }
	
	// Update is called once per frame
	void LateUpdate () {

        // Left of x 10 the camera x stays at offset.x itself, not at player x plus offset.
        if (player.transform.position.x >= 10)
        {

            if (player.transform.position.y <= 2)
            {
                transform.position = new Vector3(player.transform.position.x, 2 + offset.y, player.transform.position.z + offset.z);
            }
            else if (player.transform.position.y >= 9)
            {
                // For example, with the player at (12, 11) the camera goes to (12, 9, player z +
                // offset.z).
                transform.position = new Vector3(player.transform.position.x, player.transform.position.y - 2, player.transform.position.z + offset.z);
            }
            else
            {
                transform.position = new Vector3(player.transform.position.x, 2 + offset.y, player.transform.position.z + offset.z);
            }
        }
        else
        {
            if (player.transform.position.y <= 2)
            {
                transform.position = new Vector3(offset.x, 2 + offset.y, player.transform.position.z + offset.z);
            }
            else if(player.transform.position.y >= 9)
            {
                transform.position = new Vector3(offset.x, player.transform.position.y - 2, player.transform.position.z + offset.z);

            }
            else
            {
                transform.position = new Vector3(offset.x, 2 + offset.y, player.transform.position.z + offset.z);
            }
            
        }
    }
}
