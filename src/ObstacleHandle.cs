/*
 * Fills a section with waste and links it to its neighbours. On start it places a random waste
 * prefab near each numbered child marker and removes the marker. It then parents every
 * OBSTACLES-tagged object to itself and retags it OBSTACLES1, the tag Trolley scores. When the
 * player enters the trigger, it spawns nextPart if no object has that name, destroys prePart,
 * sometimes spawns a bin and makes the collider solid two seconds later.
 */
using UnityEngine;
using System.Collections;

public class ObstacleHandle : MonoBehaviour {
	public GameObject nextPart;
	public GameObject prePart;
	
	public GameObject dustbin;
	public GameObject[] wasteobj;
	public Vector3 dustbinPos = Vector3.zero;
	
	// Use this for initialization
	IEnumerator Start () {
		// childCount is read once, so destroying markers inside the loop does not shorten it;
		// markers must be named 1, 2, 3 and so on.
		for(int i = 0, markers = transform.childCount; i < markers ; i++)
		{
			int ranValue = Random.Range (0, wasteobj.Length);
			
			Vector3 newPos = transform.Find(""+(i+1)).position;
			GameObject waste = Instantiate(wasteobj[ranValue],newPos + new Vector3(Random.Range(-1.0f, 1.0f),0,Random.Range(-1.0f, 1.0f)),Quaternion.identity) as GameObject;
			waste.transform.eulerAngles = new Vector3(Random.Range (-45.0f, 45.0f), 0, Random.Range (-45.0f, 45.0f));
			Destroy(transform.Find(""+(i+1)).gameObject);
			yield return new WaitForSeconds(0.1f);
		}
		
		// Retagging to OBSTACLES1 keeps a later section's search from taking these objects again.
		GameObject[] obstacles = GameObject.FindGameObjectsWithTag("OBSTACLES");
		
		foreach(GameObject obs in obstacles)
		{
			obs.transform.parent					= this.transform;
			obs.tag									= "OBSTACLES1";
		}
	}
	
	void OnTriggerEnter (Collider other) {
		switch(other.gameObject.tag)
		{
		case "PLAYER":
			if(!GameObject.Find(nextPart.name))
			{
				GameObject nextroad						= Instantiate(nextPart) as GameObject;
				nextroad.name							= nextPart.transform.name;
			}
			
			if(GameObject.Find(prePart.transform.name))
				Destroy(GameObject.Find(prePart.transform.name));
			// Range on ints excludes the upper bound, so 1 to 9 comes back and only 1 or 2 spawns
			// a bin, about 2 in 9; a zero dustbinPos turns bins off.
			int ranValue								= Random.Range (1, 10);
			if(ranValue < 3 && dustbinPos != Vector3.zero)
			{
				GameObject bin						 = Instantiate(dustbin,dustbinPos,Quaternion.identity) as GameObject;
				// Trolley matches this exact name to award bin points.
				bin.name							 = "dustbeen";
				Destroy(bin,20.0f);
			}
			StartCoroutine(SetLimit());
			break;
			
		}
	}
	
	void OnCollisionEnter(Collision col)
	{
		switch(col.transform.name)
		{
		case "Player": 
				GameObject.Find("WrongWay").guiTexture.enabled = true;
		break;
		}
	}
	
	void OnCollisionExit(Collision col)
	{
		switch(col.transform.name)
		{
		case "Player": 
				GameObject.Find("WrongWay").guiTexture.enabled = false;
		break;
		}
	}
	
	IEnumerator SetLimit()
	{
		yield return new WaitForSeconds(2.0f);
		// Once the collider is solid, touching the player raises OnCollisionEnter instead, which
		// shows the WrongWay texture until contact ends.
		GetComponent<BoxCollider>().isTrigger = false;
	}
}
