/*
 * Reacts once to the first collision with an object tagged Player: it sets hasHit and switches on
 * every collider listed in itemColliders.
 */
using UnityEngine;

public class BarrierItem : MonoBehaviour
{
    // 是否已经触碰过障碍物
    public bool hasHit = false;

    // 光棒的colliders
    public Collider[] itemColliders;

    public float destoryDelay = -1;

    void Start()
    {

    }

    [ContextMenu("InitCollider")]
    public void InitCollider()
    {
        // Collects colliders on this object and its children; run this, or fill the list in the
        // inspector, before any Player collision, since ToggleEnableCollider loops over
        // itemColliders.
        this.itemColliders = this.gameObject.GetComponentsInChildren<Collider>();
    }

    [ContextMenu("ToggleEnableCollider")]
    public void ToggleEnableCollider()
    {
        for (int i = 0; i < this.itemColliders.Length; i++)
        {
            this.itemColliders[i].enabled = true;
        }
    }

    public void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.CompareTag("Player") == false)
        {
            return;
        }

        if (hasHit == true)
        {
            return;
        }

        hasHit = true;
        this.ToggleEnableCollider();
    }
}
