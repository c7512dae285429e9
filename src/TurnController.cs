/*
 * Slowly bends the curved-world effect in changing directions: after each random wait of 0 to 10
 * seconds, Update picks a new Bend_Y target between -10 and 10 while the Bend_X target stays at
 * -3, and every frame RandTurn moves both bend values toward their targets at speedChangeAngle per
 * second.
 */
using UnityEngine;
using VacuumShaders.CurvedWorld;

public class TurnController : MonoBehaviour {

    AnimationClip rotLeft;
    AnimationClip rotRight;

    CurvedWorld_Controller curvedWcon;

    public float speedChangeAngle;

    float timer;
    float randX; 
    float randY;
            
	void Start () {
        curvedWcon = GetComponent<CurvedWorld_Controller>();
        timer = Random.Range(0f, 10f);
        randX = -3;
        randY = Random.Range(-10f, 10f);
	}
	
	// Update is called once per frame
	void Update () {
        if (timer > 0)
        {
            timer -= 1 * Time.deltaTime;
        }
        else {
            timer = Random.Range(0f, 10f);
            randX = -3;
            randY = Random.Range(-10f, 10f);
            
        }

        RandTurn();
	}

    void RandTurn() {
        // Each axis steps a fixed amount toward its target, so it never lands exactly and swings
        // around the target by up to one step per frame.
        if (curvedWcon._V_CW_Bend_X < randX) {
            curvedWcon._V_CW_Bend_X += speedChangeAngle * Time.deltaTime;
        }
        if (curvedWcon._V_CW_Bend_X > randX)
        {
            curvedWcon._V_CW_Bend_X -= speedChangeAngle * Time.deltaTime;
        }
        if (curvedWcon._V_CW_Bend_Y < randY) {
            curvedWcon._V_CW_Bend_Y += speedChangeAngle * Time.deltaTime;
        }
        if (curvedWcon._V_CW_Bend_Y > randY)
        {
            curvedWcon._V_CW_Bend_Y -= speedChangeAngle * Time.deltaTime;
        }

    }
}
