using System.Collections.Generic;
using UnityEngine;

public class test2 : MonoBehaviour
{
    /// <summary>
    /// Filled in the Inspector, with the same shape as SceneManagerLD's checkpoint list.
    /// </summary>
    public List<GameObject> Checkpoints = new List<GameObject>();

    // Update is called once per frame
    void Update()
    {
        
    }
}
