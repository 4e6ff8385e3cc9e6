/*
 * Makes an object bob between two local heights depending on what a downward raycast finds on
 * physics layer 10. When the hit object is named "player" it rises, otherwise it sinks, each at
 * one unit per second, and passing HeightMax or HeightMin flips the MoveUp and MoveDown flags.
 */
using UnityEngine;

public class testHover : MonoBehaviour
{
    private RaycastHit Hit;

    public float HeightMax;
    public float HeightMin;

    public bool MoveUp;
    public bool MoveDown;
    /// <summary>
    /// Only bit 10 is set, so the raycast ignores every other layer.
    /// </summary>
    private int layermask = (1 << 10);

    void Update()
    {
        // Distance is unlimited; if nothing on the layer lies below, the object neither moves nor
        // flips direction.
        if(Physics.Raycast(this.transform.position, Vector3.down * 10, out Hit, Mathf.Infinity, layermask))
        {
           
            Debug.Log("My Y:" + this.transform.position.y + " | Min:" + HeightMin + " + " + HeightMax);

            Debug.DrawRay(this.transform.position, Vector3.down * 10, Color.blue);
         
            if (Hit.collider.gameObject.name != "player")
            {
                if (MoveDown)
                {
                    this.transform.position += Vector3.down * Time.deltaTime;
                    Debug.Log("Should be moving down...");
                }
            }
            else
            {
                
                if (MoveUp)
                {
                   this.transform.position += Vector3.up * Time.deltaTime;
                    
                    Debug.Log("Should be moving up...");
                }
            }



            if (transform.localPosition.y > HeightMax)
            {
                MoveUp = false;
                MoveDown = true;
            }
            if (transform.localPosition.y < HeightMin)
            {
                MoveDown = false;
                MoveUp = true;
            }


        }


    }
}
