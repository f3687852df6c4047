/*
 * Adds no fields or behaviour beyond a plain MonoBehaviour.
 */
using UnityEngine;

public class FacebookShare : MonoBehaviour {
}
