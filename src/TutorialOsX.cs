/*
 * Runs a timed input tutorial on top of the TObjects overlays, which TObjects.Awake registers
 * before this Start runs. On Start the object is destroyed if OnFirstPlay is set and OnlyFirstPlay
 * is stored as 1. Otherwise mainInit sets the overlay camera depth, activates the keyboard overlay
 * and, in the mouse mode, the mouse overlay, and colors the chosen keys. EndTutorial hides
 * everything after TutorialTimer seconds or on any input. With OnFirstPlay set, it stores 1 so
 * later starts skip the tutorial, while CheckQuitOnFirstPlay writes 0 on quit.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialOsX : MonoBehaviour {

    public int CameraDepth = 2;
    public bool OnFirstPlay = true;
    public Color Color = Color.white;
    [Range(1,10)]
    public float TutorialTimer = 5;

    /// <summary>
    /// Each non-None code names a child of the keyboard overlay, e.g. KeyCode.Space selects the
    /// child named "Space".
    /// </summary>
    public TEvent[] KeyboardEvents;
    public _MouseEvents MouseEvents;

    public enum SETTINGS
    {
        None,
        Keybord,
        KeybordAndMouse
    }
    public SETTINGS settings;

    public enum _MouseEvents
    {
        None,
        Click,
        Shift,
        ShiftAndClick
    }

    public static TutorialOsX Instance;

    [System.Serializable]
    public class TEvent
    {
        public KeyCode code;
    }

    /// <summary>
    /// Restores the field defaults and replaces KeyboardEvents with an empty array, so no keys get
    /// highlighted.
    /// </summary>
    public void Clear()
    {
        OnFirstPlay = true;
        TutorialTimer = 5;
        Color = Color.white;
        CameraDepth = 2;
        settings = SETTINGS.None;
        MouseEvents = _MouseEvents.None;
        KeyboardEvents = new TEvent[0];
    }

	void Awake () 
	{
        if (Instance == null)
        {
            Instance = this;
        }
        else
            Destroy(gameObject);
	}

    void Start()
    {
        // GetInt returns 0 for a missing key, so a first run reaches mainInit.
        if (OnFirstPlay && PlayerPrefs.GetInt("OnlyFirstPlay") == 1)
            Destroy(gameObject);
        else
            mainInit();
    }

    float TimeScaleGame;
	void mainInit()
	{
        TObjects.inst._camera.depth = CameraDepth;

        // Scheduled before the switch for every mode, so with None the tutorial is hidden at once
        // and EndTutorial runs again when the timer fires.
        Invoke("EndTutorial", TutorialTimer);
        
        switch(settings)
        {
            case SETTINGS.None:
            {
                    Debug.Log("None");
                EndTutorial();
            }break;
            case SETTINGS.Keybord:
            {
                    Debug.Log("Keybord"); 
                    InitKeyboard(TObjects.inst.keyboard);
            }break;
            case SETTINGS.KeybordAndMouse:
            {
                Debug.Log("KeybordAndMouse");
                // The combined mode uses secondKeyboard rather than the keyboard-only layout.
                InitKeyboard(TObjects.inst.secondKeyboard);
                InitMouse(TObjects.inst.mouse);
            }break;
        }
	}

    void Update()
    {
        // Input.anyKey is also true for mouse buttons and stays true while held, so this hides the
        // tutorial on every such frame.
        if(Input.anyKey)
        {
            EndTutorial();
        }
    }

    public void Show()
    {
        TObjects.inst.EnabledTrue();
    }

    /// <summary>
    /// Public counterpart of EndTutorial with the same hiding and flag saving.
    /// </summary>
    public void Exit()
    {
        TObjects.inst.EnabledFalse();

        if (OnFirstPlay)
        {
            PlayerPrefs.SetInt("OnlyFirstPlay", 1);
            PlayerPrefs.Save();
        }
    }

    void EndTutorial()//Спрятать тутор
	{
        TObjects.inst.EnabledFalse();

        if (OnFirstPlay)
        {
            PlayerPrefs.SetInt("OnlyFirstPlay", 1);
            PlayerPrefs.Save();
        }
	}



    void InitMouse(RectTransform mouse)
    {
        // Only an inactive overlay is set up, so a repeated call does not run InitKey twice.
        if(!mouse.gameObject.activeSelf)
        {
            mouse.gameObject.SetActive(true);

            switch (MouseEvents)
            {
                case _MouseEvents.None:
                    break;
                case _MouseEvents.Shift: 
                    { 
                        // The color is assigned first because InitKey copies individualColor onto
                        // the key's first child Image.
                        TObjects.inst.arrow.gameObject.GetComponent<ActionKey>().individualColor = Color;
                        TObjects.inst.arrow.gameObject.GetComponent<ActionKey>().InitKey();
                    }break;
                case _MouseEvents.Click:
                    {
                        TObjects.inst.click.gameObject.GetComponent<ActionKey>().individualColor = Color;
                        TObjects.inst.click.gameObject.GetComponent<ActionKey>().InitKey();
                    }break;
                case _MouseEvents.ShiftAndClick:
                    {
                        TObjects.inst.arrow.gameObject.GetComponent<ActionKey>().individualColor = Color;
                        TObjects.inst.arrow.gameObject.GetComponent<ActionKey>().InitKey();

                        TObjects.inst.click.gameObject.GetComponent<ActionKey>().individualColor = Color;
                        TObjects.inst.click.gameObject.GetComponent<ActionKey>().InitKey();
                    }break;
            }
        }
    }

    void InitKeyboard(RectTransform keyboard)
    {
        if(!keyboard.gameObject.activeSelf)
        {
            keyboard.gameObject.SetActive(true);

            foreach (TEvent keyEvent in KeyboardEvents)
            {
                // Entries left at None are skipped instead of being looked up by name.
                if(keyEvent.code != KeyCode.None)
                {
                    // FindChild searches direct children only, by the KeyCode's enum name, e.g.
                    // KeyCode.A finds "A".
                    ActionKey key = keyboard.FindChild( keyEvent.code.ToString() ).GetComponent<ActionKey>();
                    key.individualColor = Color;
                    key.InitKey();
                }
            }
        }
    }

}
