using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Hover text shows only after InitKey has run with a non-null ActionString; until then both
/// pointer handlers do nothing.
/// </summary>
public class ActionKey : MonoBehaviour {

	[HideInInspector]
	public string ActionString;
	//Начинает обрабатыватся только после того как инициализ|| Только для Childs объектов!
	[HideInInspector]
	public Text _text;
	//Начинает обрабатыватся только после того как инициализ
	[HideInInspector]
	public UnityEngine.UI.Image mask;
	//Окраска объекта
	[HideInInspector]
	public Color individualColor;
	bool active = false;

	public void PointerEnter()
	{
		if(active)
		_text.text = ActionString;
	}

	public void PointerExit()
	{
		if(active)
		_text.text = string.Empty;
	}

	public void InitKey()
	{
		gameObject.SetActive(true);
		// The first child must carry an Image; it becomes the tinted mask.
		mask = transform.GetChild(0).GetComponent<Image> ();
		mask.color = individualColor;

		if(ActionString != null)
			active = true;
	}
}
