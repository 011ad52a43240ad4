/*
 * Holds a single bot count, which scenes set and tests read.
 */
using UnityEngine;

public class Bottons : MonoBehaviour {

	public int bbotcount;
}
