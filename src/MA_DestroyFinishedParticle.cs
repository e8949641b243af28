/*
 * Destroys its own GameObject in the first Update after the attached particle system stops being
 * alive.
 */
using UnityEngine;

public class MA_DestroyFinishedParticle : MonoBehaviour {
	private ParticleSystem particles;

    void Awake() {
        useGUILayout = false;
		particles = GetComponent<ParticleSystem>();
	}

    void Update() {
		if (particles.IsAlive()) {
			return;
		}
		Destroy(gameObject);
	}
}
