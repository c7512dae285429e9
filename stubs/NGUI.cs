// Stand-in for NGUI's UISprite and UILabel: plain behaviours holding what the scripts set, nothing drawn.
using UnityEngine;

public class UISprite : MonoBehaviour
{
    public Color color = Color.white;
}

public class UILabel : MonoBehaviour
{
    public string text = "";
}
