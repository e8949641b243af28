/*
 * Switches one mesh collider on or off, either from the editor context menu or from the
 * HideCityWaterSroundCollider and ShowCityWaterSroundCollider notifications.
 */
using UnityEngine;

public class CityWaterSroundCollider : MonoBehaviour
{
    // 需要操作的物体
    public MeshCollider targetMeshCollider;

	// Use this for initialization
	void Start () {
        // Registration happens in Start, so notifications posted before this object starts are not
        // received.
        NotificationCenter.DefaultCenter.AddObserver(this, "HideCityWaterSroundCollider");
        NotificationCenter.DefaultCenter.AddObserver(this, "ShowCityWaterSroundCollider");
	}

    [ContextMenu("HideCityWaterSroundCollider")]
    public void HideCityWaterSroundCollider()
    {
        this.ToggleCityWaterSroundCollider(false);
    }

    [ContextMenu("ShowCityWaterSroundCollider")]
    public void ShowCityWaterSroundCollider()
    {
        this.ToggleCityWaterSroundCollider(true);
    }

    public void ToggleCityWaterSroundCollider(bool flag)
    {
        this.targetMeshCollider.enabled = flag;
    }
}
