/*
 * Holds a zombie's health, which ZombieManager lowers, and its blood splat point.
 */
using UnityEngine;

public class ZombieProps : MonoBehaviour {
	public Transform bloodSplatPoint;
	public int health=1000;
}
