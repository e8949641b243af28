/*
 * Mirrors player input on the car's light objects each frame. Right or left indicators light while
 * steering with throttle, and brake lights while Jump is held, only while the vehicle can be
 * controlled. While the car reverses faster than 2 units per second, a beep repeats every second.
 * isBackPlaying makes InvokeRepeating start once and be cancelled when reversing stops.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

public class CarLightsCtrl : MonoBehaviour
{
	public RCCCarControllerV2 targetVehicle;
	public GameObject[] breakLight, rightLight, leftLight;

	//main 初始化 仅本物体第一次被创建时执行
	void Start()
	{
		if (targetVehicle == null)
		{
			targetVehicle = gameObject.GetComponent<RCCCarControllerV2> ();
		}
	}

	//执行更新 每帧执行 FPS受挂机帧率影响
	void Update()
	{
		//右转信号等数组控制
		if (targetVehicle.canControl && CrossPlatformInputManager.GetAxis("Horizontal") > 0 && CrossPlatformInputManager.GetAxis("Vertical") != 0)
		{
			SetLightsOn (rightLight, true);
		}
		else
		{
			SetLightsOn (rightLight, false);
		}

		if (targetVehicle.canControl && CrossPlatformInputManager.GetAxis("Horizontal") < 0 && CrossPlatformInputManager.GetAxis("Vertical") != 0)
		{
			SetLightsOn (leftLight, true);
		}
		else
		{
			SetLightsOn (leftLight, false);
		}

		if (targetVehicle.canControl && CrossPlatformInputManager.GetButton("Jump"))
		{
			SetLightsOn (breakLight, true);
		}
		else
		{
			SetLightsOn (breakLight, false);
		}

		//如果后退 后退小于-2
		if (targetVehicle.canControl && CrossPlatformInputManager.GetAxis ("Vertical") < 0) 
		{
			// The velocity is taken in the car's local space, so a z below -2 means moving
			// backwards; a stationary car holding reverse stays silent.
			if (transform.InverseTransformVector (targetVehicle.Rigid.velocity).z < -2)
			{
				//如果还未播放后退音效
				if (isBackPlaying == false) 
				{
					isBackPlaying = true;
					//重复播放音效
					InvokeRepeating ("PlayBackSound", 0.1f, 1f);
				}
			} 
			else 
			{
				if (isBackPlaying == true) 
				{
					isBackPlaying = false;
					CancelInvoke ("PlayBackSound");
				}
			}
		}
		else
		{
			if (isBackPlaying == true) 
			{
				isBackPlaying = false;
				CancelInvoke ("PlayBackSound");
			}
		}
			
	}

	void PlayBackSound()
	{
		MasterAudio.PlaySound3DAtVector3 ("CarBackSound",transform.position);
	}

	public void SetLightsOn(GameObject[] array, bool isOn = true)
	{
		for (int i = 0; i < array.Length; i++)
		{
			array [i].SetActive (isOn);
		}
	}

	bool isBackPlaying;
}
