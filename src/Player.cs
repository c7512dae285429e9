/*
 * Drives an endless-runner character that moves forward each frame, switches between lanes near x
 * = -2, 0 and 2, jumps above a ground height of 3, and collects or hits tagged triggers. Update
 * reads the keyboard, and LeftPlayer, RightPlayer and JumpPlayer set the same a, d and jump flags,
 * which exclude each other so only one move starts at a time. Score and distance feed two sets of
 * labels and are kept as best values in PlayerPrefs. Die ends the run by disabling the buttons,
 * releasing the model's rigidbodies as a thrown ragdoll and asking the menu to show the loss
 * screen later. The static death and jump flags are shared with other classes, such as the fade
 * that reads Player.death.
 */
using UnityEngine;

public class Player : MonoBehaviour {

    public GameObject ProjectorPlayer;
    public UISprite JumpBtn;
    public UISprite LeftBtn;
    public UISprite RightBtn;
    public UILabel lScores;
    public UILabel lBestScores;
    public UILabel lDistance;
    public UILabel lBestDistance;
  
    public UILabel dLscores;
    public UILabel dLbestScores;
    public UILabel dLdistance;
    public UILabel dlBestDistance;
    public GameObject to4kaOts4eta;
    public AudioClip[] sounds;
    public SmoothFollow cam;
    public AnimationClip rotLeft;
    public AnimationClip rotRight;
    public AnimationClip jumpAn;
    private  Animation manAnim; 
    public GameObject man;
    public float BackDistance = 0;
    public float ForwardDistance = 0;
    public float boost;
    public float maxBoost;
    public float vel;
    public float accel;
    public float speedStrafe;
    public int gens;
    public int far;
    /// <summary>
    /// a and d stay true while a left or right strafe runs; each clears when the character reaches
    /// the centre from the outside or an edge at x = ±2.
    /// </summary>
    public bool a;
    public bool d;
    /// <summary>
    /// Static, so it is shared by all instances and read elsewhere; Awake and Start both reset it
    /// to false for a new run.
    /// </summary>
    public static bool death;
    public static bool jump;
    public static int lastway;
    public bool diedanim = true;
    Vector3 lp;
    Vector3 sp;
    int scores;
    int HigtScores;
    float distance;
    float hightDistance;
    public float MinSwipeDistY = 30.0f;
    public float MinSwipeDistX = 20.0f;
   private Vector2 StartPos;
    Transform targetRot;
    float speedofRot;

    /// <summary>
    /// Wood and ice blocks kill the player, and bonuses add one point. The sounds array is indexed
    /// 0 for bonus, 1 for ice and 2 for wood, so it needs at least three clips. After death nothing
    /// counts, so moves made then neither kill again nor score.
    /// </summary>
    public void OnTriggerEnter(Collider c)
        
    {
        if (death) return;
        if (c.gameObject.tag == "woodBlock")
        {
            if (UserSettings.SoundEnabled)
            {
                SoundPlayer.Instance.Play(sounds[2], 1f);
            }            
            Die();
        }
        if (c.gameObject.tag == "iceBlock")
        {                     
            if (UserSettings.SoundEnabled)
            {
                SoundPlayer.Instance.Play(sounds[1], 1f);
            }            
            Die();
        }   

        if (c.gameObject.tag == "bonus")
        {
            if (UserSettings.SoundEnabled)
            {
                SoundPlayer.Instance.Play(sounds[0], 1f);
            }            
          
            Destroy(c.gameObject);
            scores++;
        }
    }

	void Start () {
        // Boost starts at 15 and grows toward 30 in MoveForward; these values replace whatever the
        // inspector set.
        maxBoost = 30f;
        boost = 15f;
        death = false;
       rBody = GetComponent<Rigidbody>();
        manAnim = man.GetComponent<Animation>();
        foreach (AnimationState ac in manAnim)
        {
            ac.speed = 2;
        }

       

        // The ragdoll bodies stay kinematic without gravity during play so they follow the
        // animation; Die reverses this.
        Rigidbody[] allBodies = man.GetComponentsInChildren<Rigidbody>();
        foreach (Rigidbody rBody in allBodies)
        {
            rBody.isKinematic = true;
            rBody.useGravity = false;
        }

    }
	
    /// <summary>
    /// Only raises the stored bests, never lowers them, and writes both to PlayerPrefs on every
    /// call, which happens each frame from MoveForward and once more in Die.
    /// </summary>
    void SaveResults() {
        if (scores > HigtScores)
        {
            HigtScores = scores;            
        }
        PlayerPrefs.SetInt("hightScores", HigtScores);
        if (distance > hightDistance) {
            hightDistance = distance;
        }
        PlayerPrefs.SetFloat("hightDistance", hightDistance);
    } 

    void Awake() {
        scores = 0;
        distance = 0;
        // Missing keys read as 0, so a first run starts with zero bests.
        hightDistance = PlayerPrefs.GetFloat("hightDistance");
        HigtScores = PlayerPrefs.GetInt("hightScores");
      
        death = false;
    }
   
    
    void MoveForward() {
        // Boost rises by 0.25 per second, so going from 15 to 30 takes 60 seconds. Forward speed
        // is 0.8 × boost units per second, e.g. 12 at the start and 24 at the cap.
        if (boost < maxBoost) {
            boost += 0.25f * Time.deltaTime;
        }
        transform.Translate(new Vector3(0, 0, 0.8f * Time.deltaTime * boost));
        SaveResults();
    }


    void Die() {
        
        SaveResults();

        JumpBtn.enabled = false;
        LeftBtn.enabled =false;
        RightBtn.enabled =false;

        ProjectorPlayer.SetActive(false);

        death = true;

        
        // Clearing the follow target leaves the camera in place while the body falls away.
        cam.Target = null;
        Rigidbody bdy = GameObject.Find("Sleg").GetComponent<Rigidbody>();
        bdy.useGravity = true;
        bdy.isKinematic = false;

        // Detached, the model no longer moves with the player transform.
        man.transform.parent = null;


        // Turning off the spawner colliders stops new track sections from being created after
        // death.
        foreach (Spawner item in FindObjectsOfType<Spawner>())
        {
            item.gameObject.GetComponent<BoxCollider>().enabled = false;
        }

        

        Rigidbody[] allBodies = man.GetComponentsInChildren<Rigidbody>();
        foreach (Rigidbody rBody in allBodies)
        {
            rBody.isKinematic = false;
            rBody.useGravity = true;
            // Each body gets a large forward push and a smaller upward one along the player's
            // axes, throwing the ragdoll down the track.
            rBody.AddForce((transform.forward) * 20000f);
            rBody.AddForce((transform.up) * 1000f);

        }

        // The loss screen is shown after 2.5 seconds, giving the ragdoll time to fall.
        NGameMenu.Instance.Invoke("OnLost", 2.5f);
        
    }
    Rigidbody rBody;
	// Update is called once per frame
    void Update()
    {
        lScores.text = scores.ToString();
        lBestDistance.text = hightDistance.ToString("N0");
        lDistance.text = distance.ToString("N0");
        // Distance is measured in a straight line from the reference object and is computed after
        // the labels above are set, so those show the previous frame's value.
        distance = Vector3.Distance(transform.position, to4kaOts4eta.transform.position);
        

        dlBestDistance.text = hightDistance.ToString("N0");
        dLbestScores.text = HigtScores.ToString();
        dLdistance.text = distance.ToString("N0");
        dLscores.text = scores.ToString();
        

        if (!death)
        {
            MoveForward();
        }
        if (Input.GetKeyDown(KeyCode.A) && !d && !jump)
        {
            a = true;
        }

        if (Input.GetKeyDown(KeyCode.D) && !a && !jump)
        {
            d = true;
        }

        if (Input.GetKeyDown(KeyCode.Space) && !a && !d && !jump)
        {
            jump = true;
            vel = 7;
        }
        if (a)
        {


            
            // A left strafe moves only while x is above -2. Coming from the right it snaps to x =
            // 0 once it crosses the centre, so one press moves one lane; from the centre it keeps
            // going until the check below clears a at x ≤ -2.
            if (transform.position.x > -2f)
            {

                foreach (AnimationState ac in manAnim)
                {
                    ac.speed = 2;
                    manAnim.Play(rotLeft.name);
                }
                if (transform.position.x>0) {
                    // Lerping toward a point 0.5 to the left with factor deltaTime × speedStrafe
                    // moves 0.5 × that factor each frame.
                    transform.position = Vector3.Lerp(transform.position, new Vector3(transform.position.x - 0.5f, 0, transform.position.z), Time.deltaTime * speedStrafe);
                    if (transform.position.x <= 0)
                    {
                        a = false;

                        transform.position = new Vector3(0, 0, transform.position.z);
                    }
                } else {
                    transform.position = Vector3.Lerp(transform.position, new Vector3(transform.position.x -0.5f, 0, transform.position.z), Time.deltaTime * speedStrafe);
                }



                
            }
        }

        if (transform.position.x <= -2f)
        {
            a = false;
        }
        if (d)
        {
            // Mirrors the left strafe: stops at the centre when coming from the left, otherwise at
            // x ≥ 2.
            if (transform.position.x < 2f)
            {

                foreach (AnimationState ac in manAnim)
                {
                    ac.speed = 2;
                    manAnim.Play(rotRight.name);
                }

                if (transform.position.x < 0)
                {
                    transform.position = Vector3.Lerp(transform.position, new Vector3(transform.position.x + 0.5f, 0, transform.position.z), Time.deltaTime * speedStrafe);
                    if (transform.position.x >= 0)
                    {
                        d = false;

                        transform.position = new Vector3(0, 0, transform.position.z);
                    }
                } else {
                    transform.position = Vector3.Lerp(transform.position, new Vector3(transform.position.x + 0.5f, 0, transform.position.z), Time.deltaTime * speedStrafe);
                }


            }
        }

        if (transform.position.x >= 2f)
        {
            d = false;
        }
        if (jump)
        {
            foreach (AnimationState ac in manAnim)
            {
                ac.speed = 0.9f;
                manAnim.Play(jumpAn.name);
            }
            // vel starts at 7 and falls by accel per second; y eases toward 3 + vel, so the
            // character rises while vel is positive and drops once it turns negative.
            vel -= accel * Time.deltaTime;
            transform.position = Vector3.Lerp(transform.position, new Vector3(transform.position.x, 3 +vel, transform.position.z), Time.deltaTime*3f);    
        }
        // This ground check runs every frame: any y at or below 3 is clamped to 3 and ends the
        // jump. Since the strafe code aims y at 0, this check also restores the height after each
        // lane step.
        if (transform.position.y <= 3)
        {
            vel = 0;
            transform.position = new Vector3(transform.position.x, 3, transform.position.z);
            jump = false;
        }
    }

    public void LeftPlayer()
    {
        if (!d  && !jump)
        a = true;
    }
    public  void RightPlayer()
    {
        if (!a && !jump)
            d = true;
    }
    /// <summary>
    /// Unlike the keyboard and the lane buttons, this jump only starts while the menu is in the
    /// Game state.
    /// </summary>
    public void JumpPlayer()
    {
        if (NGameMenu.Instance.State == NGameMenu.EMenuState.Game)
        {
            if (!a && !d && !jump)
            {
                jump = true;
                vel = 7;
            }

        }
    }
}
