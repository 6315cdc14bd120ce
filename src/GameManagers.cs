using System.Collections.Generic;
using UnityEngine;

public class GameManagers : MonoBehaviour
{
    public static GameManagers instance;

    // The names of the dialogs that show, the last shown on top.
    public Stack<string> nameStack = new Stack<string>();

    void Awake()
    {
        instance = this;
    }
}
