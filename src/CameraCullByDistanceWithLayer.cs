using UnityEngine;

/// <summary>
/// Per-layer cull distances of the follow camera (0 = the far plane), set per vehicle and mode by
/// VehicleTypeCameraList.CheckCameraCullConf.
/// </summary>
public class CameraCullByDistanceWithLayer : MonoBehaviour
{
	public float[] layerCullDistances = new float[32];
}
