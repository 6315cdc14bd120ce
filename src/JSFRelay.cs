/*
 * Changes the player's saved Ticket, Food, Soul and Cube counts through EncryptedPlayerPrefs, and
 * hides a dialog while popping GameManagers' nameStack.
 */
using UnityEngine;

public static class JSFRelay
{
    public static void UpdateTicket(int _num, bool _isAdd, bool _isSave)
    {
        UpdateValue("Ticket", _num, _isAdd, _isSave);
    }

    public static void UpdateFood(int _num, bool _isAdd, bool _isSave)
    {
        UpdateValue("Food", _num, _isAdd, _isSave);
    }

    public static void UpdateSoul(int _num, bool _isAdd, bool _isSave)
    {
        UpdateValue("Soul", _num, _isAdd, _isSave);
    }

    public static void UpdateCube(int _num, bool _isAdd, bool _isSave)
    {
        UpdateValue("Cube", _num, _isAdd, _isSave);
    }

    // Adds num to the player's saved value, or takes it off when isAdd is false.
    static void UpdateValue(string _key, int _num, bool _isAdd, bool _isSave)
    {
        int value = EncryptedPlayerPrefs.GetInt(_key) + (_isAdd ? _num : -_num);
        // With _isSave false the new value is worked out but not stored, so the saved count stays
        // as it was.
        if (_isSave) EncryptedPlayerPrefs.SetInt(_key, value);
    }

    public static void SetHideDialog(string _name)
    {
        GameObject.Find(_name).SetActive(false);
        // Pops whatever name is on top, which matches only when dialogs close in the reverse of
        // their opening order.
        GameManagers.instance.nameStack.Pop();
    }
}
