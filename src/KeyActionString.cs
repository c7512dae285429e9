/*
 * Writes ActionString into _text when the pointer enters and clears it on exit, once Start finds
 * both set.
 */
using UnityEngine;
using UnityEngine.UI;

public class KeyActionString : MonoBehaviour {

	public string ActionString;
	public Text _text;
	bool active = false;

	void Start () {
	
		if (ActionString != null && _text != null)
			active = true;

	}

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
}
