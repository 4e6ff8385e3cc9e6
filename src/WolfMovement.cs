/*
 * Moves a wolf along a list of node transforms and lets it switch to chasing a player target. Each
 * frame while active, Update first calls enableGuard, then, if no patrol is running, starts either
 * followPath (walk to each node in turn) or guardPath (stand still and turn to face each node in
 * turn). The currentlyMoving flag links these parts: Update starts a patrol only while it is
 * false, and each patrol clears it after the last node, so the patrol repeats from node 0.
 * attackSheep stops the patrol and runs AttackWait, which chases the target at triple speed and
 * respawns the player when close. Touching a "Player"-tagged object also respawns that player.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class WolfMovement : MonoBehaviour
{

    public SceneManagerLD sceneManager;
    public List<Transform> nodeLocations;
    public Image ExclamationMark;
    playerController pControlScript;
    /// <summary>
    /// Saved in Start so that enableGuard can walk the wolf back here.
    /// </summary>
    private Vector3 startLocation;
    private Quaternion startRotation;
    public GameObject WolfNode;
    public float moveSpeed, turnSpeed;
    public bool startGuard = false;
    public bool isActive = false;
    public bool isGuard;
    /// <summary>
    /// True while a patrol coroutine runs; enableGuard and the patrols reset it to false so that
    /// Update starts the next one.
    /// </summary>
    private bool currentlyMoving;
    /// <summary>
    /// Index of the node being approached or faced; Update sets it to 0 before starting each
    /// patrol.
    /// </summary>
    private int targetIndex;
    private Vector3 targetDir;
    private Vector3 newDir;


    void Start()
    {
        ExclamationMark.enabled = false;
        startLocation = transform.position;
        startRotation = transform.rotation;
        // A wolf with no nodes stays inactive, so no patrol ever reads nodeLocations[0].
        if (nodeLocations != null && nodeLocations.Count > 0)
        {
            isActive = true;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (isActive == true)
        {
            // Runs before the mode check, so a wolf that has just reached its start point begins
            // guardPath on the same frame.
            enableGuard();
            if (isGuard == true)
            {
                if (currentlyMoving == false)
                {
                    currentlyMoving = true;
                    targetIndex = 0;
                    // The coroutine was started by its string name, so it must also be stopped by
                    // name; stopping first keeps only one copy running.
                    StopCoroutine("guardPath");
                    StartCoroutine("guardPath");

                }
            }
            else
            {
                if (currentlyMoving == false)
                {
                    currentlyMoving = true;
                    targetIndex = 0;
                    StopCoroutine("followPath");
                    StartCoroutine("followPath");

                }

            }

        }

    }

    public void attackSheep(Transform target){
        Debug.Log(target.name);
        if(isGuard== true){
           StopCoroutine("guardPath"); 
        }else{
           StopCoroutine("followPath");
        }
        

        StopCoroutine("AttackWait");
        // The string overload passes target as the coroutine's single argument.
        StartCoroutine("AttackWait", target);

       
    }
    IEnumerator AttackWait( Transform target ) {
        if(target.GetComponentInParent<playerController>() !=null){
            pControlScript = target.GetComponentInParent<playerController>();
            pControlScript.SetActive(false);
        }
        ExclamationMark.enabled = true;
        // Holds for 0.2 seconds with the exclamation mark shown before the chase begins.
        yield return new WaitForSeconds(.2f);
      
        while(true){
            targetDir = target.position - transform.position;
            // Turning and moving during the chase use three times the patrol speeds.
            newDir = Vector3.RotateTowards(transform.forward, targetDir, (turnSpeed*3) * Time.deltaTime, 0.0f);
            transform.rotation = Quaternion.LookRotation(newDir);
            transform.position = Vector3.MoveTowards(transform.position, target.position, (moveSpeed*3) * Time.deltaTime);
            // A distance under 2 units counts as a catch; the respawn call repeats on every frame
            // the wolf stays in range.
            if(Vector3.Distance(transform.position, target.position) < 2){
                Debug.Log("sheep Dead!");
                pControlScript.PlayerRespawn();
            }

            if(transform.position == target.position){
                  Debug.Log("sheep Attacked");
            }

            yield return null;
        }
   
    }

void enableGuard(){
        if(startGuard == true)
        {
            StopCoroutine("followPath");
            // Walks back to the start point at normal speed. MoveTowards never overshoots, so the
            // exact equality test below is eventually met.
            targetDir = startLocation - transform.position;
             newDir = Vector3.RotateTowards(transform.forward, targetDir, turnSpeed * Time.deltaTime, 0.0f);
             transform.rotation = Quaternion.LookRotation(newDir);
            transform.position = Vector3.MoveTowards(transform.position, startLocation, moveSpeed * Time.deltaTime);
           
            if(transform.position == startLocation )
            {
             targetDir = startLocation - transform.position;
             newDir = Vector3.RotateTowards(transform.forward, targetDir, turnSpeed * Time.deltaTime, 0.0f);
             transform.rotation = Quaternion.LookRotation(newDir);
                
                // With isGuard now true and currentlyMoving false, Update switches this wolf to
                // guardPath.
                startGuard = false;
                isGuard = true;
                currentlyMoving = false;
            }
           
        }
    }



    IEnumerator followPath(){
        // With 3 nodes, targetIndex rises to 1, then 2, then 3; at 3 the coroutine ends and clears
        // currentlyMoving.
        Vector3 currentTarget = nodeLocations[0].position;
        while(true){
            // Exact equality works because MoveTowards lands exactly on the target once it is
            // within one step.
            if(transform.position == currentTarget){
                targetIndex++;
                if(targetIndex >= nodeLocations.Count){
                   currentlyMoving = false;
                    yield break;
                }

                if(targetIndex > 0 || targetIndex < nodeLocations.Count){
                    currentTarget = nodeLocations[targetIndex].position;
                }
            }
            
             targetDir = currentTarget - transform.position;
             newDir = Vector3.RotateTowards(transform.forward, targetDir, turnSpeed * Time.deltaTime, 0.0f);
             transform.rotation = Quaternion.LookRotation(newDir);
            transform.position = Vector3.MoveTowards(transform.position, currentTarget, moveSpeed * Time.deltaTime);
          yield return null;
        }
    }

IEnumerator guardPath(){
        // The wolf stays in place and only rotates, at one eighth of turnSpeed, moving on to the
        // next node once IsFacingObject reports a match.
        Vector3 currentTarget = nodeLocations[0].position;
        targetDir = currentTarget - transform.position;
   

        while(true){
            if( IsFacingObject(currentTarget)){
                targetIndex++;
                if(targetIndex >= nodeLocations.Count){
                   currentlyMoving = false;
                    yield break;
                }

                if(targetIndex > 0 || targetIndex < nodeLocations.Count){
                    currentTarget = nodeLocations[targetIndex].position;
                }

            }
            
             targetDir = currentTarget - transform.position;
             newDir = Vector3.RotateTowards(transform.forward, targetDir, (turnSpeed/8) * Time.deltaTime, 0.0f);
             transform.rotation = Quaternion.LookRotation(newDir);
          yield return null;
        }
    }

    /// <summary>
    /// Both vectors have unit length, so their dot product is the cosine of the angle between them;
    /// 0.9 allows roughly 25.8 degrees.
    /// </summary>
    bool IsFacingObject(Vector3 target)
    {
        Vector3 forward = transform.forward;
        Vector3 toOther = (target - transform.position).normalized;

        // Compare angle between vectors
        if (Vector3.Dot(forward, toOther) < .9f){
              // not facing at all
            return false;
        }
       

        return true;
    }

    private void OnCollisionEnter(Collision collision) {

         // Looks up the controller in the parent objects only when AttackWait has not already
         // cached one.
         if(collision.gameObject.tag == "Player"){
            if(pControlScript == null){
                pControlScript = collision.gameObject.GetComponentInParent<playerController>();
            }
            if(pControlScript != null){
                pControlScript.PlayerRespawn();
            }
        }
        
        
    }

    private void OnDrawGizmos()
    {
        // Draws a unit cube in the scene view for each node, yellow for guard wolves and red for
        // walking ones.
        foreach (var node in nodeLocations)
        {
            if (isGuard)
            {
                Gizmos.color = Color.yellow;
            }
            else
            {
                Gizmos.color = Color.red;
            }
            Gizmos.DrawCube(node.position,Vector3.one);
        }
    }
    

}
