using UnityEngine;

/// <summary>
/// Runs a level's mission nodes (all MissionNodes under this object): inits them all, starts the
/// first, and keeps nowTarget on the node last started (null once it completes).
/// </summary>
public class MissionHandle : MonoBehaviour
{
	public MissionNode firstNode;
	public MissionNode nowTarget;

	void Start()
	{
		MissionNode[] nodes = GetComponentsInChildren<MissionNode>(true);
		foreach (MissionNode node in nodes)
		{
			node.handle = this;
			node.MissionInit();
		}
		if (firstNode == null && nodes.Length > 0)
		{
			firstNode = nodes[0];
		}
		if (firstNode != null)
		{
			firstNode.MissionStart();
		}
	}
}
