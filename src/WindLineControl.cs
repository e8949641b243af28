/*
 * Keeps every trail renderer in one of two lists, enabled or disabled, and moves trails between
 * them so wind lines come and go while the ship is faster than speedRange.x. Above that speed it
 * tops up toward minEnableCount one trail per frame and, on two separate timers, enables one
 * random disabled trail and disables one random enabled trail; at or below it every trail is
 * switched off. FreshTrailRenderDisableList must fill the lists from the children first.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class WindLineControl : MonoBehaviour
{
    // 小船
    public DW_BoatController ship;

    public float currentMoveSpeed = 0;

    public Vector2 speedRange = new Vector2();

    // 开启效果，间隔
    public float enableInterval;
    public float enableIntervalLeft;

    // 关闭效果间隔
    public float disableInterval;
    public float disableIntervalLeft;

    public int minEnableCount = 2;

    // 启用的轨迹
    public List<TrailRenderer> enableTrailRenders = new List<TrailRenderer>();

    // 关闭的轨迹
    public List<TrailRenderer> disableTrailRenders = new List<TrailRenderer>();

    public TrailRenderer tempTrailRenderer;

    void Start()
    {
    }
	
	// Update is called once per frame
	void Update () {
        currentMoveSpeed = this.ship.MovementSpeed;

        if (currentMoveSpeed > speedRange.x)
        {
            // Adds at most one trail per frame, and stays short of minEnableCount when no disabled
            // trails are left.
            if (enableTrailRenders.Count < minEnableCount)
            {
                this.RandomSetTrailRenderEnable();
            }
        }
        else
        {
            this.SetAllTrailRenderDisable();
            // Returning here skips both countdowns, so the timers pause while the ship is slow.
            return;
        }

        // Each countdown subtracts deltaTime until it reaches zero, then acts once and reloads; a
        // value of zero fires on the first fast frame.
        if (enableIntervalLeft <= 0)
        {
            enableIntervalLeft = enableInterval;
            this.RandomSetTrailRenderEnable();
        }
        else
        {
            enableIntervalLeft -= Time.deltaTime;
        }

        if (disableIntervalLeft <= 0)
        {
            disableIntervalLeft = disableInterval;
            this.RandomSetTrailRenderDisable();
        }
        else
        {
            disableIntervalLeft -= Time.deltaTime;
        }
	}

    private void RandomSetTrailRenderEnable()
    {
        if (disableTrailRenders.Count > 0)
        {
            tempTrailRenderer = disableTrailRenders[UnityEngine.Random.Range(0, disableTrailRenders.Count)];

            // Removed from the disabled list before SetTrailRenderEnable adds it to the enabled
            // list, so the trail sits in only one list.
            disableTrailRenders.Remove(tempTrailRenderer);


            SetTrailRenderEnable(tempTrailRenderer);
        }
    }

    private void RandomSetTrailRenderDisable()
    {
        if (enableTrailRenders.Count > 0)
        {
            tempTrailRenderer = enableTrailRenders[UnityEngine.Random.Range(0, enableTrailRenders.Count)];

            enableTrailRenders.Remove(tempTrailRenderer);

            SetTrailRenderDisable(tempTrailRenderer);
        }
    }

    // 指定的轨迹渲染设置为可用
    public void SetTrailRenderEnable(TrailRenderer targetTrail)
    {
        targetTrail.enabled = true;

        // The Contains check stops duplicates but leaves the trail in disableTrailRenders, so
        // direct callers must remove it there themselves.
        if (enableTrailRenders.Contains(targetTrail) == false)
        {
            enableTrailRenders.Add(targetTrail);
        }
    }

    // 指定的轨迹渲染关闭
    public void SetTrailRenderDisable(TrailRenderer targetTrail)
    {
        targetTrail.enabled = false;

        if (disableTrailRenders.Contains(targetTrail) == false)
        {
            disableTrailRenders.Add(targetTrail);
        }
    }

    // 设置轨迹都可见
    [ContextMenu("SetAllTrailRenderEnable")]
    public void SetAllTrailRenderEnable()
    {
        // Walks backwards so removing the current entry does not shift the ones still to be
        // visited.
        for (int i = disableTrailRenders.Count - 1; i >= 0; i--)
        {
            tempTrailRenderer = disableTrailRenders[i];

            disableTrailRenders.Remove(tempTrailRenderer);

            this.SetTrailRenderEnable(tempTrailRenderer);
        }
    }

    // 设置轨迹都关闭
    [ContextMenu("SetAllTrailRenderDisable")]
    public void SetAllTrailRenderDisable()
    {
        for (int i = enableTrailRenders.Count - 1; i >= 0; i--)
        {
            tempTrailRenderer = enableTrailRenders[i];

            enableTrailRenders.Remove(tempTrailRenderer);

            this.SetTrailRenderDisable(tempTrailRenderer);
        }

    }

    // 刷读所有的轨迹列表到可用的轨迹-effect 中
    [ContextMenu("FreshTrailRenderDisableList")]
    public void FreshTrailRenderDisableList()
    {
        enableTrailRenders.Clear();
        disableTrailRenders.Clear();

        disableTrailRenders.AddRange(this.gameObject.GetComponentsInChildren<TrailRenderer>());

        for (int i = 0; i < disableTrailRenders.Count; i++)
        {
            if (disableTrailRenders[i].enabled)
            {
                enableTrailRenders.Add(disableTrailRenders[i]);
                disableTrailRenders.RemoveAt(i);
                // Steps back after RemoveAt so the entry that shifted into slot i is checked: with
                // A and B enabled at 0 and 1, removing A moves B to 0, which the next pass reads.
                i--;
            }
        }
    }
}
