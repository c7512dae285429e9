using UnityEngine;

/// <summary>
/// The menu's state, Game while running. Player.Die invokes OnLost by name, which shows the death
/// screen.
/// </summary>
public class NGameMenu : MonoBehaviour {

    public enum EMenuState
    {
        Game,
        Lost
    }

    public static NGameMenu Instance;
    public EMenuState State = EMenuState.Game;
    public GameObject LostPanel;

    void Awake()
    {
        Instance = this;
    }

    void OnLost()
    {
        State = EMenuState.Lost;
        LostPanel.SetActive(true);
    }
}
