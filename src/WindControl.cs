/*
 * Each frame while the ship can be controlled, turns the boat rigidbody's speed into an emission
 * rate for every wind particle system, shows the trails only at or above the minimum speed, and
 * moves the particle systems to the stored local position matching the active camera index. When
 * control is off, emission drops to zero and the trails are hidden.
 * FreshParticleSystemPositionValues is an editor helper that records those positions.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class WindControl : MonoBehaviour
{
    // 船的rigiddbody
    public Rigidbody targetRigidBody;

    public float currentSpeed;
    // 风的范围
    public List<Vector3> targetPositions = new List<Vector3>();

    public List<TrailRenderer> trailRenders = new List<TrailRenderer>();

    // 当前风粒子需要的参数
    public float currentRequirdRate = 0;

    // 速度的范围
    public Vector2 speedRange = new Vector2();

    // 风力斜率
    public float speedSlope;

    // 效果数值范围
    public Vector2 rateRangeLimit = new Vector2();

    // 风粒子
    public ParticleSystem[] windParticleSystem;

    // 当前目标位置
    public int currentTargetPositonIndex = 0;
	
    // 船体控制
    public DW_BoatController ship;

    public CarParkGameRule gameRule = null;

    void Start()
    {
        gameRule = CarParkGameRule.Instance;
    }

	// Update is called once per frame
	void Update () {
        if (ship.canControl)
        {
            currentSpeed = targetRigidBody.velocity.magnitude;

            if (currentSpeed < speedRange.x)
            {
                currentRequirdRate = 0;
                this.ToggleTrailRenderEnable(false);
            }
            else
            {
                // Maps speed linearly from speedRange onto rateRangeLimit, clamped at the top:
                // with speedRange (2, 10) and rateRangeLimit (5, 25), speed 6 gives 5 + 0.5 × 20 =
                // 15, and speed 14 gives 25.
                currentRequirdRate = rateRangeLimit.x + Mathf.Clamp01((currentSpeed - speedRange.x) / (speedRange.y - speedRange.x)) * (rateRangeLimit.y - rateRangeLimit.x);
                this.ToggleTrailRenderEnable(true);
            }

            this.SetParticleSystemRate(currentRequirdRate);

            // Positions are rewritten only when the camera index changes, because
            // currentTargetPositonIndex keeps the last index applied.
            if (currentTargetPositonIndex != gameRule.cameraList.GetCameraIndex())
            {
                this.SetParticleSystemPositionIndex(gameRule.cameraList.GetCameraIndex());
            }
        }
        else
        {
            currentRequirdRate = 0;
            ToggleTrailRenderEnable(false);
            this.SetParticleSystemRate(currentRequirdRate);
        }
	}

    // 设置当前的速度数值  1 主要是用来限制风粒子的发射速率
    public void SetParticleSystemRate(float targetRate)
    {
        for (int i = 0; i < windParticleSystem.Length; i++)
        {
            windParticleSystem[i].emissionRate = targetRate;
        }
    }

    [ContextMenu("FreshParticleSystemPositionValues")]
    public void FreshParticleSystemPositionValues()
    {
        if (currentTargetPositonIndex >= 0 && windParticleSystem.Length > 0)
        {
            // An index past the end appends rather than filling that slot: with two positions
            // stored and index 5, the position lands at index 2.
            if (currentTargetPositonIndex >= targetPositions.Count)
            {
                this.targetPositions.Add(this.windParticleSystem[0].gameObject.transform.localPosition);

            }
            else
            {
                this.targetPositions[currentTargetPositonIndex] = this.windParticleSystem[0].gameObject.transform.localPosition;
            }
        }
    }

    // 随着目标位置的变化  2 环绕位置
    public void SetParticleSystemPositionIndex(int targetIndex)
    {
        currentTargetPositonIndex = targetIndex;

        // The stored index stays unwrapped so it keeps matching the camera index in Update; the
        // wrap means that with three positions, index 4 uses position 1, and an empty list throws.
        targetIndex = targetIndex % this.targetPositions.Count;
        for (int i = 0; i < windParticleSystem.Length; i++)
        {
            windParticleSystem[i].gameObject.transform.localPosition = this.targetPositions[targetIndex];
        }
    }

    // 轨迹变化时间 3  跟船的速度进行匹配
    public void ToggleTrailRenderEnable(bool flag)
    {
        for (int i = 0; i < this.trailRenders.Count; i++)
        {
            this.trailRenders[i].enabled = flag;
        }
    }
}
