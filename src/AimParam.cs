/*
 * Holds four tunable distance and time floats, editable per object in the Unity Inspector.
 */
using UnityEngine;

public class AimParam : MonoBehaviour
{
	public float viewDistance = 3f;
	public float viewTime = 1.0f;
	public float objDistance = 0.8f;
	public float objTime = 0.5f;

}
