using UnityEngine;

/// <summary>
/// Walks a town unit with its NavMeshAgent; SetStop halts it.
/// </summary>
public class Navitest : MonoBehaviour
{
	public void SetStop()
	{
		NavMeshAgent agent = GetComponent<NavMeshAgent>();
		if (agent != null)
			agent.Stop();
	}
}
