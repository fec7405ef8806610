/*
 * A static factory loads and spawns a prize card prefab chosen by prize type. The card shakes its
 * first child when the claw touches it. Once nearly at rest during a collision, it latches onto
 * the nearest conveyor piece within 2 units by following it as a kinematic body. Following goes
 * through followTarget, which the claw also sets to its grab point and clears on release.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// This script is attached to prize objects, manages the shaking and behaviour of the cards.
/// </summary>
public class CatcherPrize : SatelliteFollower {
    public string assetPath = string.Empty;

    /* ---- */

    #region Internals
    float currTime;

    void Update() {
        currTime += Time.deltaTime;
    }
    #endregion

    #region Prize Control
    /// <summary>
    /// Generate and return a prize card object.
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public static CatcherPrize Generate(PrizeType type) {
        // WonderDrop and Bomb have no case, so they load the base path unchanged.
        string assetPath = "Prefabs/Catcher";
        switch (type) {
            case PrizeType.Art: assetPath += "/Prize_Artwork"; break;
            case PrizeType.Music: assetPath += "/Prize_Music"; break;
            case PrizeType.Token: assetPath += "/Prize_Token"; break;
            default: break;
        }
        GameObject prizeAsset = Resources.Load<GameObject>(assetPath);
        GameObject spawnedPrize = Instantiate(prizeAsset) as GameObject;
        return spawnedPrize.GetComponent<CatcherPrize>();
    }
    #endregion

    #region Prize Effects

    bool zoned = false;
    /// <summary>
    /// Attach to nearest zone to stop winning tokens from flying off the screen completely
    /// </summary>
    /// <param name="item"></param>
    void OnCollisionStay(Collision item) {
        // Runs at most once per prize: zoned latches after the first successful attach and nothing
        // here resets it.
        if (!zoned) {
            
            // A speed at or below 0.1 counts as resting.
            if (Mathf.Abs(gameObject.rigidbody.velocity.magnitude) <= 0.1f) {
                Collider[] hitColliders = Physics.OverlapSphere(transform.position, 2f);
                GameObject nearestPiece = null;
                float nearestDist = 0f;
                // Find the closest conveyor object
                foreach (Collider colObj in hitColliders) {
                    GameObject hitObject = colObj.gameObject;
                    if (hitObject.CompareTag("ConveyorPiece")) {
                        if (nearestPiece == null) {
                            nearestPiece = hitObject;
                            nearestDist =  Vector3.Distance(gameObject.transform.position, hitObject.transform.position);
                        } else {
                            float dist = Vector3.Distance(gameObject.transform.position, hitObject.transform.position);
                            if (dist < nearestDist) {
                                nearestPiece = hitObject;
                                nearestDist = dist;
                            }
                        } 
                    }
                }

                // With no conveyor in range the card stays dynamic, and the check repeats on later
                // contact frames.
                if (nearestPiece == null) {
                    return;
                }
                
                // Following the piece and going kinematic make the card ride the conveyor instead
                // of being pushed by physics.
                followTarget = nearestPiece.transform;
                rigidbody.isKinematic = true;
                zoned = true;
            }
        }
    }


    /// <summary>
    /// Makes prize shake.
    /// </summary>
    public void Shake() {
        StartCoroutine(DoShake());
    }
    /// <summary>
    /// Shaking card math.
    /// </summary>
    /// <returns></returns>
    IEnumerator DoShake() {
        float f = 0f;
        // Only the first child rotates, so the card's own transform stays still.
        Transform rotThis = transform.GetChild(0);
        while (f < 1f) {
            f += Time.deltaTime;
            Vector3 newRot = transform.eulerAngles;
            // The Z tilt is the curve value times 15 degrees over one second, with Y fixed at 180
            // and X copied from the parent; a curve value of 0.5 gives 7.5 degrees.
            newRot.z = rotationCurve.Evaluate(f) * 15f;
            newRot.y = 180f;
            rotThis.eulerAngles = newRot;
            yield return null;
        }
        yield return null;
    }

    /* ---- */

    #region Assets
    public AnimationCurve rotationCurve;

    /* ---- */

    public enum PrizeType : byte {
        Music,
        Art,
        Token,
        WonderDrop,
        Bomb
    }
    #endregion

    public PrizeType prizeType;
    #endregion


}
