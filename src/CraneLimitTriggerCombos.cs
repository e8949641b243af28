/*
 * Six trigger boxes around a volume, whose hit counts zero the input directions that would push
 * further into a contact. Context menu commands either lay the boxes out from limitSize or read
 * limitSize back from their positions. inReverse swaps the forward/backward and left/right
 * references, so a combo turned round still maps each box to the correct input sign. The setup
 * methods undo the swap while they work, because the child names and layout assume the unreversed
 * order. The crane and disc code call the clamp methods every control frame and clear the hit
 * lists on pickup, release and opening.
 */
using UnityEngine;

public class CraneLimitTriggerCombos : MonoBehaviour
{
    public CraneLimitTrigger forward;
    public CraneLimitTrigger backward;
    public CraneLimitTrigger left;
    public CraneLimitTrigger right;
    public CraneLimitTrigger up;
    public CraneLimitTrigger down;

    /// <summary>
    /// Size of the inner volume; limitInterval.x is the gap from each face to its box, and
    /// limitInterval.y is each box's thickness.
    /// </summary>
    public Vector3 limitSize;
    public Vector2 limitInterval = new Vector2(0.1f, 0.1f);
    public bool inReverse = false;

    [ContextMenu("SetTriggerCombosSize")]
    public void SetTriggerCombosSize()
    {
        bool wasReversed = inReverse;
        SetInverDiretion(false);
        // For example, with limitSize.z = 4 and an interval x of 0.1, forward sits at z 2.1 and
        // backward at -2.1, each scaled (size.x, size.y, 0.1).
        forward.transform.localPosition = new Vector3(0, 0, limitSize.z / 2 + limitInterval.x);
        backward.transform.localPosition = new Vector3(0, 0, -(limitSize.z / 2 + limitInterval.x));
        left.transform.localPosition = new Vector3(-(limitSize.x / 2 + limitInterval.x), 0, 0);
        right.transform.localPosition = new Vector3(limitSize.x / 2 + limitInterval.x, 0, 0);
        up.transform.localPosition = new Vector3(0, limitSize.y / 2 + limitInterval.x, 0);
        down.transform.localPosition = new Vector3(0, -(limitSize.y / 2 + limitInterval.x), 0);
        forward.transform.localScale = new Vector3(limitSize.x, limitSize.y, limitInterval.y);
        backward.transform.localScale = new Vector3(limitSize.x, limitSize.y, limitInterval.y);
        left.transform.localScale = new Vector3(limitInterval.y, limitSize.y, limitSize.z);
        right.transform.localScale = new Vector3(limitInterval.y, limitSize.y, limitSize.z);
        up.transform.localScale = new Vector3(limitSize.x, limitInterval.y, limitSize.z);
        down.transform.localScale = new Vector3(limitSize.x, limitInterval.y, limitSize.z);
        SetInverDiretion(wasReversed);
    }

    [ContextMenu("GetTriggerCombosSize")]
    public void GetTriggerCombosSize()
    {
        // This is the inverse of the layout: right at x 2.1 with a gap of 0.1 gives (2.1 - 0.1) ×
        // 2 = 4. Abs makes the result the same whichever side the reference currently points to.
        limitSize.x = (Mathf.Abs(right.transform.localPosition.x) - limitInterval.x) * 2;
        limitSize.y = (Mathf.Abs(up.transform.localPosition.y) - limitInterval.x) * 2;
        limitSize.z = (Mathf.Abs(forward.transform.localPosition.z) - limitInterval.x) * 2;
    }

    /// <summary>
    /// Unity calls Reset in the editor when the component is added or reset, so the boxes are wired
    /// automatically.
    /// </summary>
    public void Reset()
    {
        SearchChildLimitTrigger();
    }

    [ContextMenu("SearchChildLimitTrigger")]
    public void SearchChildLimitTrigger()
    {
        // The children are named unreversed, so the reversal is reapplied after the search.
        bool wasReversed = inReverse;
        SetInverDiretion(false);
        forward = FindLimitTrigger("Forward");
        backward = FindLimitTrigger("Backward");
        left = FindLimitTrigger("Left");
        right = FindLimitTrigger("Right");
        up = FindLimitTrigger("Up");
        down = FindLimitTrigger("Down");
        SetInverDiretion(wasReversed);

        // The size is read back only when the three boxes it depends on were found.
        if (forward != null && right != null && up != null)
        {
            GetTriggerCombosSize();
        }
    }

    public void SetInverDiretion(bool flag)
    {
        // The swap happens only on a change of flag, so repeated calls with the same value leave
        // the pairing intact.
        if (inReverse != flag)
        {
            inReverse = flag;

            CraneLimitTrigger clt = null;

            clt = forward;
            forward = backward;
            backward = clt;

            clt = left;
            left = right;
            right = clt;
        }
    }

    public CraneLimitTrigger FindLimitTrigger(string childName)
    {
        CraneLimitTrigger result = null;
        // Looks only at direct children with that exact name, and returns null when there is none
        // or it has no CraneLimitTrigger.
        Transform findTarget = transform.FindChild(childName);
        if (findTarget != null)
        {
            result = findTarget.GetComponent<CraneLimitTrigger>();
        }
        return result;
    }

    /// <summary>
    /// Returns true when any direction was zeroed. Forward blocks negative y and backward positive y.
    /// </summary>
    public bool ClampBodyRotationInput(ref Vector2 bodyRotationInput)
    {
        float inputX = bodyRotationInput.x;
        float inputY = bodyRotationInput.y;

        bool isHit = false;

        // Left blocks negative x, right positive x, up positive y and down negative y. For
        // example, (0.5, -0.8) with forward hit becomes (0.5, 0) and the method returns true.
        if (forward != null && forward.hitCount > 0)
        {
            if (inputY < 0)
            {
                inputY = 0;
                isHit = true;
            }
        }

        if (backward != null && backward.hitCount > 0)
        {
            if (inputY > 0)
            {
                inputY = 0;
                isHit = true;
            }
        }

        if (left != null && left.hitCount > 0)
        {
            if (inputX < 0)
            {
                inputX = 0;
                isHit = true;
            }
        }

        if (right != null && right.hitCount > 0)
        {
            if (inputX > 0)
            {
                inputX = 0;
                isHit = true;
            }
        }

        if (up != null && up.hitCount > 0)
        {
            if (inputY > 0)
            {
                inputY = 0;
                isHit = true;
            }
        }

        if (down != null && down.hitCount > 0)
        {
            if (inputY < 0)
            {
                inputY = 0;
                isHit = true;
            }
        }

        bodyRotationInput.x = inputX;
        bodyRotationInput.y = inputY;

        return isHit;
    }

    /// <summary>
    /// For the stretch axis (x), forward and up block positive values while backward and down block
    /// negative ones. For the cord axis (y), up blocks negative and down blocks positive; left and
    /// right have no effect. Returns true if anything was zeroed.
    /// </summary>
    public bool ClampStretchInput(ref Vector2 stretchInput)
    {
        float inputX = stretchInput.x;
        float inputY = stretchInput.y;

        bool isHit = false;

        if (forward != null && forward.hitCount > 0)
        {
            if (inputX > 0)
            {
                inputX = 0;
                isHit = true;
            }
        }

        if (backward != null && backward.hitCount > 0)
        {
            if (inputX < 0)
            {
                inputX = 0;
                isHit = true;
            }
        }

        if (left != null && left.hitCount > 0)
        {
            ///the current crane assets no left limit plane
        }

        if (right != null && right.hitCount > 0)
        {
            ///the current crane assets no right limit plane
        }

        if (up != null && up.hitCount > 0)
        {
            if (inputX > 0)
            {
                inputX = 0;
                isHit = true;
            }
            if (inputY < 0)
            {
                inputY = 0;
                isHit = true;
            }
        }

        if (down != null && down.hitCount > 0)
        {
            if (inputX < 0)
            {
                inputX = 0;
                isHit = true;
            }
            if (inputY > 0)
            {
                inputY = 0;
                isHit = true;
            }
        }

        stretchInput.x = inputX;
        stretchInput.y = inputY;

        return isHit;
    }

    public void ClearTriggerColliderList()
    {
        ClearLimitTrigger(forward);
        ClearLimitTrigger(backward);
        ClearLimitTrigger(left);
        ClearLimitTrigger(right);
        ClearLimitTrigger(up);
        ClearLimitTrigger(down);
    }

    public bool LimitFlag()
    {
        // Returns true as soon as any of the six boxes reports a hit.
        bool result = false;
        if (!result)
        {
            if (forward.hitCount > 0)
            {
                result = true;
            }
        }

        if (!result)
        {
            if (backward.hitCount > 0)
            {
                result = true;
            }
        }
        if (!result)
        {
            if (left.hitCount > 0)
            {
                result = true;
            }
        }
        if (!result)
        {
            if (right.hitCount > 0)
            {
                result = true;
            }
        }
        if (!result)
        {
            if (up.hitCount > 0)
            {
                result = true;
            }
        }
        if (!result)
        {
            if (down.hitCount > 0)
            {
                result = true;
            }
        }
        return result;
    }

    public void ClearLimitTrigger(CraneLimitTrigger targetTrigger)
    {
        // A null box is skipped, so partially wired combos can still be cleared.
        if (targetTrigger != null)
        {
            targetTrigger.colliderList.Clear();
        }
    }

    /// <summary>
    /// On pickup, only the cargo's top box and the disc's bottom boxes are cleared, because those
    /// are the faces that meet.
    /// </summary>
    public void ClearLimitTriggerUp()
    {
        ClearLimitTrigger(up);
    }

    public void ClearLimitTriggerDown()
    {
        ClearLimitTrigger(down);
    }
}
