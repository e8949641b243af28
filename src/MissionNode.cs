/// <summary>
/// Swaps the vehicle the player controls, then finishes at once and starts the next nodes.
/// </summary>
public class ChangeVehicleNode : MissionNode
{
	public UnityEngine.GameObject view;

	public VehicleType targetVehicleType;
	public bool isCraneControl;

	public float cameraDelay;

	public override void MissionInit ()
	{
		if(view != null)
		{
			view.SetActive(false);
		}
		base.MissionInit ();
	}

	public override void MissionStart ()
	{
		base.MissionStart ();
		CarParkGameRule.Instance.ChangeVehicle(targetVehicleType ,isCraneControl , cameraDelay);
		MissionComplete();
	}

	public override void MissionComplete ()
	{
		base.MissionComplete ();
		StartNextNodes();
	}
}



/// <summary>
/// Opens or closes the door UI, then finishes in the same call.
/// </summary>
public class DoorNode : MissionNode
{
	public bool isOpen = true;

	public override void MissionInit ()
	{
		base.MissionInit ();
	}
	
	public override void MissionStart ()
	{
		base.MissionStart ();
		if(isOpen)
		{
			UITween.ShowTween("Door");
			MasterAudio.PlaySound("Door_Open");
		}
		else
		{
			UITween.HideTween("Door");
		}

		MissionComplete();
	}
	
	public override void MissionComplete ()
	{
		base.MissionComplete ();
		StartNextNodes();
	}
}



/// <summary>
/// Base of the mission nodes: active from MissionStart to MissionComplete; StartNextNodes starts
/// the nodes that follow. handle is set by the MissionHandle that runs this node.
/// </summary>
public class MissionNode : UnityEngine.MonoBehaviour
{
	public MissionNode[] nextNodes = new MissionNode[0];
	public bool isActive;
	public MissionHandle handle;

	public virtual void MissionInit ()
	{
		isActive = false;
	}

	public virtual void MissionStart ()
	{
		isActive = true;
		if(handle != null)
		{
			handle.nowTarget = this;
		}
	}

	public virtual void MissionComplete ()
	{
		isActive = false;
		if(handle != null && handle.nowTarget == this)
		{
			handle.nowTarget = null;
		}
	}

	public void StartNextNodes ()
	{
		foreach(MissionNode node in nextNodes)
		{
			node.MissionStart();
		}
	}
}
