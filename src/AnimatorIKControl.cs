using UnityEngine;

// The crane operator figure (its hand IK is an animation asset); scripts only show or hide its gameObject.
public class AnimatorIKControl : MonoBehaviour
{
}
