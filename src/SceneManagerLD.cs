/*
 * Drives a full-screen fade overlay, tracks which checkpoint the player last came near, and
 * reloads scenes. Awake starts the overlay opaque black and fading to transparent. Setting
 * FadeToBlack raises the alpha until it reaches 1, and from then on each frame asks the
 * playerController on the same GameObject to reload the scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SceneManagerLD : MonoBehaviour
{
    public static SceneManagerLD sceneManager;
    public playerController playerController;

    public Image screenFader;
    public Color FaderColour;

    public bool FadeToBlack;
    public bool FadeToTransparent;

    public Vector3 currentSpawnPoint;

    public int SceneToLoad = 1;

    public List<GameObject> Checkpoints = new List<GameObject>();

    private void Awake()
    {
        sceneManager = this;
        this.playerController = GetComponent<playerController>();
        // Only the alpha is nonzero, so adding or subtracting it per second changes opacity alone
        // at 0.25 per second, making a full fade about 4 seconds.
        FaderColour = new Color(0, 0, 0, 0.25f);
        screenFader.color = Color.black;
        FadeToBlack = false;
        FadeToTransparent = true;
        currentSpawnPoint = transform.position;
    }
    // Update is called once per frame
    void Update()
    {
        foreach (GameObject Checkpoint in Checkpoints)
        {
            // Every checkpoint within 5 units updates the spawn location each frame; when several
            // are in range, the last one in the list wins.
            if (Vector3.Distance(Checkpoint.transform.position, playerController.player.transform.position) < 5)
            {
                playerController.SetPlayerSpawnLocation(Checkpoint.transform.position);
                Debug.Log("We are close to "+ Checkpoint.name);
            }
        }
        if (FadeToBlack)
        {
            if (screenFader.color.a >= 1)
            {
                playerController.PlayerRespawn();
            }
            Debug.Log("Fading to Black " + screenFader.color);
            screenFader.color += FaderColour * Time.deltaTime;
        }

        if (FadeToTransparent)
            if (screenFader.color.a >= 0)
            {
                // Color arithmetic is not clamped, so alpha dips slightly below zero before the
                // else branch clears the flag.
                screenFader.color -= FaderColour * Time.deltaTime;
            }
            else
            {
                FadeToTransparent = false;
            }
    }

    public void setFaderDimensions()
    {
        screenFader.rectTransform.sizeDelta = new Vector2(1920,1080);
    }

    public void reloadScene()
    {
        StartCoroutine(LoadYourAsyncScene());
    }
    IEnumerator LoadYourAsyncScene()
    {
        AsyncOperation asyncLoad = SceneManager.LoadSceneAsync(SceneToLoad);

        // Yields one frame at a time until the load completes.
        while (!asyncLoad.isDone)
        {
            yield return null;
        }
    }
}
