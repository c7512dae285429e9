using UnityEngine;

public class camEfectController : MonoBehaviour {

    public UISprite blackScreen;

	// Use this for initialization
	void Awake () {
        
	}

    float g;

	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        // Alpha rises 0.5 per second and is fully black 2 s after death, before OnLost runs at 2.5
        // s.
        if (Player.death)
        {
            g += 0.5f * Time.deltaTime;
            blackScreen.color = new Color(255f, 255f, 255f, g);
        }
	}
}
