/*
 * Opens and closes a thorn barrier by toggling the BoxCollider on plantCollider after a delay:
 * opening disables it after 2.5 seconds, closing enables it after 0.1 seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class thorndoorscript : MonoBehaviour
{
    pressurePlate script;
    public GameObject plantCollider;
    // Start is called before the first frame update
    void Start()
    {
        script = transform.GetComponentInParent<pressurePlate>();


    }

    public void activateOpen()
    {
        StartCoroutine(WaitForDown());
    }
    public void activateClose()
    {
        StartCoroutine(WaitForUp());
    }

    /// <summary>
    /// The waits run independently, so an open followed at once by a close still ends with the
    /// collider disabled, as the close finishes first.
    /// </summary>
    IEnumerator WaitForDown()
    {

        yield return new WaitForSeconds(2.5f);

        plantCollider.GetComponent<BoxCollider>().enabled = false;
    }

    IEnumerator WaitForUp()
    {

        yield return new WaitForSeconds(0.1f);

        plantCollider.GetComponent<BoxCollider>().enabled = true;
    }


}
