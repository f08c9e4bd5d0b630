/*
 * Declares no members, so it adds nothing to a MonoBehaviour.
 */
using UnityEngine;

public class OutOfMovePanelBehaviour : MonoBehaviour {
}
