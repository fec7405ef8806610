/*
 * Drives one claw through a state machine. A credit moves it from Inactive to Active. It then
 * glides onto a spline track and cycles along it until a catch is requested. After that it pauses,
 * drops, closes on prizes, returns to a release point, opens, and hands the captured prizes to the
 * table. Each state's entry hook starts the next step through a coroutine or a delayed Timer that
 * calls SetState again, so one play chains itself once started. Update does per-frame work only
 * while Cycling. Captured prizes are parented to grabPoint and listed in capturedPrizes until
 * Evaluate is left.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


/// <summary>
/// This script controls the movement, lowering, grabbing and return of the catcher claw.
/// </summary>
public class CatcherClaw : MonoBehaviour
{
    /// <summary>
    /// States in the order one play walks through them. Evaluate's entry hook starts no timer, so
    /// leaving it depends on an outside SetState call.
    /// </summary>
    public enum ClawState : byte {
        Inactive,
        Active,
        Cycling,
        Descending,
        Grab,
        Return,
        Release,
        Evaluate
    }
    const float moveSpeed = 1f;
    const float speedFactor = 1f;
    const float dropSpeed = 1f;
    const float inputControl = 0.4f;
    const float returnTime = 5f;

    #region Variables

    // Object references.
    public CatcherTable table;
    public Transform startPoint;
    public Transform grabPoint;
    public Transform releasePoint;
    public Renderer shadowRenderer;
    public AnimationCurve movementCurve;
    public Vector3 lastPosition;
    bool inputValid = false; // Whether the player has given input recently.
    float inputTimer = 0f; // The time since the last input. Stops player from being too... rapid with controls.
    float countProgress; // The progress along the movement curve.
    float moveX; // The amount of movement relative to the cycle's time.
    /// <summary>
    /// Fraction of the track per spline point, set in Awake as 1 divided by the point count. With 4
    /// points it is 0.25, which scales the claw's speed in normalised track units per second.
    /// </summary>
    float countSeparation;
    float startTime; // The random point of the track the claw starts at.
    /// <summary>
    /// Sign of travel along the track, +1 or -1; only the steering input in UpdateControl changes
    /// it.
    /// </summary>
    float dir = 1f;
    bool movementReversed = false;
    /// <summary>
    /// When true, cycleTime wraps from past 1 back to 0 and from below 0 up to 1, so the claw
    /// circles the track.
    /// </summary>
    bool loopCycle = true;
    /// <summary>
    /// Set by SetCatch and cleared on entering Cycling; while it is set, UpdateCycling decelerates
    /// the claw and then drops it.
    /// </summary>
    bool catchRequested = false;
    /// <summary>
    /// True only during the 0.05 s window opened by SetGrabActive, when trigger contacts attach
    /// prizes.
    /// </summary>
    bool grabbing = false;
    /// <summary>
    /// Starts true and is cleared after the first voice line, so the random line plays at most once
    /// per claw instance.
    /// </summary>
    bool dawdling = true;
    Animator anim;
    /// <summary>
    /// Normalised position along the spline, from 0 to 1, passed to spline.Evaluate.
    /// </summary>
    public float cycleTime;
    public QuadraticSpline spline;
    ClawState m_state;

    #endregion

    #region Caught Prizes
    /// <summary>
    /// AttachPrize adds prizes here and rejects duplicates; the list survives Release and is
    /// cleared only when leaving Evaluate.
    /// </summary>
    public List<CatcherPrize> capturedPrizes = new List<CatcherPrize>();
    #endregion

    public int SplinePointsCount {
        get { return spline.splinePoints.Length; }
    }

    #region Internals
    void Awake() {
        // The shadow starts invisible; MoveToSpline fades it in and entering Return clears it
        // again.
        shadowRenderer.material.color = Color.clear;
        anim = this.GetComponentInChildren<Animator>();
        transform.position = startPoint.position;
        // Requires at least one spline point; with zero points this float division gives infinity.
        countSeparation = 1f / SplinePointsCount;
    }

    void Update() {
        switch (m_state) {
            case ClawState.Inactive:
                break;
            case ClawState.Active:
                break;
            case ClawState.Cycling:
                UpdateCycling();
                break;
            case ClawState.Descending:
                break;
            case ClawState.Grab:
                break;
            case ClawState.Release:
                break;
            case ClawState.Return:
                break;
        }
    }
    #endregion

    #region State Control
    /// <summary>
    /// Always runs the old state's exit hook before the new state's entry hook. That way the random
    /// startTime chosen on leaving Inactive exists before entering Active uses it.
    /// </summary>
    public void SetState(ClawState state) {
        OnExitState(m_state);
        m_state = state;
        OnEnterState(m_state);
    }

    void OnEnterState(ClawState state) {
        switch (state) {
            case ClawState.Inactive:
                // Inactive ends each play: the token counter resets and the button dialog is
                // re-armed after 1 s. Once prizesCaught reaches numberOfPrizes, control is
                // disabled and the level ends after a 2 s fade.
                table.ResetTokenCounter();
                // Start listening to the button
                Timer.CreateTimer(1f, delegate {
                    table.RunButtonDialog();
                });

                // Check if all prizes caught.
                if (table.prizesCaught >= table.numberOfPrizes) {
                    // Started ideal end sequence.
                    GameObject.Find("_CatcherController").GetComponent<CatcherController>().canControl = false;
                    Color fadeTo = Color.white;
                    fadeTo.a = 0f;
                    ScreenFader.FadeScreen(fadeTo, 2f, delegate {
                        GameInfo.LevelEnd();
                    });
                }
                break;
            case ClawState.Active:
                // Active only records the position, starts music and launches MoveToSpline, which
                // switches to Cycling after about one second.
                table.Reset();
                lastPosition = transform.position;
                MusicPlayer.PlayMusic(table.stageMusic, 0f);
                // The voice plays only on this instance's first play and only while catcherLevel
                // is below 5. Integer Random.Range excludes its upper bound, so rnd is 0, 1 or 2.
                if (dawdling && table.catcherLevel < 5) {
                    int rnd = Random.Range(0, 3);
                    switch (rnd) {
                        case 0: SoundPlayer.PlayVoice("Momo/Momo_07_A", 0f); break;
                        case 1: SoundPlayer.PlayVoice("Momo/Momo_07_B", 0f); break;
                        case 2: SoundPlayer.PlayVoice("Momo/Momo_16", 0f); break;
                        default: break;
                    }
                    dawdling = false;
                }
                StartCoroutine(MoveToSpline());
                break;
            case ClawState.Cycling:
                // Resetting countProgress makes every cycle accelerate from rest. Clearing
                // catchRequested keeps an old request from dropping the claw at once.
                catchRequested = false;
                countProgress = 0f;
                inputValid = true;
                SoundPlayer.PlaySound("MomoCatcher_Servo_StartLoop");
                SoundPlayer.PlaySound("MomoCatcher_Servo_Loop", true);
                // Start cycling the thing, from beginning.
                break;
            case ClawState.Descending:
                lastPosition = transform.position;
                StartCoroutine(DropClaw());
                break;
            case ClawState.Grab:
                Grab();
                // Grab closes the claw at once and opens the contact window 0.2 s later. The
                // window closes 0.05 s after that and the rise starts; the rise runs 1.5 s,
                // finishing near 1.75 s, before this 2.8 s timer starts the return.
                Timer.CreateTimer(2.8f, delegate {
                    SetState(ClawState.Return);
                });
                break;
            case ClawState.Release:
                Release();
                // DetachPrizes unparents the prizes but leaves capturedPrizes intact, so Evaluate,
                // 1 s later, still receives every prize grabbed this play.
                Timer.CreateTimer(1f, delegate {
                    SetState(ClawState.Evaluate);
                });
                break;
            case ClawState.Return:
                shadowRenderer.material.color = Color.clear;
                // Captured after the rise, so the return lerp starts from wherever the claw ended
                // up.
                lastPosition = transform.position;
                StartCoroutine(ReturnClaw());
                break;
            case ClawState.Evaluate:
                table.EvaluatePrizes(getPrizeData());
                break;
        }
    }

    void OnExitState(ClawState state) {
        switch (state) {
            case ClawState.Inactive:
                // The same value sets both the MoveToSpline target and the starting cycleTime,
                // keeping the glide-in and the cycling continuous.
                startTime = Random.Range(0f, 0.75f); // Randomise where the claw should move to in the beginning.
                cycleTime = startTime;
                break;
            case ClawState.Active:
                break;
            case ClawState.Grab:
                break;
            case ClawState.Release:
                break;
            case ClawState.Return:
                break;
            case ClawState.Evaluate:
                // Clearing here rather than on Release is what keeps the list available to
                // EvaluatePrizes.
                capturedPrizes.Clear();
                break;
            default:
                break;
        }
    }

    public bool InState(ClawState stateCheck) {
        return m_state == stateCheck ? true : false;
    }
    #endregion

    #region Movement
    /// <summary>
    /// Move to the starting point on the track.
    /// </summary>
    /// <returns></returns>
    IEnumerator MoveToSpline() {
        // Lerps from startPoint to the track point over about one second while fading the shadow
        // in. Lerp clamps t, so the last frame lands exactly on newPos.
        float f = 0f;
        // Determine start position.
        Vector3 newPos = GetPositionAtTime(startTime);
        // Sound
        SoundPlayer.PlaySound("MomoCatcher_Servo_FirstMove");
        while (f < 1f) {
            f += Time.deltaTime;
            transform.position = Vector3.Lerp(startPoint.position, newPos, f / 1f);
            shadowRenderer.material.color = Color.Lerp(Color.clear, Color.white, f / 1f);
            yield return null;
        }
        // Cycling begins at startTime because cycleTime was set to it when leaving Inactive.
        SetState(ClawState.Cycling);
    }

    /// <summary>
    /// Updates the position of the claw along the patrol curve depending on cycle time.
    /// </summary>
    void UpdateCycling() {
        // countProgress ramps up at one unit per second to 1 while free, and down to 0 after a
        // catch request. movementCurve maps it to a speed factor.
        if (!catchRequested) { // Speed up along the curve.
            countProgress = Mathf.Clamp(countProgress + Time.deltaTime, 0f, 1f);
        } else if (catchRequested) { // Catch requested. Slow down.
            countProgress = Mathf.Clamp(countProgress - Time.deltaTime, 0f, 1f);
        }

        // Example with 4 spline points, a curve value of 1 and dir 1: moveX is 0.25, so cycleTime
        // grows by 0.25 per second and one lap takes 4 s.
        moveX = movementCurve.Evaluate(countProgress) * countSeparation * dir;
        cycleTime += Time.deltaTime * moveX;
        transform.position = GetPositionAtTime(cycleTime);
        // Fix up cycle time
        if (cycleTime < 0f && loopCycle) { cycleTime = 1f; }
        if (cycleTime > 1f && loopCycle) { cycleTime = 0f; }

        // Check if state should switch.
        if (catchRequested && moveX == 0f) {
            SetState(ClawState.Descending);
        }
    }

    /// <summary>
    /// Control the claw using input.
    /// </summary>
    void UpdateControl() {
        // Left sets dir to +1 and Right to -1. Each is accepted only while moveX isn't already
        // past 0.005 the other way. Releasing both for over 0.01 s marks input invalid and sets
        // countProgress to 1, from which the speed decays.
        if ((cInput.GetButton("Left1") || cInput.GetButton("Left2")) && moveX >= -0.005) {
            inputTimer = 0f;
            inputValid = true;
            dir = 1f;
        } else if ((cInput.GetButton("Right1") || cInput.GetButton("Right2")) && moveX <= 0.005) {
            inputTimer = 0f;
            inputValid = true;
            dir = -1f;
        } else {
            inputTimer += Time.deltaTime;
            // After a short while.
            if (inputTimer > 0.01f && inputValid) {
                inputValid = false;
                countProgress = 1f;
            }
        }

        if (Mathf.Abs(dir) > 0f && inputValid) {
            countProgress = Mathf.Clamp(countProgress + Time.deltaTime / 2, 0f, 1f);
            // While a direction is held, speed eases toward countSeparation times dir at half the
            // Cycling rate, reaching full 2 s after starting from 0.
            moveX = Mathf.Lerp(0f, countSeparation * dir, movementCurve.Evaluate(countProgress));
        } else if (!inputValid) { // Return to the initial.
            countProgress = Mathf.Clamp(countProgress - Time.deltaTime / 2, 0, 1f);
            // Without input, moveX is scaled by the falling curve value each frame, so it shrinks
            // from its current value toward zero.
            moveX = Mathf.Lerp(0f, moveX, movementCurve.Evaluate(countProgress));
        }

        cycleTime += Time.deltaTime * moveX;
        transform.position = GetPositionAtTime(cycleTime);
        // Fix up cycle time
        if (cycleTime < 0f && loopCycle) { cycleTime = 1f; }
        if (cycleTime > 1f && loopCycle) { cycleTime = 0f; }
    }

    /// <summary>
    /// Controls the lowering of the claw over the transform.
    /// </summary>
    /// <returns></returns>
    IEnumerator DropClaw() {
        // Select a random count.
        float holdTime = Random.Range(0.6f, 1.2f);
        float countTime = 0f;
        // Holds the claw still for the random 0.6 to 1.2 s before the drop sound plays.
        while (countTime < holdTime) {
            countTime += Time.deltaTime;
            yield return null;
        }
        countTime = 0f;
        SoundPlayer.PlaySound("MomoCatcher_DropDown");
        // Lowers at dropSpeed units per second until y is at or below 1.4, so the stop height is
        // fixed in world space. The last step can pass it by up to one frame's movement.
        while (transform.position.y > 1.4f) {
            transform.setY(transform.position.y - dropSpeed * Time.deltaTime);
            yield return null;
        }
        SetState(ClawState.Grab);
    }
    #endregion

    #region Movement Utility
    /// <summary>
    /// Locates the position of the claw at whatever time it is.
    /// </summary>
    /// <param name="atTime">The normalised time to get position at.</param>
    /// <returns></returns>
    public Vector3 GetPositionAtTime(float atTime) {
        // Also writes transform.position, so every call moves the claw as well as returning the
        // point.
        Vector3 lerpPoint = spline.Evaluate(atTime);
        transform.position = lerpPoint;
        return lerpPoint;
    }
    #endregion

    #region Claw Initiatives
    /// <summary>
    /// Controls the return of the claw.
    /// </summary>
    /// <returns></returns>
    IEnumerator ReturnClaw() {
        float f = 0f;
        // Return sound
        SoundPlayer.PlaySound("MomoCatcher_Servo_ReturntoCenter");
        while (f < 1f) {
            f += Time.deltaTime;
            // Lerps from the position captured on entering Return to releasePoint over about one
            // second, fading the shadow out.
            transform.position = Vector3.Lerp(lastPosition, releasePoint.position, f / 1f);
            shadowRenderer.material.color = Color.Lerp(Color.white, Color.clear, f / 1f);
            yield return null;
        }
        SetState(ClawState.Release);
        yield return null;
    }

    /// <summary>
    /// Closes the claws on top of lowered item, and sets up for attachment.
    /// </summary>
    void Grab() {
        // The contact window opens 0.2 s after the close animation starts.
        Timer.CreateTimer(0.2f, delegate {
            SetGrabActive(true);
        });
        anim.SetBool("ClawClose", true);
    }

    /// <summary>
    /// Raises the claw to it's initial position.
    /// </summary>
    void Rise() {
        StartCoroutine(DoRise());
    }

    /// <summary>
    /// Controls the rising being used in coroutine form.
    /// </summary>
    /// <returns></returns>
    IEnumerator DoRise() {
        // Raises the claw from its current position at dropSpeed per second for 1.5 s; with
        // dropSpeed 1 that is 1.5 units.
        var pos = transform.position;
        float f = 0f;
        while (f < 1.5f) {
            f += Time.deltaTime;
            pos.y += dropSpeed * Time.deltaTime;
            transform.position = pos;
            yield return null;
        }
        yield return null;
    }

    /// <summary>
    /// Controls whether the grab check is active, when the claw is closing.
    /// </summary>
    /// <param name="active"></param>
    public void SetGrabActive(bool active) {
        // After 0.05 s grabbing is always set back to false and the rise begins, whatever value
        // was passed in, so only prizes touching the claw during that window are carried.
        grabbing = active;
        Timer.CreateTimer(0.05f, delegate {
            grabbing = false;
            Rise();
        });
    }

    void Release() {
        anim.SetBool("ClawClose", false);
        anim.SetBool("ClawOpen", true);
        SoundPlayer.PlaySound("MomoCatcher_Servo_Release");
        DetachPrizes();
        // The open flag is cleared after 1.5 s so the animator can leave the open pose.
        Timer.CreateTimer(1.5f, delegate {
            anim.SetBool("ClawOpen", false);
        });
    }
    #endregion

    #region Object Control
    void AttachPrize(Transform grabbedObject) {
        // Skips objects without a CatcherPrize and prizes already captured, so repeated
        // OnTriggerStay calls add each prize once.
        if (!grabbedObject.GetComponent<CatcherPrize>()) {
            return;
        }
        var prize = grabbedObject.GetComponent<CatcherPrize>();
        if (capturedPrizes.Contains(prize)) { // Universe protection install.
            return;
        }
        // Following, parenting and going kinematic keep physics from pulling the prize off
        // grabPoint while it is carried.
        prize.SetFollow(grabPoint);
        grabbedObject.parent = grabPoint;
        if (grabbedObject.rigidbody != null) {
            grabbedObject.rigidbody.isKinematic = true;
        }
        capturedPrizes.Add(prize);
    }

    void DetachPrizes() {
        // Walks the children of grabPoint, not capturedPrizes, restoring physics and clearing each
        // follow target; last first, as each unparented child leaves the list.
        for (int i = grabPoint.childCount - 1; i >= 0; i--) {
            Transform item = grabPoint.GetChild(i);
            item.parent = null;
            if (item.rigidbody != null) {
                item.rigidbody.isKinematic = false;
            }
            if (item.GetComponent<CatcherPrize>()) { item.GetComponent<CatcherPrize>().followTarget = null; };
        }
    }
    #endregion

    #region Interaction
    void OnTriggerEnter(Collider item) {
        if (item.gameObject.CompareTag("MomoPrize") && (m_state == ClawState.Descending || m_state == ClawState.Grab && !grabbing)) {
            item.GetComponent<CatcherPrize>().Shake();
        } else if (item.CompareTag("MomoPrize") && m_state == ClawState.Grab && grabbing) {
            AttachPrize(item.transform);
        }

    }

    void OnTriggerStay(Collider item) {
        // Runs every physics step while overlapping, so a prize already inside the claw when the
        // window opens is still attached.
        if (item.CompareTag("MomoPrize") && m_state == ClawState.Grab && grabbing) {
            AttachPrize(item.transform);
        }
    }
    #endregion

    #region Public Controls
    /// <summary>
    /// Stops the servo loop by destroying its sound object, found by name. It then sets the request
    /// that makes UpdateCycling decelerate and drop.
    /// </summary>
    public void SetCatch() {
        SoundPlayer.PlaySound("Momocatcher_PushButton");
        SoundPlayer.PlaySound("MomoCatcher_Servo_StopLoop");
        UnityEngine.GameObject.Destroy(GameObject.Find("Sound: MomoCatcher_Servo_Loop"));
        catchRequested = true;
    }

    public void ReverseMovement() {
        movementReversed = !movementReversed;
    }

    public CatcherPrize[] getPrizeData() {
        // ToArray returns a copy, so clearing capturedPrizes later leaves the array passed to
        // EvaluatePrizes intact.
        return capturedPrizes.ToArray();
    }
    #endregion
}
