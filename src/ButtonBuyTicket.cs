/*
 * Holds the X button, records itself in instances on Awake, and shows or hides that button.
 */
using UnityEngine;

public class ButtonBuyTicket : MonoBehaviour
{
    public static ButtonBuyTicket instances;

    public GameObject buttonX;

    void Awake()
    {
        instances = this;
    }

    public void ShowButtonX(bool _isShow)
    {
        buttonX.SetActive(_isShow);
    }
}
