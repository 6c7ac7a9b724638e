/*
 * Makes a NavMeshAgent wander: it heads to a random child of pathGO, and on any physics step
 * within 0.3 units of it picks another random child, which may be the same one.
 */
using UnityEngine;

public class PeopleWalk : MonoBehaviour {
	
	private NavMeshAgent agent;
	private Transform destination ;
	public GameObject pathGO;
	private int pathIndex = 0;
	
	// Use this for initialization
	void Start () {
		pathIndex = Random.Range(0, pathGO.transform.childCount); 
		agent = GetComponent<NavMeshAgent>();
		destination = pathGO.transform.GetChild(pathIndex); 
		agent.SetDestination(destination.position);
	}
	
	
	void FixedUpdate()
	{
		if(Vector3.Distance(transform.position, destination.position) < 0.3f) 
		{
			pathIndex = Random.Range(0, pathGO.transform.childCount); 
			destination = pathGO.transform.GetChild(pathIndex); 
			agent.SetDestination(destination.position);
		}
	}
}
