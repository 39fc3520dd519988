using UnityEngine;

/// <summary>
/// On a walking town unit: SetStop halts its NavMeshAgent.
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
