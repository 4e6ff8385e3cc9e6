using UnityEngine;

public class test : MonoBehaviour
{
    /// <summary>
    /// Null unless a playerController sits on the same GameObject.
    /// </summary>
    playerController pC;
    // Start is called before the first frame update
    void Start()
    {
        pC = GetComponent<playerController>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
