/*
 * Singleton holder of the tutorial camera, the keyboard and mouse overlays, and their markers;
 * EnabledTrue and EnabledFalse switch the camera and this object together.
 */
using UnityEngine;
using UnityEngine.UI;

public class TObjects : MonoBehaviour {

	public Camera _camera;
	public RectTransform keyboard;
    public RectTransform secondKeyboard;
    public RectTransform mouse;
    public RectTransform arrow;
    public RectTransform click;
    [HideInInspector]
    public Image background;
    public static TObjects inst;

    void Awake()
    {
        background = gameObject.GetComponent<Image>();
        background.enabled = true;

        // A second copy destroys only this component, not its GameObject, after its background
        // Image has already been enabled.
        if (inst == null)
        {
            inst = this;
        }
        else
            Destroy(this);
    }

    public void EnabledFalse()
    {
        _camera.gameObject.SetActive(false);
        gameObject.SetActive(false);
    }

    public void EnabledTrue()
    {
        _camera.gameObject.SetActive(true);
        gameObject.SetActive(true);
    }
}
