/*
 * Tracks the cargo held by the crane's disc, the projector shadows under the disc, and the turning
 * of held cargo toward a parking area. SetDisCargo is the hand-off point: a pickup clears the
 * cargo's top box and each disc combo's bottom box, a release clears the old cargo's boxes, and
 * either way the shadow is refreshed. Each Update reverses the cargo combo when the adjust root
 * faces away from the disc. While no cargo limit is hit and a park center trigger outside the
 * adjust root's hierarchy is known, it also eases the adjust root's yaw toward that trigger's yaw.
 */
using UnityEngine;

public class DiscControl : MonoBehaviour
{
    public CraneControl crane;
    public Transform cargoRotationAdjustRoot;
    public Transform cargoConnectRoot;
    public Transform cargoAreaTrigger;
    public bool getCargo;
    public Cargocontrol currentCargo;
    public GameObject discGameobject;

    public CraneLimitTriggerCombos[] triggerCombos;
    public ParkAreaCenterTrigger parkCenterTrigger;
    public float moveMaxSpeed = 1;
    private float minDistance = 0.2f;

    public Vector3 nowEuler;
    public float targetEuler;
    public float adjustRotaitonVelocity;

    public bool stopRotation = true;
    public float adjustRotationDuration = 1;
    public float adjustRotaitonMaxSpeed = 30;

    public Transform discShadowRoot;
    public Projector discShadow;
    public Projector discShadowCargo;
    public float discShadowCargolengthRate = 0.5f;

    public void SetDisCargo(Cargocontrol targetCargo)
    {
        if (targetCargo == null)
        {
            if (currentCargo != null)
            {
                currentCargo.triggerCombos.ClearTriggerColliderList();
            }
        }
        else
        {
            targetCargo.triggerCombos.ClearLimitTriggerUp();
            for (int i = 0; i < triggerCombos.Length; i++)
            {
                triggerCombos[i].ClearLimitTriggerDown();
            }
        }
        currentCargo = targetCargo;
        FreshDiscShadow();
    }

    public void FreshDiscShadow()
    {
        // Shadows show only while the crane is open; with cargo, the cargo shadow replaces the
        // plain one and is sized length × rate, so length 6 at 0.5 gives an orthographic size of
        // 3.
        if (crane.inOpenState)
        {
            SetShadowObjectActive(discShadowRoot, true);
            if (currentCargo != null)
            {
                SetShadowObjectActive(discShadow, false);
                SetShadowObjectActive(discShadowCargo, true);
                discShadowCargo.orthographicSize = currentCargo.length * discShadowCargolengthRate;
            }
            else
            {
                SetShadowObjectActive(discShadow, true);
                SetShadowObjectActive(discShadowCargo, false);
            }
        }
        else
        {
            SetShadowObjectActive(discShadowRoot, false);
        }
    }

    private void SetShadowObjectActive<T>(T targetComponent, bool activeFlag) where T : Component
    {
        if (targetComponent != null)
        {
            SetShadowObjectActive(targetComponent.gameObject, activeFlag);
        }
    }

    private void SetShadowObjectActive(GameObject targetObject, bool activeFlag)
    {
        // SetActive is called only when the state differs, avoiding redundant activation calls
        // every refresh.
        if (targetObject != null && targetObject.activeSelf != activeFlag)
        {
            targetObject.SetActive(activeFlag);
        }
    }

    private void Start()
    {
    }

    private void Update()
    {
        nowEuler = cargoRotationAdjustRoot.transform.eulerAngles;
        if (currentCargo != null)
        {
            // More than 90 degrees between the adjust root's forward and the disc's forward means
            // the cargo is turned round, so its combo is reversed to keep each block on the
            // correct input sign.
            if (Vector3.Angle(cargoRotationAdjustRoot.transform.forward, transform.forward) > 90)
            {
                currentCargo.triggerCombos.SetInverDiretion(true);
            }
            else
            {
                currentCargo.triggerCombos.SetInverDiretion(false);
            }
        }

        if (currentCargo != null && !currentCargo.triggerCombos.LimitFlag()
            && parkCenterTrigger.centerTrigger != null && cargoRotationAdjustRoot != null
            && parkCenterTrigger.centerTrigger.transform.root != cargoRotationAdjustRoot.transform.root)
        {
            //移动的最小角度，优先延顺时针走。
            targetEuler = parkCenterTrigger.centerTrigger.transform.eulerAngles.y;
            // Wrapping picks the shorter way round. From 350 toward 10 the difference is -340, so
            // the target becomes 370, a 20-degree move; from 10 toward 350 the target becomes -10.
            if (Mathf.Abs(targetEuler - nowEuler.y) > 180)
            {
                if (targetEuler - nowEuler.y > 180)
                {
                    targetEuler -= 360;
                }
                else if (targetEuler - nowEuler.y < -180)
                {
                    targetEuler += 360;
                }
            }
            // The SmoothDamp speed is capped at adjustRotaitonMaxSpeed degrees per second, and its
            // velocity persists in adjustRotaitonVelocity between frames.
            cargoRotationAdjustRoot.transform.rotation = Quaternion.Euler(nowEuler.x, Mathf.SmoothDamp(nowEuler.y, targetEuler, ref adjustRotaitonVelocity, adjustRotationDuration, adjustRotaitonMaxSpeed), nowEuler.z);
            stopRotation = false;
        }
        else
        {
            stopRotation = true;
        }
    }

    private Vector3 GetEulerAngles()
    {
        Vector3 angles = transform.localRotation.eulerAngles;
        angles.x = Mathf.Repeat((angles.x + 180), 359) - 180;
        angles.y = Mathf.Repeat((angles.y + 180), 359) - 180;
        angles.z = Mathf.Repeat((angles.z + 180), 359) - 180;
        return angles;
    }

    public void ClearAllTriggerCombos()
    {
        // Clears every disc combo's hit lists; OpenHanders calls this so stale contacts do not
        // block input.
        for (int i = 0; i < triggerCombos.Length; i++)
        {
            triggerCombos[i].ClearTriggerColliderList();
        }
    }
}
