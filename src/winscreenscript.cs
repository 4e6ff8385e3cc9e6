using UnityEngine;

public class winscreenscript : MonoBehaviour
{

    // Update is called once per frame
    void Update()
    {
        // GetKey is true every frame the key is held, so LoadScene can be called repeatedly.
        if(Input.GetKey(KeyCode.Escape)){
             UnityEngine.SceneManagement.SceneManager.LoadScene(0);
        }

    }
}
