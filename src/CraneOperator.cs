/*
 * Mirrors the crane's filtered input onto two lever transforms and switches an operator figure on
 * and off. While the crane accepts control, the levers copy its input and the figure below this
 * object is hidden. Otherwise the inputs are zeroed, which returns the levers to neutral, and the
 * figure is shown. Each lever's local x and z angles are handlerAngle times the input, so an angle
 * of 30 and an input of 0.5 tilt a lever 15 degrees.
 */
using System.Linq;
using UnityEngine;

[AddComponentMenu("Park/吊机/操作者工具")]
class CraneOperator : MonoBehaviour
{
    public CraneControl targetCrane;
    public Vector2 craneRotationInput;
    public Vector2 handerStretchInput;

    public Transform rotationHandler;
    public Vector3 rotationHandlerTargetRotation;

    public Transform stretchHandler;
    public Vector3 stretchHandlerTargetRotation;

    public float handlerAngle;
    public AnimatorIKControl craneOperatorAnimator;

    private void Start()
    {
        if (targetCrane == null)
        {
            // The crane is searched for on the parents when none was assigned.
            targetCrane = gameObject.GetComponentInParent<CraneControl>();
        }

        if (craneOperatorAnimator == null)
        {
            // The figure is looked for below this object, whose own hiding would stop Update.
            craneOperatorAnimator = gameObject.GetComponentsInChildren<AnimatorIKControl>(true).FirstOrDefault(a => a.gameObject != gameObject);
        }
    }

	/// <summary>
	/// Lever angles read the local copies, which are zeroed while control is off, so the levers
	/// go back to neutral.
	/// </summary>
	void Update ()
    {
        if (targetCrane != null && targetCrane.canControl)
        {
            craneRotationInput = targetCrane.craneRotationInput;
            handerStretchInput = targetCrane.handerStretchInput;
            if (craneOperatorAnimator != null)
            {
                craneOperatorAnimator.gameObject.SetActive(false);
            }
        }
        else
        {
            craneRotationInput = Vector2.zero;
            handerStretchInput = Vector2.zero;
            if (craneOperatorAnimator != null)
            {
                craneOperatorAnimator.gameObject.SetActive(true);
            }
        }

        if (rotationHandler != null)
        {
            rotationHandlerTargetRotation.x = handlerAngle * craneRotationInput.x;
            rotationHandlerTargetRotation.z = handlerAngle * craneRotationInput.y;
            rotationHandler.localRotation = Quaternion.Euler(rotationHandlerTargetRotation);
        }

        if (stretchHandler != null)
        {
            stretchHandlerTargetRotation.x = handlerAngle * handerStretchInput.x;
            stretchHandlerTargetRotation.z = handlerAngle * handerStretchInput.y;
            stretchHandler.localRotation = Quaternion.Euler(stretchHandlerTargetRotation);
        }
	}
}
