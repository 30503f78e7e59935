/*
 * Drives the door Animator through its "entered" and "killed" bools and plays the first two
 * AudioSources each time, so sounds needs at least two entries.
 */
using UnityEngine;

public class DoorsController : MonoBehaviour {

    public Animator a;
    public AudioSource[] sounds;
    private bool entered;
    // Use this for initialization
    void Start () {
        a = GetComponent<Animator>();
	}

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Only the first trigger entry counts.
        if (!entered)
        {
            a.SetBool("entered", true);
            sounds[0].Play();
            sounds[1].Play();
            entered = true;
        }
    }

    public void openDoors()
    {

        a.SetBool("killed", true);
        sounds[0].Play();
        sounds[1].Play();

    }
}
