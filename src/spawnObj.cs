using UnityEngine;


/// <summary>
/// Returns obj to 1 unit above its starting point after it falls, unless the trigger area is
/// occupied.
/// </summary>
public class spawnObj : MonoBehaviour
{
    /// <summary>
    /// A world Y height, not a distance: at or below it, obj is moved back.
    /// </summary>
    public int fallLength;
    public Transform player;
    public GameObject obj;
    private Vector3 objStart;
    private bool obstruction;

    public float timeTillRespawn = 1000;
    public float counter = 1000;

    void Start()
    {
        objStart = obj.transform.position;
        counter = timeTillRespawn;
    }

    void Update()
    {

        // While obstructed, fallen objects stay where they are until the area clears.
        if (!obstruction)// only meant to work when the resting place was cleared of any obstacles
            if (obj.transform.position.y <= fallLength) // if the object has fallen a certain amount it will be respawned at start pos
        {
            obj.transform.position = objStart + Vector3.up;
        }
        if (Input.GetKeyDown(KeyCode.R)) //used for debugging to reset pos of obj instead of having to wait for it to fall
        {
            wallCol();
        }
    }

    public void wallCol() //used for debugging also to respawn obj
    {
        if (!obstruction)
        {
            obj.transform.position = objStart + Vector3.up;
        }
    }

    /// <summary>
    /// A single flag, not a count, so any tagged collider leaving clears it.
    /// </summary>
    private void OnTriggerStay(Collider other) //marks the resting place as obstructed while the player or a moveable is in the trigger
    {
        if (other.CompareTag("Player"))
        {
            obstruction = true;
        }
        if (other.CompareTag("moveable"))
        {
            obstruction = true;
        }

        
    }

    private void OnTriggerExit(Collider other)//undos last function
    {
        if (other.CompareTag("Player"))
        {
            obstruction = false;
        }
        if (other.CompareTag("moveable"))
        {
            obstruction = false;
        }

       
    }
}
