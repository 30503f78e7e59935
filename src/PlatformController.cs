/*
 * Moves a platform back and forth on each axis, reversing once it has travelled the set distance
 * from the point of its last reversal. It stays still while sleeping. While the player stays in
 * its trigger it wakes, and it carries the player by becoming their parent.
 */
using UnityEngine;

public enum Horitzontal
{
    Left,
    Right
};

public enum Vertical
{
    Up,
    Down
};


public class PlatformController : MonoBehaviour {

    public float speedH;
    public float speedV;
    public Horitzontal directionH;
    public Vertical directionV;
    public float maxDistanceV;
    public float maxDistanceH;
    public bool sleeping;

    private Transform pfTransform;
    private float movedH;
    private float movedV;
    private float returnHPosition;
    private float returnVPosition;

    // Use this for initialization
    void Start () {
        pfTransform = this.transform;
        returnHPosition = pfTransform.position.x;
        returnVPosition = pfTransform.position.y;
        movedH = 0;
        movedV = 0;
	}
	
	// Update is called once per frame
	void Update () {
		if (sleeping)
        {
            return;
        }

        // Distance is measured from the last turn point, so each leg is maxDistance plus up to one
        // frame's overshoot, and the overshot position becomes the new anchor.
        movedH = Mathf.Abs(pfTransform.position.x - returnHPosition);
        movedV = Mathf.Abs(pfTransform.position.y - returnVPosition);

        if (movedH >= maxDistanceH)
        {
            if (directionH == Horitzontal.Left)
            {
                directionH = Horitzontal.Right;
            }
            else
            {
                directionH = Horitzontal.Left;
            }
            returnHPosition = pfTransform.position.x;
        }
		
		if (movedV >= maxDistanceV)
        {
            if (directionV == Vertical.Up)
            {
                directionV = Vertical.Down;
            }
            else
            {
                directionV = Vertical.Up;
            }
            returnVPosition = pfTransform.position.y;
        }

        // The sign is rebuilt from the direction every frame, so the sign of the speeds set in the
        // inspector is ignored.
        if (directionH == Horitzontal.Left)
        {
            speedH = -Mathf.Abs(speedH);
        }
        else
        {
            speedH = Mathf.Abs(speedH);
        }

        if (directionV == Vertical.Down)
        {
            speedV = -Mathf.Abs(speedV);
        }
        else
        {
            speedV = Mathf.Abs(speedV);
        }

        // Translate moves in the platform's local space by default, scaled by frame time.
        pfTransform.Translate(new Vector3(speedH, speedV, 0) * Time.deltaTime);
    }

    private void OnTriggerStay2D(Collider2D other)
    {
        if (other.tag == "Player")
        {
            // Parenting makes the player move along with the platform's translation.
            other.transform.parent = this.transform;
            sleeping = false;
        }
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.tag == "Player")
        {
            // Setting parent keeps the player's world position, so they stay where they left the
            // platform.
            other.transform.parent = null;
        }
    }
}
