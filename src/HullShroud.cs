/*
 * Has no fields or methods, so it serves only to mark the objects it is attached to.
 */
using UnityEngine;

public class HullShroud : MonoBehaviour {

}
