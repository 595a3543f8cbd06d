/*
 * Gives a rock physics and lets it break apart. While not falling it builds up damage, and at the
 * shared hardness it splits into two smaller rocks that get this same component. Pieces are
 * removed when too small or fallen away, and a static counter on the spawner caps the number of
 * live pieces.
 */
using UnityEngine;

public class LiveRockB : MonoBehaviour {

	float internalDamage;
	float size;

	float oldY;

	float myHitCoordinate;

	GameObject RockSpawner;
	GameObject SplitRockPrefab;

	RockSpawnControllerB RSC;
	MeshCollider mc;

	Rigidbody rb;


	// Use this for initialization

	void Start () {

		RockSpawner = transform.parent.gameObject;
		RSC = RockSpawner.GetComponent<RockSpawnControllerB>();

		SplitRockPrefab = RSC.SplitRockPrefab;
		RockSpawnControllerB.physicalShards++;

		oldY = transform.position.y;
		size = transform.localScale.x;

		mc = gameObject.AddComponent<MeshCollider>();
		mc.convex = true;
		rb = gameObject.AddComponent<Rigidbody> ();
		rb.constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY;
		rb.mass = 5f*size;
	}

	void FixedUpdate () {
		
		float newY = transform.position.y;

		if (oldY <= newY) {
			// Smaller rocks build damage faster: at size 1, hardness 2 and time rate 1, a resting
			// rock splits after about two seconds.
			internalDamage += Time.deltaTime *  RockSpawnControllerB.timeRate * (1/size);
			if (internalDamage >= RockSpawnControllerB.rockHardness) {
				SplitRock ();	}}		
		else {
			if (newY <= -16f) {
				KillPhysics ();
			}
		}
		oldY = newY;
	}

	void SplitRock()
	{
		// At the cap nothing happens, and since damage stays above hardness the split is retried
		// each step.
		if(RockSpawnControllerB.physicalShards<RockSpawnControllerB.maxShards){
		SpawnSplitRock(); }
	}

	void SpawnSplitRock()
	{if (size < .17f) {
			KillPhysics ();
		} else {

		GameObject newSplitGO = Instantiate (SplitRockPrefab, transform.position, transform.rotation, transform);

		RSC.PlayRockSplitSound (size);

		GameObject NewChild1 = newSplitGO.transform.GetChild (0).gameObject;
		GameObject NewChild2 = newSplitGO.transform.GetChild (1).gameObject;

		NewChild1.transform.SetParent (RockSpawner.transform, true);
		NewChild2.transform.SetParent (RockSpawner.transform, true);

		// Each split divides size by 1.4, so a size-1 rock goes 0.71, 0.51, 0.36, 0.26, 0.19,
		// 0.13, and that last piece is removed instead of split.
		Vector3 newSize = new Vector3 (size, size, size) / 1.4f;
		NewChild1.transform.localScale = newSize;
		NewChild2.transform.localScale = newSize;

		NewChild1.AddComponent<LiveRockB>();
		NewChild2.AddComponent<LiveRockB>();

		Destroy (newSplitGO);			KillPhysics ();		
}	}

	private void KillPhysics()
	{
		RockSpawnControllerB.physicalShards--;
		Destroy (this.gameObject);
	} 
}
