/*
 * Moves and turns a character driven by a NavMeshAgent. MoveTo(Transform), LookAt and RotateTo
 * each stop any running move or turn coroutine and halt the agent before starting their own, so at
 * most one of these coroutines runs at a time. moveToLoop waits until the character reaches a
 * Transform and then turns to match its rotation; rotateToLoop only turns. Both turn loops set the
 * rotating animator flags and switch off agent.updateRotation while they run. Update does nothing
 * while the GameplayManager is paused. Otherwise it scales the character by height for the current
 * level, puts the shadow on the ground, feeds agent speed to the animator and snaps to the end of
 * the path on arrival.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Walking : MonoBehaviour
{
    public string ShadowObjectName;

    private GameplayManager gameplayManager;

    public NavMeshAgent agent;
    /// <summary>
    /// The agent uses acceleration while it is farther than closeEnoughMeters from the end of the
    /// path; within that distance, Update switches to deceleration.
    /// </summary>
    public float acceleration = 50f;
    public float deceleration = 1000f;

    public Animator animator;
    public float closeEnoughMeters = 0.1f;

    /// <summary>
    /// Handles kept so a new command can stop the running coroutine; they are not cleared when a
    /// coroutine ends by itself.
    /// </summary>
    private Coroutine _rotateToLoopCoroutine = null;
    private Coroutine _moveToLoopCoroutine = null;

    public Transform shadow;

    /// <summary>
    /// Per-level pairs indexed by gameplayManager.currentLevel: x is a world Y position and y is
    /// the uniform scale at that height. HieghestY gives one end of the range and LowestY the
    /// other.
    /// </summary>
    public Vector2[] HieghestY;
    public Vector2[] LowestY;

    /// <summary>
    /// Shared by both turn coroutines; each one resets it to 0 when it begins.
    /// </summary>
    private float normalizedRotationTime = 0;

    void Start()
    {
        this.OnDeserialize();
    }

    /// <summary>
    /// Needs an object named GameplayManager in the scene. A non-empty ShadowObjectName must name
    /// an existing object, because Find would return null and reading .transform would throw.
    /// </summary>
    void OnDeserialize()
    {
        this.gameplayManager = GameObject.Find("GameplayManager").GetComponent<GameplayManager>();

        if (this.ShadowObjectName.Length > 0)
        {
            this.shadow = GameObject.Find(this.ShadowObjectName).transform;
        }

        // An object named Borodach_prefab starts out facing 180 degrees around Y.
        if (this.name == "Borodach_prefab")
        {
            RotationToTarget(Quaternion.Euler(new Vector3(0, 180, 0)));
        }
    }

    public void LookAt(Transform target)
    {
        if (this._moveToLoopCoroutine != null)
        {
            this.StopCoroutine(this._moveToLoopCoroutine);
        }

        if (this._rotateToLoopCoroutine != null)
        {
            this.StopCoroutine(this._rotateToLoopCoroutine);
        }
        this.Stop();

        // The temporary object copies this pose, looks at the target, and then keeps only its yaw,
        // so the turn stays level even for a target above or below. The helper can be destroyed
        // right away because the Quaternion struct has already been copied into the coroutine
        // argument.
        GameObject helper = new GameObject();

        helper.transform.position = this.transform.position;
        helper.transform.rotation = this.transform.rotation;
        helper.transform.LookAt(target);
        helper.transform.rotation = Quaternion.Euler(new Vector3(0, helper.transform.rotation.eulerAngles.y, 0));

        this._rotateToLoopCoroutine = this.StartCoroutine(this.rotateToLoop(helper.transform.rotation));
        Destroy(helper);
    }

    public void RotateTo(Quaternion rotation)
    {
        if (this._moveToLoopCoroutine != null)
        {
            this.StopCoroutine(this._moveToLoopCoroutine);
        }

        if (this._rotateToLoopCoroutine != null)
        {
            this.StopCoroutine(this._rotateToLoopCoroutine);
        }
        this.Stop();

        this._rotateToLoopCoroutine = this.StartCoroutine(this.rotateToLoop(rotation));
    }

    public bool MoveTo(Transform destination)
    {
        this.animator.SetBool("sp_idle", false);
        if (this._moveToLoopCoroutine != null)
        {
            this.StopCoroutine(this._moveToLoopCoroutine);
        }

        if (this._rotateToLoopCoroutine != null)
        {
            this.StopCoroutine(this._rotateToLoopCoroutine);
        }

        this.animator.SetBool("sp_idle", false);

        this.Stop();
        // The path is set here, and the coroutine then waits for arrival and turns to
        // destination.rotation. The method returns true even when no path could be computed.
        this.MoveTo(destination.position);

        this._moveToLoopCoroutine = this.StartCoroutine(this.moveToLoop(destination));

        return true;
    }

    public bool MoveTo(Vector3 destination)
    {
        this.animator.SetBool("sp_idle", false);

        // With the agent disabled, the method reports success without moving. Otherwise it returns
        // true only if CalculatePath finds a path, after which the old path is cleared and
        // SetDestination is called.
        if (!this.agent.enabled)
        {
            return true;
        }
        if (this.agent.CalculatePath(destination, this.agent.path))
        {
            this.agent.ResetPath();
            this.agent.SetDestination(destination);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Speed is zeroed only when asked. The agent is halted and its path cleared only if it exists,
    /// is enabled and this component is active and enabled. The rotating flags are cleared in every
    /// case.
    /// </summary>
    public void Stop(bool resetSpeed = false)
    {
        if (resetSpeed)
        {
            this.animator.SetFloat("speed", 0);
        }

        if (this.agent != null && this.agent.enabled && this.isActiveAndEnabled)
        {
            this.agent.Stop();
            this.agent.ResetPath();
            this.agent.updateRotation = true;
        }

        this.animator.SetBool("rotating", false);
        this.animator.SetBool("rotating_left", false);
    }

    public void RotationFrame(Quaternion from, Quaternion rotation, float normalizedRotation)
    {
        this.transform.rotation = Quaternion.Slerp(from, rotation, normalizedRotation);
    }

    public void RotationToTarget(Quaternion rotation)
    {
        this.animator.SetBool("sp_idle", false);

        // Snaps instantly. With the agent enabled, updateRotation is switched off around the
        // assignment and left true afterwards, even if a turn coroutine had switched it off.
        if (!this.agent.enabled)
        {
            this.transform.rotation = rotation;
            return;
        }
        this.agent.updateRotation = false;
        this.transform.rotation = rotation;
        this.agent.updateRotation = true;
    }

    void Update()
    {
        // Looks up the manager again on any frame where it is missing, and throws if no
        // GameplayManager object exists.
        if(this.gameplayManager == null)
        {
            this.gameplayManager = GameObject.Find("GameplayManager").GetComponent<GameplayManager>();
        }
        if (this.gameplayManager.currentControl == ControlTypes.Pause)
        {
            return;
        }


        // When both arrays are non-empty, each must have an entry for currentLevel, or indexing
        // throws.
        if (this.HieghestY.Length > 0 && this.LowestY.Length > 0)
        {
            // factor is how far the current Y lies from the highest point toward the lowest, and
            // Lerp clamps it to 0..1. Example: highest (5, 0.8), lowest (1, 1.2) and y = 3 give
            // (3-5)/(1-5) = 0.5, so the scale is 1.0.
            float factor = (this.transform.position.y - this.HieghestY[gameplayManager.currentLevel].x) / (this.LowestY[gameplayManager.currentLevel].x - this.HieghestY[gameplayManager.currentLevel].x);
            float newScale = Mathf.Lerp(this.HieghestY[gameplayManager.currentLevel].y, this.LowestY[gameplayManager.currentLevel].y, factor);
            this.transform.localScale = new Vector3(newScale, newScale, newScale);

            if (this.shadow != null)
            {
                this.shadow.localScale = this.transform.localScale;
            }
        }

        // Casts 2 units straight down from 1 unit above the pivot with layer mask 2048, and moves
        // the shadow only onto a hit tagged Ground.
        Ray ray = new Ray(this.transform.position + new Vector3(0, 1, 0), Vector3.down);
        RaycastHit hit;
        if (this.shadow != null && Physics.Raycast(ray, out hit, 2f, 2048))
        {
            if (hit.transform.tag == "Ground")
            {
                this.shadow.position = hit.point;
            }
        }

        if (!agent.enabled)
        {
            return;
        }

        this.animator.SetFloat("speed", this.agent.velocity.magnitude);

        // Within 0.4 of the end, once the path is gone or the agent has stopped, the character
        // snaps to pathEndPosition and the path is cleared so it lands exactly.
        if (!agent.pathPending && agent.remainingDistance <= 0.4f)
        {
            if (!agent.hasPath || agent.velocity.sqrMagnitude == 0f)
            {
                this.transform.position = agent.pathEndPosition;
                this.agent.ResetPath();
            }
        }

        if (this.agent && this.agent.hasPath)
        {
            // Example with the defaults: 0.05 remaining is under 0.1, so acceleration becomes
            // 1000; 2 remaining gives 50.
            this.agent.acceleration = (this.agent.remainingDistance < this.closeEnoughMeters) ? this.deceleration : this.acceleration;
        }
    }

    /// <summary>
    /// Checks once per frame until the squared distance to destination drops below 0.05 (about 0.22
    /// units), then turns to its rotation. If the destination is never reached, it waits until it
    /// is stopped.
    /// </summary>
    private IEnumerator moveToLoop(Transform destination)
    {
        bool bDestinationReach = false;

        this.normalizedRotationTime = 0;

        while (!bDestinationReach)
        {
            if ((this.transform.position - destination.position).sqrMagnitude < 0.05f)
            {
                bDestinationReach = true;
            }
            yield return null;
        }
        bDestinationReach = false;

        this.agent.updateRotation = false;

        // A negative DeltaAngle from current yaw to target yaw selects rotating, anything else
        // selects rotating_left. Example: turning from yaw 90 to 30 gives -60, so rotating.
        string animName = Mathf.DeltaAngle(this.transform.rotation.eulerAngles.y, destination.rotation.eulerAngles.y) < 0 ? "rotating" : "rotating_left";
        this.animator.SetBool(animName, true);

        this.normalizedRotationTime = 0;
        while (!bDestinationReach)
        {
            float angle = Quaternion.Angle(this.transform.rotation, destination.rotation);

            // Turn speed is 200 degrees per second, and each frame slerps by deltaTime over the
            // remaining time, capped at 1. Example: 100 degrees left needs 0.5 s, so at deltaTime
            // 0.02 the step covers 0.04 of the rest. A zero angle gives infinity, which the cap
            // turns into 1.
            float timeToComplete = angle / 200;

            this.normalizedRotationTime = Mathf.Min(1, Time.deltaTime / timeToComplete);

            this.RotationFrame(this.transform.rotation, destination.rotation, this.normalizedRotationTime);

            // Within 1 degree of yaw, the character snaps exactly, clears the animator flag and
            // hands rotation back to the agent.
            if (Mathf.Abs(Mathf.DeltaAngle(this.transform.rotation.eulerAngles.y, destination.rotation.eulerAngles.y)) <= 1)
            {
                this.RotationToTarget(destination.rotation);
                bDestinationReach = true;

                if (this.animator != null)
                {
                    this.animator.SetBool(animName, false);
                }

                this.agent.updateRotation = true;
            }
            yield return null;
        }
    }

    /// <summary>
    /// Performs the same turn as the second half of moveToLoop, without the wait. When the
    /// remaining angle is 0, the previous step fraction is kept (0 at first), and the 1-degree yaw
    /// check ends the loop.
    /// </summary>
    private IEnumerator rotateToLoop(Quaternion rotation)
    {
        bool bDestinationReach = false;

        this.normalizedRotationTime = 0;
        bDestinationReach = false;

        this.agent.updateRotation = false;

        string animName = Mathf.DeltaAngle(this.transform.rotation.eulerAngles.y, rotation.eulerAngles.y) < 0 ? "rotating" : "rotating_left";
        this.animator.SetBool("sp_idle", false);
        this.animator.SetBool(animName, true);
        this.normalizedRotationTime = 0;

        float angle = 0;
        float timeToComplete = 0;

        while (!bDestinationReach)
        {
            angle = Quaternion.Angle(this.transform.rotation, rotation);

            timeToComplete = angle / 200;

            if (timeToComplete != 0)
            {
                this.normalizedRotationTime = Mathf.Min(1, Time.deltaTime / timeToComplete);
            }

            this.RotationFrame(this.transform.rotation, rotation, this.normalizedRotationTime);

            if (Mathf.Abs(Mathf.DeltaAngle(this.transform.rotation.eulerAngles.y, rotation.eulerAngles.y)) <= 1)
            {
                this.RotationToTarget(rotation);
                bDestinationReach = true;

                if (this.animator != null)
                {
                    this.animator.SetBool(animName, false);
                }

                this.agent.updateRotation = true;
            }

            yield return null;
        }
    }
}
