/*
 * Holds the sprite name and text a draw effect shows.
 */
using UnityEngine;

public class ShowEffectDraw : MonoBehaviour
{
    public string sprite;
    public string text;

    public void SetContent(string _sprite, string _text)
    {
        sprite = _sprite;
        text = _text;
    }
}
