using UnityEngine;

public class bonus : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        // 120 degrees per second, one full turn every 3 s.
        transform.Rotate(0, 0, 120 * Time.deltaTime);
	}
}
