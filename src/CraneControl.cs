/*
 * Drives a crane each frame from four input axes: a body turn, an arm tilt, an optional stretch
 * joint, and the cord that the disc hangs from. Control goes live only when the open sequence
 * finishes. ChangeControl or OpenHanders starts that sequence, which first detaches the crane root
 * under a frozen Rigidbody; CloseHanders reverses this and restores the saved parent. While open,
 * Update recomputes the cord limits, and UpdateControl filters the raw axes through a dead zone, a
 * one-axis preference and every limit box on the disc and the held cargo before setting joint
 * speeds and directions. Every frame, whatever the control state, the disc eases toward the cord
 * end and the move sound follows crane motion.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;
using System;

public class CraneControl : MonoBehaviour
{
    [Header("音频")]
    public AudioSource moveSound;

    [Header("关节损坏组件")]
    public JointItems.RotateLocalItem body;

    public JointItems.RotateLocalItem hander;
    public JointItems.LineItem stretchHander;
    public JointItems.JointItemSequenceAction openCraneSequenceAction;
    public JointItems.JointItemSequenceAction closeCraneSequenceAction;

    /// <summary>
    /// Set only when the open sequence finishes, and cleared as soon as CloseHanders starts;
    /// together with canControl it gates all input handling.
    /// </summary>
    public bool inOpenState = false;
    /// <summary>
    /// When true, Update skips UpdateControl and UpdateControl itself does nothing, so no joint
    /// receives input.
    /// </summary>
    public bool inSequenceAtion = false;

    public bool inMoveingCrane;

    [Header("吸盘")]
    public DiscControl disc;

    public Transform discArmConnectTarget;
    public Transform discArmConnectRoot;
    public MoveLocalItem discCrodItem;
    /// <summary>
    /// Velocity state that Vector3.SmoothDamp reads and writes each frame; it has to persist
    /// between frames for the disc's easing to stay continuous.
    /// </summary>
    public Vector3 discNowSmoothDampSpeed;

    public Cargocontrol loadedCargo;
    /// <summary>
    /// Euler angles forced onto the loaded cargo's world rotation for as long as the cord joint is
    /// moving.
    /// </summary>
    public Vector3 cargoTargetRotation;
    public float cargoTargetRotationY;
    public string firestCameraViewName;
    public string discCameraViewName;
    public string moveCameraViewName;
    public string godCameraViewName;

    public Vector3 shadowPosition;

    public Transform craneCameraTarget;

    public Transform craneRootItem;

    [Header("游戏规则")]
    public CarParkGameRule gamerule;

    public Action changeControlFinishAction;

    /// <summary>
    /// Dead zone: an axis whose absolute value is below this becomes 0, so 0.005 drops to 0 with
    /// the default 0.01.
    /// </summary>
    public float controlInputMinOffset = 1e-2f;
    /// <summary>
    /// Dominance ratio used by ClampSingleInput to let only one axis of a pair act.
    /// </summary>
    public float controlSingleInputMultiValue = 1.5f;
    public bool canControl = true;
    public Action openHandersFinishAction;
    /// <summary>
    /// Together with the next two fields, this holds the crane root's parent and local pose,
    /// captured on the first open so that each close can restore them.
    /// </summary>
    private Transform targetParent;
    private Vector3 craneItemLocalPosition;
    private Vector3 craneItemLocalRotaiton;
    public Rigidbody craneRigid;
    public Action closeHandersFinishAction;

    /// <summary>
    /// x is the lowest allowed cord value and y the highest; CaculateCordLengthLimit rebuilds both
    /// every open frame before UpdateControl compares the cord item against them.
    /// </summary>
    public Vector2 discCrodLimit = Vector2.zero;

    public float discMinGroudOffset = 0.01f;

    public float discCrodOpenMinLength = 1f;
    public float discSmoothDampDuration = 0.5f;
    private bool isRotateCargo = true;

    [Header("吸盘碰撞检测")]
    public float discDistance = 1.5f;

    public float cargoHeight = 1.5f;
    public int discCameraHeight = 10;

    public Vector2 craneRotationInput = Vector2.zero;
    public Vector2 craneRotationInputScale = Vector2.one;
    public Vector2 craneRotationItemSpeed = Vector2.zero;

    public Vector2 handerStretchInput = Vector2.zero;
    public Vector2 handerStretchInputScale = Vector2.one;
    public Vector2 handerStretchItemSpeed = Vector2.zero;

    [Header("输入项")]
    public string bodyRotationAxisName = "CraneHorizontal";

    public string armRotationAxisName = "CraneArmVertical";
    public string armStretchAxisName = "CraneStretchVertical";
    public string craneCordAxisName = "CraneCordVertical";

    private void Awake()
    {
    }

    private void Start()
    {
        disc.FreshDiscShadow();

        disc.crane = this;
        loadedCargo = null;
        disc.currentCargo = null;
        // Starts every joint at its configured base speed rather than at whatever value it was
        // given in the Inspector.
        ResetJointItemActionSpeed();
    }

    private void Update()
    {
        if (canControl && inOpenState)
        {
            // The limits are refreshed before UpdateControl so that input is clamped against this
            // frame's arm height and angle.
            CaculateCordLengthLimit();

            if (discCrodItem.InActionState())
            {
                //设置吸盘吊着的箱子角度
                if (isRotateCargo && loadedCargo != null)
                {
                    loadedCargo.gameObject.transform.rotation = Quaternion.Euler(cargoTargetRotation);
                }
            }
            else
            {
                float h = 0;
                if (loadedCargo != null)
                {
                    // With a load hanging, the ray starts cargoHeight below the disc so that it
                    // begins under the load rather than inside it.
                    h = cargoHeight;
                }
                RaycastHit hit;
                //检测吸盘是否与物体有碰撞
                Physics.Raycast(disc.gameObject.transform.position + Vector3.down * h, Vector3.down, out hit, discDistance);
            }

            if (!inSequenceAtion)
            {
                UpdateControl();
            }
        }

        if (gamerule == null)
        {
            // The rule object is picked up lazily from the singleton if it was not assigned.
            gamerule = CarParkGameRule.Instance;
        }

        // True only when some joint or sequence is moving and the current vehicle type names this
        // crane as its target. IsCraneMoveing also writes the field, but this assignment replaces
        // that value.
        inMoveingCrane = IsCraneMoveing() && CarParkGameRule.Instance.currentVehicleType != null && CarParkGameRule.Instance.currentVehicleType.targetCrane == this;
        if (CarParkGameRule.Instance.notIngame)
        {
            // When time is paused (scale 0), the sound is forced off even if a joint still reports
            // motion.
            if (TimeManager.scale != 0)
            {
                ToggleMoveSound(inMoveingCrane);
            }
            else
            {
                ToggleMoveSound(false);
            }
        }

        // The connect root is snapped to the arm tip, and the disc copies its rotation. The disc's
        // position, though, is damped toward the cord item over discSmoothDampDuration, so the
        // disc trails behind the cord end.
        discArmConnectRoot.position = discArmConnectTarget.position;

        disc.transform.rotation = discArmConnectRoot.transform.rotation;
        disc.transform.position = Vector3.SmoothDamp(disc.transform.position, discCrodItem.transform.position, ref discNowSmoothDampSpeed, discSmoothDampDuration, float.MaxValue);
    }

    private void CaculateCordLengthLimit()
    {
        // Upper bound: the arm tip's world height minus the ground offset, minus the cargo height
        // when one is held. For example, a tip at 12, an offset of 0.01 and cargo height 1.5 give
        // 10.49.
        discCrodLimit.y = discArmConnectTarget.transform.position.y - discMinGroudOffset;
        if (disc.currentCargo != null)
        {
            discCrodLimit.y -= disc.currentCargo.height;
        }

        discCrodLimit.x = discCrodOpenMinLength;
        if (disc.currentCargo != null)
        {
            // With cargo, the lower bound grows with the arm angle: with the arm at 30 degrees,
            // cargo length 4 and a minimum of 1, the bound is tan 30 × (2 + 1) ≈ 1.73. At 0
            // degrees it is 0.
            discCrodLimit.x = Mathf.Tan(hander.GetCurrentValue() * Mathf.Deg2Rad) * (disc.currentCargo.length / 2 + discCrodOpenMinLength);
        }
    }

    private void CloseAllCamera()
    {
    }

    public void ChangeControl(bool isCraneMode, Action callback)
    {
        Debug.Log(gameObject.name + " --> ChangeControl" + isCraneMode + " --> call back :" + (callback != null ? callback.Method.Name : " null"));
        changeControlFinishAction = callback;

        // A sequence runs only when the requested mode differs from the current one, and the
        // callback then fires from OpenHandersFinish or CloseHandersFinish. Otherwise canControl
        // is set directly and the callback runs at once.
        if (isCraneMode != inOpenState)
        {
            if (isCraneMode)
            {
                OpenHanders(ChangeControlFinish);
            }
            else
            {
                CloseHanders(ChangeControlFinish);
            }
        }
        else
        {
            canControl = isCraneMode;
            ChangeControlFinish();
        }
    }

    public void ChangeControlFinish()
    {
        if (changeControlFinishAction != null)
        {
            changeControlFinishAction();
        }
    }

    public void OpenHanders()
    {
        OpenHanders(null);
    }

    public void OpenHanders(Action callback)
    {
        // The root is detached before the open sequence starts, so the sequence moves a
        // world-level object.
        DealCraneParent(true);

        openHandersFinishAction = callback;

        // Restores the base joint speeds, because UpdateControl leaves them scaled by the last
        // input, which is 0 when the sticks were idle.
        ResetJointItemActionSpeed();
        openCraneSequenceAction.BeginSequenceAction(OpenHandersFinish);
        // Clears every disc limit box so that hits recorded before opening do not block the first
        // inputs.
        disc.ClearAllTriggerCombos();
    }

    public void DealCraneParent(bool openFlag)
    {
        if (openFlag)
        {
            // The parent and pose are captured only the first time, so later opens never overwrite
            // the pose that closing restores.
            if (targetParent == null)
            {
                targetParent = craneRootItem.parent;
                craneItemLocalPosition = craneRootItem.localPosition;
                craneItemLocalRotaiton = craneRootItem.localRotation.eulerAngles;
            }
            // A new Rigidbody is added on each open and removed on close; FreezeAll keeps physics
            // from moving the detached crane.
            craneRigid = craneRootItem.gameObject.AddComponent<Rigidbody>();
            craneRigid.constraints = RigidbodyConstraints.FreezeAll;

            // SetParent(null) keeps the current world pose while making the root a top-level
            // object.
            craneRootItem.SetParent(null);
        }
        else
        {
            if (craneRigid != null)
            {
                // Destroy takes effect at the end of the frame, after which the root is
                // re-parented and its saved local pose applied.
                Destroy(craneRigid);
            }

            craneRootItem.SetParent(targetParent);
            craneRootItem.localPosition = craneItemLocalPosition;
            craneRootItem.localRotation = Quaternion.Euler(craneItemLocalRotaiton);
        }
    }

    public void OpenHandersFinish()
    {
        // Input turns on only here, after the open sequence has finished.
        canControl = true;
        inOpenState = true;

        disc.FreshDiscShadow();

        if (openHandersFinishAction != null)
        {
            openHandersFinishAction();
        }
    }

    public void CloseHanders()
    {
        CloseHanders(null);
    }

    public void CloseHanders(Action callback)
    {
        DealCraneParent(false);

        closeHandersFinishAction = callback;

        // Unlike opening, control is cut immediately, so input stops before the close sequence
        // plays.
        canControl = false;
        inOpenState = false;

        disc.FreshDiscShadow();

        ResetJointItemActionSpeed();
        closeCraneSequenceAction.BeginSequenceAction(CloseHandersFinish);
    }

    public void CloseHandersFinish()
    {
        if (closeHandersFinishAction != null)
        {
            closeHandersFinishAction();
        }
    }

    public void UpdateControl()
    {
        if (canControl && inOpenState && !inSequenceAtion)
        {
            // Each axis is read, then multiplied by its own scale; all four values end up in
            // fields that CraneOperator reads for its levers.
            craneRotationInput.x = CrossPlatformInputManager.GetAxis(bodyRotationAxisName);
            craneRotationInput.x *= craneRotationInputScale.x;

            craneRotationInput.y = CrossPlatformInputManager.GetAxis(armRotationAxisName);
            craneRotationInput.y *= craneRotationInputScale.y;

            handerStretchInput.x = CrossPlatformInputManager.GetAxis(armStretchAxisName);
            handerStretchInput.x *= handerStretchInputScale.x;

            // The cord axis is optional; with an empty name, the cord value from the previous
            // frame is kept.
            if (craneCordAxisName.Length > 0)
            {
                handerStretchInput.y = CrossPlatformInputManager.GetAxis(craneCordAxisName);
                // The cord axis is negated, so the clamps and cord checks below treat a positive
                // value as the direction that pushes the cord value up toward discCrodLimit.y.
                handerStretchInput.y = -handerStretchInput.y;
                handerStretchInput.y *= handerStretchInputScale.y;
            }

            if (Mathf.Abs(craneRotationInput.x) < controlInputMinOffset)
            {
                craneRotationInput.x = 0;
            }

            if (Mathf.Abs(craneRotationInput.y) < controlInputMinOffset)
            {
                craneRotationInput.y = 0;
            }

            // The one-axis preference is applied after the dead zone, so tiny cross-axis noise is
            // already 0 when dominance is judged.
            ClampSingleInput(ref craneRotationInput);

            if (Mathf.Abs(handerStretchInput.x) < controlInputMinOffset)
            {
                handerStretchInput.x = 0;
            }

            if (Mathf.Abs(handerStretchInput.y) < controlInputMinOffset)
            {
                handerStretchInput.y = 0;
            }
            ClampSingleInput(ref handerStretchInput);

            // Each disc limit box, and then the held cargo's box, can zero a direction that one of
            // their triggers currently blocks.
            for (int i = 0; i < disc.triggerCombos.Length; i++)
            {
                disc.triggerCombos[i].ClampBodyRotationInput(ref craneRotationInput);
                disc.triggerCombos[i].ClampStretchInput(ref handerStretchInput);
            }

            if (disc.currentCargo != null)
            {
                disc.currentCargo.triggerCombos.ClampBodyRotationInput(ref craneRotationInput);
                disc.currentCargo.triggerCombos.ClampStretchInput(ref handerStretchInput);
            }

            //深向转动:横向方向盘
            int inputSign = Math.Sign(craneRotationInput.x);
            // The speed is the absolute input times the joint speed, and the sign picks the
            // direction. A target of sign × MaxValue keeps the joint moving until input stops; a
            // zero input gives direction 0.
            body.actionSpeed = Mathf.Abs(craneRotationInput.x * craneRotationItemSpeed.x);
            body.SetActionDirection(inputSign, inputSign * float.MaxValue);

            //纵向转动:纵向方向盘
            inputSign = Math.Sign(craneRotationInput.y);
            hander.actionSpeed = Mathf.Abs(craneRotationInput.y * craneRotationItemSpeed.y);
            // Tilting the arm while the cord is out of bounds pulls the cord back to the bound and
            // holds the arm for this frame. For example, with x = 1.73 and the cord at 1.2, a
            // positive tilt sets the cord target to 1.73 and passes direction 0 to the arm.
            if (inputSign < 0)
            {
                if (discCrodLimit.y < discCrodItem.GetCurrentValue())
                {
                    discCrodItem.SetTargetValue(discCrodLimit.y, true);
                    inputSign = 0;
                }
            }
            else if (inputSign > 0)
            {
                if (discCrodLimit.x > discCrodItem.GetCurrentValue())
                {
                    discCrodItem.SetTargetValue(discCrodLimit.x, true);
                    inputSign = 0;
                }
            }
            hander.SetActionDirection(inputSign, inputSign * float.MaxValue);

            //伸缩转动:纵向方向盘
            if (stretchHander != null)
            {
                inputSign = Math.Sign(handerStretchInput.x);
                stretchHander.actionSpeed = Mathf.Abs(handerStretchInput.x * handerStretchItemSpeed.x);
                stretchHander.SetActionDirection(inputSign, inputSign * float.MaxValue);
            }

            //绳索长度:横向方向盘
            inputSign = Math.Sign(handerStretchInput.y);
            discCrodItem.actionSpeed = Mathf.Abs(handerStretchInput.y * handerStretchItemSpeed.y);
            // The same bounds apply to the cord itself: pushing past y is clamped to y, pulling
            // below x is clamped to x, and in both cases the cord direction becomes 0.
            if (inputSign > 0)
            {
                if (discCrodLimit.y < discCrodItem.GetCurrentValue())
                {
                    discCrodItem.SetTargetValue(discCrodLimit.y, true);
                    inputSign = 0;
                }
            }
            else if (inputSign < 0)
            {
                if (discCrodLimit.x > discCrodItem.GetCurrentValue())
                {
                    discCrodItem.SetTargetValue(discCrodLimit.x, true);
                    inputSign = 0;
                }
            }
            discCrodItem.SetActionDirection(inputSign, inputSign * float.MaxValue);
        }
    }

    /// <summary>
    /// Puts every joint back to its full configured speed; the open and close paths call this
    /// before starting their sequences.
    /// </summary>
    public void ResetJointItemActionSpeed()
    {
        //深向转动:横向方向盘
        body.actionSpeed = craneRotationItemSpeed.x;

        //纵向转动:纵向方向盘
        hander.actionSpeed = craneRotationItemSpeed.y;

        //伸缩转动:纵向方向盘
        if (stretchHander != null)
        {
            stretchHander.actionSpeed = handerStretchItemSpeed.x;
        }

        //绳索长度:横向方向盘
        discCrodItem.actionSpeed = handerStretchItemSpeed.y;
    }

    /// <summary>
    /// Keeps only the dominant axis when it exceeds the other by the ratio. With 1.5, (0.9, 0.5)
    /// becomes (0.9, 0) because 0.9 &gt; 0.75, while (0.6, 0.5) keeps both values. The second test
    /// sees any value the first one zeroed.
    /// </summary>
    public void ClampSingleInput(ref Vector2 sourceInput)
    {
        if (Mathf.Abs(sourceInput.x) > Mathf.Abs(sourceInput.y) * controlSingleInputMultiValue)
        {
            sourceInput.y = 0;
        }

        if (Mathf.Abs(sourceInput.y) > Mathf.Abs(sourceInput.x) * controlSingleInputMultiValue)
        {
            sourceInput.x = 0;
        }
    }

    /// <summary>
    /// 判断吊机是否处于运动中
    /// </summary>
    public bool IsCraneMoveing()
    {
        // The checks stop at the first source of motion found; the result is also stored in
        // inMoveingCrane.
        bool result = false;

        if (!result)
        {
            //动作序列中
            if (openCraneSequenceAction.inSequenceActionState || closeCraneSequenceAction.inSequenceActionState)
            {
                result = true;
            }
        }

        if (!result)
        {
            //身躯关节动作
            if (body.InActionState())
            {
                result = true;
            }
        }

        if (!result)
        {
            //角度关节动作
            if (hander.InActionState())
            {
                result = true;
            }
        }

        //水平收缩关节动作
        if (stretchHander != null && !result)
        {
            if (stretchHander.InActionState())
            {
                result = true;
            }
        }

        if (!result)
        {
            //绳索长度关节动作
            if (discCrodItem.InActionState())
            {
                result = true;
            }
        }

        inMoveingCrane = result;

        return result;
    }

    public void ToggleMoveSound(bool playFlag)
    {
        // Play and Stop are called only on a change of state, so the clip is not restarted every
        // frame.
        if (playFlag)
        {
            if (!moveSound.isPlaying)
            {
                moveSound.Play();
            }
        }
        else
        {
            if (moveSound.isPlaying)
            {
                moveSound.Stop();
            }
        }
    }
}
