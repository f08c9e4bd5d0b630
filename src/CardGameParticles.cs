/*
 * Each Show call looks up the moving object's last recorded position for that particle kind and,
 * once the object is far enough from it, records the new position and moves that kind's one
 * particle object there plus the offset.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Places the particle objects behind moving cards, once each time a card has moved at least the
/// given distance since its last particle of that kind.
/// </summary>
public class CardGameParticles : MonoBehaviour {
    /// <summary>
    /// Set in Awake, so the last instance to wake is the one reached.
    /// </summary>
    public static CardGameParticles Instance;
    public GameObject regularSuitParticle;
    public GameObject goldParticle;

    /// <summary>
    /// One entry per object that has shown a particle of this kind.
    /// </summary>
    Dictionary<GameObject, Vector3> lastRegularPositions = new Dictionary<GameObject, Vector3> ();
    Dictionary<GameObject, Vector3> lastGoldPositions = new Dictionary<GameObject, Vector3> ();

    void Awake () {
        Instance = this;
    }

    public void ShowRegularSuitParticle (GameObject movingObject, float distance) {
        ShowParticle (regularSuitParticle, lastRegularPositions, movingObject, distance, Vector3.zero);
    }

    public void ShowGoldParticle (GameObject movingObject, float distance, Vector3 offset = default (Vector3)) {
        ShowParticle (goldParticle, lastGoldPositions, movingObject, distance, offset);
    }

    void ShowParticle (GameObject particle, Dictionary<GameObject, Vector3> lastPositions, GameObject movingObject, float distance, Vector3 offset) {
        Vector3 position = movingObject.transform.position;
        Vector3 lastPosition;
        // An object seen for the first time always passes. With distance 0.5, last at (0,0,0) and
        // now at (0.3,0,0), 0.3 < 0.5, so nothing moves.
        if (lastPositions.TryGetValue (movingObject, out lastPosition) && Vector3.Distance (position, lastPosition) < distance) {
            return;
        }
        // The position is stored without the offset, so the offset does not affect the next
        // distance check.
        lastPositions[movingObject] = position;
        particle.transform.position = position + offset;
    }
}
