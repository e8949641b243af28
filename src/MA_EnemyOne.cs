/*
 * Moves an enemy down and sideways at speeds fixed in Awake, spins it, spawns an explosion prefab
 * on every collision, and destroys it once it falls below y = -5.
 */
using UnityEngine;

public class MA_EnemyOne : MonoBehaviour {
    public GameObject ExplosionParticlePrefab;

    private Transform trans;
	private float speed;
	private float horizSpeed;

	void Awake() {
        useGUILayout = false;
        trans = transform;
		// Time.deltaTime is read once here, so each Update moves by the same amount, whatever
		// later frame times are.
		speed = Random.Range(-3, -8) * Time.deltaTime;
		horizSpeed = Random.Range(-3, 3) * Time.deltaTime;
	}
    
    void OnCollisionEnter(Collision collision) {
		Instantiate(ExplosionParticlePrefab, trans.position, Quaternion.identity);
	}
	
    void Update() {
		var currentPosition = trans.position;
		currentPosition.x += horizSpeed;
		currentPosition.y += speed;
		trans.position = currentPosition;

		trans.Rotate(Vector3.down * 300 * Time.deltaTime);

		if (trans.position.y < -5) {
			Destroy(gameObject);
		}
	}
}
