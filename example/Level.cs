/*
 * Builds scene 1 and the win screen for the engine's scene manager: Register gives SceneManager
 * one builder per scene index, and BuildLevel, run when scene 1 loads, creates the sheep, camera,
 * images, checkpoints, wolves, plate and door, box and hover platform and sets their fields
 * directly. The objects the start routine drives and prints are kept in static fields, and each
 * load of scene 1 overwrites them, so after a reload they point at the new build.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Builds the game's scenes as Unity would load them, with the Inspector values that the scenes
/// hold. Scene 0, the main menu, is no part of these scripts and loads empty.
/// </summary>
public static class Level
{
    public static playerController player;
    public static SceneManagerLD sceneManager;
    public static GameObject body, playerCamera, thorns, box;
    public static Image stamFill, fader;
    public static List<WolfMovement> wolves = new List<WolfMovement>();
    public static testHover hover;

    public static void Register()
    {
        SceneManager.Register(1, BuildLevel);
        SceneManager.Register(2, () => new GameObject("winscreen").AddComponent<winscreenscript>());
    }

    /// <summary>
    /// Sets the position before the parent; the stub Transform's parent setter keeps the world
    /// position, so the given position stays in world space under any parent, and a null parent
    /// leaves the object at the root.
    /// </summary>
    static GameObject Make(string name, Vector3 position, GameObject parent = null)
    {
        GameObject made = new GameObject(name);
        made.transform.position = position;
        made.transform.parent = parent?.transform;
        return made;
    }

    /// <summary>
    /// Size is the box's full extent, centred on the holder's position; a trigger gets OnTrigger
    /// messages from the physics step, a solid box OnCollisionEnter.
    /// </summary>
    static BoxCollider AddBox(GameObject holder, Vector3 size, bool isTrigger = false)
    {
        BoxCollider box = holder.AddComponent<BoxCollider>();
        box.size = size;
        box.isTrigger = isTrigger;
        return box;
    }

    /// <summary>Scene 1: the sheep, two wolves, checkpoints, plate and door, box and hover platform.</summary>
    static void BuildLevel()
    {
        GameObject root = Make("sheepController", Vector3.zero);
        player = root.AddComponent<playerController>();
        body = Make("player", Vector3.zero, root);
        // The pressure plate reacts only to colliders on objects tagged Player or moveable, so the
        // tag must sit on the body, which carries the collider.
        body.tag = "Player";
        body.AddComponent<Rigidbody>();
        AddBox(body, Vector3.one);
        player.player = body;
        player.sheep = Make("sheep", Vector3.zero, body);
        player.sheep.AddComponent<Animator>();
        player.standardSheep = Make("standardSheep", Vector3.zero, player.sheep);
        player.hidingSheep = Make("hidingSheep", Vector3.zero, player.sheep);
        playerCamera = Make("Main Camera", Vector3.zero);
        playerCamera.AddComponent<Camera>();
        player.playerCamera = playerCamera;
        stamFill = Make("staminaFill", Vector3.zero).AddComponent<Image>();
        fader = Make("fader", Vector3.zero).AddComponent<Image>();
        player.stamFill = stamFill;
        player.FadeOut = fader;
        player.speedMultiplier = 5;
        player.sprintMultiplier = 2;
        player.crouchMultipler = 0.5f;
        player.curStamina = 100;
        player.staminaLasts = 4;
        player.staminaRecharge = 8;
        player.fatigueThreshold = 20;
        player.hideStaminaConsumption = 10;
        player.smoothSpeed = 0.1f;
        player.smoothSpeedAccel = 1.1f;
        player.topDownPosOffSet = new Vector3(0, 15, -5);
        player.topDownRot = new Vector3(70, 0, 0);

        sceneManager = root.AddComponent<SceneManagerLD>();
        sceneManager.screenFader = fader;
        sceneManager.Checkpoints.Add(Make("checkpoint1", new Vector3(0, 0, 10)));
        sceneManager.Checkpoints.Add(Make("checkpoint2", new Vector3(20, 0, 20)));

        // Drops wolves from an earlier build of the scene before adding, so the attack event
        // reaches only the current scene's wolves.
        wolves.Clear();
        AddWolf("patrolWolf", false, new Vector3(-15, 0, 10), new Vector3(-15, 0, 10), new Vector3(-15, 0, 20), new Vector3(-5, 0, 20));
        AddWolf("guardWolf", true, new Vector3(15, 0, 0), new Vector3(15, 0, 5), new Vector3(20, 0, 0));

        GameObject plate = Make("pressurePlate", new Vector3(0, 0, -5));
        plate.AddComponent<pressurePlate>();
        AddBox(plate, new Vector3(2, 1, 2), true);
        // The door is a child of the plate because the plate finds it with GetComponentInChildren
        // in its Start; the thorns, a child of the door, hold the collider whose enabled flag the
        // status reports as closed or open.
        thorndoorscript door = Make("thornDoor", new Vector3(0, 0, -12), plate).AddComponent<thorndoorscript>();
        thorns = Make("thorns", new Vector3(0, 0, -12), door.gameObject);
        AddBox(thorns, new Vector3(4, 2, 1));
        door.plantCollider = thorns;

        // The box falls as gravity would drop it off its ledge; its resting place is a trigger.
        box = Make("box", new Vector3(8, 0, -5));
        box.tag = "moveable";
        AddBox(box, Vector3.one);
        box.AddComponent<Rigidbody>().velocity = new Vector3(0, -2, 0);
        // Placed at the box's start, so this trigger overlaps the box from the first physics step.
        GameObject restingPlace = Make("boxSpawn", new Vector3(8, 0, -5));
        AddBox(restingPlace, Vector3.one, true);
        spawnObj spawn = restingPlace.AddComponent<spawnObj>();
        spawn.obj = box;
        spawn.player = body.transform;
        spawn.fallLength = -5;

        // The hover platform's ray sees layer 10 alone: the sheep and the ground below the platform.
        body.layer = 10;
        GameObject ground = Make("ground", new Vector3(-8, -1, -5));
        // The ground box spans x -10 to -6, y -1.5 to -0.5 and z -7 to -3, straight under the
        // platform at (-8, 2, -5).
        ground.layer = 10;
        AddBox(ground, new Vector3(4, 1, 4));
        hover = Make("hoverPlatform", new Vector3(-8, 2, -5)).AddComponent<testHover>();
        hover.HeightMin = 1;
        hover.HeightMax = 4;
        hover.MoveDown = true;
    }

    /// <summary>
    /// Places a wolf at start with a unit box and an image one unit above it that moves with it;
    /// each node becomes a root object at its own world position. It reads sceneManager, so it must
    /// run after the scene manager is made.
    /// </summary>
    static void AddWolf(string name, bool startGuard, Vector3 start, params Vector3[] nodes)
    {
        GameObject wolfObject = Make(name, start);
        AddBox(wolfObject, Vector3.one);
        WolfMovement wolf = wolfObject.AddComponent<WolfMovement>();
        wolf.sceneManager = sceneManager;
        wolf.ExclamationMark = Make("exclamationMark", start + Vector3.up, wolfObject).AddComponent<Image>();
        wolf.nodeLocations = new List<Transform>();
        foreach (Vector3 node in nodes)
        {
            wolf.nodeLocations.Add(Make(name + "Node", node).transform);
        }
        wolf.moveSpeed = 3;
        wolf.turnSpeed = 3;
        wolf.startGuard = startGuard;
        wolves.Add(wolf);
    }
}
