using UnityEngine;

public class TestStaticCollision : MonoBehaviour {

	public Rigidbody cube1;
	public float speed = 1f;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		
		if(Input.GetKey(KeyCode.W)) {
			// Multiplying by deltaTime makes speed a distance per second, moved through the
			// rigidbody.
			cube1.MovePosition(cube1.position + 
				cube1.transform.forward * Time.deltaTime * speed);
		}
	}
}
