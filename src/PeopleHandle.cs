/*
 * Streams path and pedestrian groups. When the player enters the trigger, it spawns the next path
 * and people unless objects with their names already exist. When the player leaves, it destroys
 * the previous ones, found by name.
 */
using UnityEngine;

public class PeopleHandle : MonoBehaviour {
	public GameObject pathGO;
	public GameObject pathPeopleGO;
	
	public GameObject prePath;
	public GameObject prePeople;
	
	void OnTriggerEnter(Collider other)
	{
		switch(other.gameObject.tag)
		{
		case "PLAYER":
			if(pathGO != null && pathPeopleGO != null)
			{
				if(!GameObject.Find(pathGO.name))
				{
					GameObject newPath			= Instantiate(pathGO) as GameObject;
					// Renaming drops the (Clone) suffix so the name-based Find checks and later
					// Destroy calls match it.
					newPath.name				= pathGO.transform.name;
				}
				
				if(!GameObject.Find(pathPeopleGO.name))
				{
					GameObject newPeople		= Instantiate(pathPeopleGO) as GameObject;
					newPeople.name				= pathPeopleGO.transform.name;
				}
				
			}
			break;
		}
	}
	
	void OnTriggerExit(Collider other)
	{
		switch(other.gameObject.tag)
		{
		case "PLAYER":
			if(prePath != null && prePeople != null)
			{
				Destroy(GameObject.Find(prePath.transform.name));
				Destroy(GameObject.Find(prePeople.transform.name));
			}
			break;
		}
	}
}
