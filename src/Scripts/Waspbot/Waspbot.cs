using UnityEngine;

public class Waspbot : MonoBehaviour {

	public int HP = 3;

	void Update () {
		// HP can drop below zero, and that still destroys the wasp.
		if(HP <= 0){
			Destroy(gameObject);
		}
	}

	public void RemoveHp()
	{
		HP--;
	}

	// a beak's hit: knocks the wasp a step away from it
	public void HitReceived(Vector3 hitPosition)
	{
		RemoveHp();
		Vector3 pos = transform.position;
		// A hit level with the wasp pushes it right.
		pos.x += pos.x < hitPosition.x ? -1 : 1;
		transform.position = pos;
	}
}
