/*
 * One of the board's boxes: ResetBox closes it and clears its content, SetContent stores what the
 * board dealt, and a tap opens it and hands that content to LuckyDrawManager.
 */
using UnityEngine;

public class BoxDraw : MonoBehaviour
{
    public string typeBox;
    public int index;
    public bool isOpen;
    public string typeDraw;
    public int numDraw;
    public int valueDraw;

    public void ResetBox(int _index, bool _isEffect)
    {
        index = _index;
        isOpen = false;
        SetContent(null, 0, 0);
    }

    // The box's type, its tier and its amount, as the board dealt them.
    public void SetContent(string _typeDraw, int _numDraw, int _valueDraw)
    {
        typeDraw = _typeDraw;
        numDraw = _numDraw;
        valueDraw = _valueDraw;
    }

    void OnClick()
    {
        // A second tap on the same box, or one during a reset, pays nothing.
        if (isOpen || LuckyDrawManager.instances.isResetDraw) return;
        isOpen = true;
        LuckyDrawManager.instances.OnClickDraw(index, typeDraw, numDraw, valueDraw);
    }
}
