using UnityEngine;
using System;

namespace JointItems
{
	/// <summary>
	/// One local joint of a crane. value is its position along the joint (degrees or length) and
	/// moves at actionSpeed per second toward targetValue, always kept within limit (x min, y max).
	/// The pose the transform has at Awake counts as the starting value.
	/// </summary>
	public abstract class JointItem : MonoBehaviour
	{
		public float actionSpeed;
		public Vector3 axis = Vector3.up;
		public Vector2 limit = new Vector2(-90, 90);
		public float value;
		public float targetValue;

		// True while running in a direction from input; sign 0 then stops it where it is. A target
		// set by SetTargetValue is kept by sign 0, so clamps and sequences still reach it.
		bool running;

		void Awake()
		{
			CaptureRestPose();
			targetValue = value;
		}

		void Update()
		{
			if (value != targetValue)
			{
				value = Mathf.MoveTowards(value, targetValue, actionSpeed * Time.deltaTime);
				ApplyValue();
			}
		}

		public void SetActionDirection(int sign, float target)
		{
			if (sign != 0)
			{
				targetValue = Mathf.Clamp(target, limit.x, limit.y);
				running = true;
			}
			else if (running)
			{
				targetValue = value;
				running = false;
			}
		}

		/// <summary>
		/// snap true jumps to the value at once; otherwise the joint moves there at actionSpeed.
		/// </summary>
		public void SetTargetValue(float target, bool snap = false)
		{
			running = false;
			targetValue = Mathf.Clamp(target, limit.x, limit.y);
			if (snap)
			{
				value = targetValue;
				ApplyValue();
			}
		}

		public float GetCurrentValue()
		{
			return value;
		}

		public bool InActionState()
		{
			return value != targetValue;
		}

		protected abstract void CaptureRestPose();

		protected abstract void ApplyValue();
	}

	/// <summary>
	/// Turns its transform about the local axis; value is in degrees.
	/// </summary>
	public class RotateLocalItem : JointItem
	{
		Quaternion restRotation;

		protected override void CaptureRestPose()
		{
			restRotation = transform.localRotation * Quaternion.AngleAxis(-value, axis);
		}

		protected override void ApplyValue()
		{
			transform.localRotation = restRotation * Quaternion.AngleAxis(value, axis);
		}
	}

	/// <summary>
	/// Slides its transform along the local axis; value is the distance (a telescopic arm or a cord).
	/// </summary>
	public class LineItem : JointItem
	{
		Vector3 restPosition;

		protected override void CaptureRestPose()
		{
			restPosition = transform.localPosition - axis * value;
		}

		protected override void ApplyValue()
		{
			transform.localPosition = restPosition + axis * value;
		}
	}

	[Serializable]
	public class SequenceStep
	{
		public JointItem item;
		public float target;
	}

	/// <summary>
	/// Fold or unfold: sends each step's joint to its target in turn, waiting until that joint
	/// stops, then calls the finish callback.
	/// </summary>
	public class JointItemSequenceAction : MonoBehaviour
	{
		public SequenceStep[] steps = new SequenceStep[0];
		public bool inSequenceActionState;

		int stepIndex;
		Action finishAction;

		public void BeginSequenceAction(Action onFinished)
		{
			finishAction = onFinished;
			inSequenceActionState = true;
			stepIndex = -1;
			NextStep();
		}

		void Update()
		{
			if (inSequenceActionState && !steps[stepIndex].item.InActionState())
			{
				NextStep();
			}
		}

		void NextStep()
		{
			stepIndex++;
			if (stepIndex < steps.Length)
			{
				steps[stepIndex].item.SetTargetValue(steps[stepIndex].target);
				return;
			}
			inSequenceActionState = false;
			if (finishAction != null)
			{
				finishAction();
			}
		}
	}
}
