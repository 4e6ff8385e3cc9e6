/*
 * Moves a player rigidbody from input and tracks a movement state (normal, hide, crouch, sprint)
 * that sets speed, animation, stamina use and which sheep model is shown. Each Update reads input
 * into playerState, then runs stamina, which can force the state back to normal, then maps the
 * state to a speed, swaps the models and colours the stamina bar. Each FixedUpdate applies
 * velocity and eases the camera after the player. SetActive(false) stops both loops. Hiding retags
 * the player object "Hidden", and leaving hide or running out of stamina sets it back to "Player".
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Diagnostics;
using Debug = UnityEngine.Debug;

public class playerController : MonoBehaviour
{
    public GameObject player;
    private Rigidbody playerRigidbody;
    public Vector3 spawnLocation;
    public Image stamFill;
    public Image FadeOut;
    public GameObject standardSheep, hidingSheep;
    bool isActive=true;

    public enum state
    {
        normal,
        hide,
        crouch,
        sprint
    }

    public state playerState { get; set; }

    public float speedMultiplier, sprintMultiplier, crouchMultipler;
    private float defaultSpeed;
    private float hideSpeed, crouchSpeed, sprintSpeed;

    Vector3 moveDirection;
    float maxStamina;
    public float curStamina;
    public float staminaLasts, staminaRecharge, fatigueThreshold, hideStaminaConsumption;
    private bool fatigueRecharge, normRecharge;

    public GameObject playerCamera;
    Camera cameraConfig;

    bool checkonce = true;


    // Start is called before the first frame update
    void Start()
    {
        startPos = transform.position;
        anim = sheep.GetComponent<Animator>();
        playerRigidbody = player.GetComponent<Rigidbody>();
        // A zero multiplier would leave every state speed at zero, so it falls back to 1.
        if (speedMultiplier == 0)
        {
            speedMultiplier = 1;
        }
        defaultSpeed = speedMultiplier;
        hideSpeed = 0;
        // Crouch and sprint speeds are fixed here from the default, e.g. default 2 with
        // sprintMultiplier 1.5 gives sprint speed 3; changing the multipliers later has no effect.
        crouchSpeed = defaultSpeed * crouchMultipler;
        sprintSpeed = defaultSpeed * sprintMultiplier;
        playerState = state.normal;
        maxStamina = 100;
        // Keeps the sprint drain division in StaminaManagerSprint from dividing by zero.
        if (staminaLasts == 0)
        {
            staminaLasts = 1;
        }
        cameraConfig = playerCamera.GetComponent<Camera>();
        // The starting smoothSpeed becomes the floor that TopDownCamera resets to and clamps at.
        minSmoothSpeed = smoothSpeed;
        if (ThirdPerson == false)
        {
            // The offset is applied here as a world position; TopDownCamera then moves the camera
            // toward player position plus the same offset.
            playerCamera.transform.position = topDownPosOffSet;
            playerCamera.transform.eulerAngles = topDownRot;
        }

        sw = new Stopwatch();
        sw.Start();
    }

    // Update is called once per frame
    void Update()
    {
        if (isActive)
        {
            curentCameraPos = playerCamera.transform.position;
            PlayerInputDetection();
            StaminaManagerSprint();
            StateChecker();
            switchBodys();
            stamFill.fillAmount = curStamina / maxStamina;
            // With fatigueThreshold 20, a full bar is green, 0.5 is yellow, and 0.15, or any value
            // while fatigue recharge is on, is red.
            if (stamFill.fillAmount == 1)
            {
                stamFill.color = Color.green;
            }
            else if (stamFill.fillAmount < 1 && stamFill.fillAmount > fatigueThreshold / 100f && !fatigueRecharge)
            {
                stamFill.color = Color.yellow;
            }
            else
            {
                stamFill.color = Color.red;
            }
        }
    }

    void FixedUpdate()
    {
        if (isActive)
        {
            PlayerMovement();
            TopDownCamera();
        }
        else
        {
            // StateChecker restores the speed from playerState once the controller is active
            // again.
            speedMultiplier = 0;
        }
    }

    public bool ThirdPerson;
    public float smoothSpeed, smoothSpeedAccel;
    float minSmoothSpeed;
    Vector3 curentCameraPos, targetCameraPos, startPos;
    public Vector3 topDownPosOffSet, topDownRot;

    // Preferred to edit position and not the rotation as to not confuse the controls for the player
    void TopDownCamera()
    {
        // curentCameraPos is sampled in Update and targetCameraPos holds the previous step's
        // target, so this asks whether the camera is still catching up.
        if (curentCameraPos != targetCameraPos)
        {
            if (smoothSpeed < 0.8f)
            {
                // Grows the lerp factor geometrically while catching up: 0.1 with accel 1.5
                // becomes 0.15, 0.225, 0.3375 and so on up to 0.8; an accel below 1 is held at the
                // floor by the clamp.
                smoothSpeed *= smoothSpeedAccel;
            }
            smoothSpeed = Mathf.Clamp(smoothSpeed, minSmoothSpeed, 0.8f);
        }
        else
        {
            smoothSpeed = minSmoothSpeed;
        }

        targetCameraPos = player.transform.position + topDownPosOffSet;

        Vector3 smoothPosition = Vector3.Lerp(playerCamera.transform.position, targetCameraPos, smoothSpeed);

        playerCamera.transform.position = smoothPosition;

    }

    public GameObject sheep;

    void switchBodys()
    {
        if (playerState == state.hide)
        {
            standardSheep.SetActive(false);
            hidingSheep.SetActive(true);
        }
        else if (playerState != state.hide)
        {
            standardSheep.SetActive(true);
            hidingSheep.SetActive(false);
        }
    }


    private void StaminaManagerSprint()
    {
        if (fatigueRecharge)
        {
            // While fatigued the state is forced to normal every frame, cancelling sprint or hide,
            // until stamina is exactly full; the clamp at the end makes that exact value
            // reachable.
            playerState = state.normal;

            if (curStamina == maxStamina)
            {
                fatigueRecharge = false;
            }
        }
        if (playerState == state.sprint || playerState == state.hide)
        {
            if (playerState == state.sprint)
            {
                // Drain per second is maxStamina divided by the duration. Example: staminaLasts 4
                // drains 25 per second.
                curStamina -= maxStamina / staminaLasts * Time.deltaTime;
            }
            if (playerState == state.hide)
            {
                // Hide drains the full bar over hideStaminaConsumption seconds, e.g. 10 drains 10
                // per second.
                curStamina -= maxStamina / hideStaminaConsumption * Time.deltaTime;
            }
        }
        if (playerState != state.sprint && playerState != state.hide)
        {
            // Recovery refills the full bar over staminaRecharge seconds, e.g. 5 gives 20 per
            // second.
            curStamina += maxStamina / staminaRecharge * Time.deltaTime;
        }
        // The threshold is a percentage of maxStamina: 20 starts fatigue at or below 20 stamina,
        // but only while neither sprinting nor hiding.
        if (curStamina <= maxStamina * 0.01 * fatigueThreshold && playerState != state.sprint && playerState != state.hide)
        {
            fatigueRecharge = true;
        }
        // At empty the state returns to normal, the stopwatch stops, the elapsed time is logged
        // the first time, and the Hidden tag is cleared.
        if (curStamina <= 0)
        {
            playerState = state.normal;
            sw.Stop();
            CheckMeOnce();
            player.tag = "Player";
        }
        curStamina = Mathf.Clamp(curStamina, 0, maxStamina);
    }

    private void StateChecker()
    {
        // Hide sets speed to zero and leaves the animator flags as they were; the other states set
        // the walk and crouch flags to match.
        switch (playerState)
        {
            case state.normal:
                speedMultiplier = defaultSpeed;
                anim.SetBool("walk", true);
                anim.SetBool("crouch", false);
                break;
            case state.hide:
                speedMultiplier = hideSpeed;
                break;
            case state.crouch:
                speedMultiplier = crouchSpeed;
                anim.SetBool("crouch", true);
                anim.SetBool("walk", false);
                break;
            case state.sprint:
                speedMultiplier = sprintSpeed;
                anim.SetBool("walk", true);
                anim.SetBool("crouch", false);
                break;
        }
    }
    public int thisScene = 1;
    /// <summary>
    /// Reloads by build index; SceneManagerLD calls this once its fade reaches full opacity.
    /// </summary>
    public void PlayerRespawn()
    {
        SceneManager.LoadScene(thisScene);
    }

    public void SetPlayerSpawnLocation(Vector3 newSpawnLoaction)
    {
        spawnLocation = newSpawnLoaction;
    }

    void PlayerInputDetection()
    {


        // Checkers to see if Player should hide or perform an action dependent on player activating X
        if (Input.GetButtonDown("Hide"))
        {
            // The button toggles, so one press enters hiding and the next leaves it.
            if (playerState != state.hide)
            {
                playerState = state.hide;
                player.tag = "Hidden";
            }
            else
            {
                playerState = state.normal;
                player.tag = "Player";
            }
        }

        // Crouch is checked before sprint, and sprint will not replace crouch, so holding both
        // keeps crouch.
        if (Input.GetButton("Crouch"))
        {
            if (playerState != state.hide)
            {
                playerState = state.crouch;
            }
        }
        if (!Input.GetButton("Crouch"))
        {
            if (playerState == state.crouch)
            {
                playerState = state.normal;
            }
        }

        if (Input.GetButton("Sprint"))
        {
            if (playerState != state.hide && playerState != state.crouch)
            {
                playerState = state.sprint;
            }
        }
        if (!Input.GetButton("Sprint"))
        {
            if (playerState == state.sprint)
            {
                playerState = state.normal;
            }
        }
    }

    private void PlayerMovement()
    {
        StateChecker();
        // Summed axis magnitudes, clamped to 0..1, scale the animation so light input plays it
        // slower and no input stops it.
        float val = Mathf.Abs(Input.GetAxis("Horizontal")) + Mathf.Abs(Input.GetAxis("Vertical"));
        anim.speed = speedMultiplier * Mathf.Clamp01(val);
        moveDirection = new Vector3(speedMultiplier * Input.GetAxis("Horizontal"), 0, speedMultiplier * Input.GetAxis("Vertical"));



        if (Input.GetAxis("Vertical") != 0 || Input.GetAxis("Horizontal") != 0)
        {
            // Clamping keeps diagonals from exceeding the state speed: speed 2 with both axes at 1
            // gives (2,0,2), length about 2.83, cut to 2. Vertical velocity is zeroed while
            // moving, and with no input velocity is left unchanged.
            playerRigidbody.velocity = Vector3.ClampMagnitude(moveDirection, speedMultiplier);
            // Faces a point offset from the player by the input along this object's forward and
            // right axes.
            player.transform.LookAt((Input.GetAxis("Vertical") * transform.forward) + (Input.GetAxis("Horizontal") * transform.right) + player.transform.position);
        }
        else
        {
            if (playerState == state.hide)
            {
                anim.speed = 0f;
            }
        }
    }
    void CheckMeOnce()
    {
        if (checkonce)
        {
            // Whole seconds since Start, rounded, e.g. 12600 ms logs 13 s; checkonce limits this
            // to the first time stamina empties.
            Debug.Log(Mathf.RoundToInt(sw.ElapsedMilliseconds/1000f)+" s");
            checkonce = false;
        }
    }
    private Animator anim;
    private Stopwatch sw;

    public void SetActive(bool active)
    {
        isActive = active;
    }

}
