using UnityEngine;

/// <summary>
/// Holds the centre trigger of the bay the crane is working on, so the disc can turn its cargo to
/// the bay's heading.
/// </summary>
public class ParkAreaCenterTrigger : MonoBehaviour
{
	public ParkTriger centerTrigger;
}
