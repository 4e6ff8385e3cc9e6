using UnityEngine;

/// <summary>
/// Opens the thorn door below it while the player or a moveable stands on its trigger.
/// </summary>
public class pressurePlate : MonoBehaviour
{
    private thorndoorscript door;

    void Start()
    {
        door = GetComponentInChildren<thorndoorscript>();
    }

    private void OnTriggerEnter(Collider other) //opens the door when the player or a moveable steps on
    {
        if (other.CompareTag("Player") || other.CompareTag("moveable"))
        {
            door.activateOpen();
        }
    }

    private void OnTriggerExit(Collider other) //closes it again when they step off
    {
        if (other.CompareTag("Player") || other.CompareTag("moveable"))
        {
            door.activateClose();
        }
    }
}
