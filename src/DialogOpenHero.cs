/*
 * Shows the hero dialog: setContent looks up the hero's image, activates the dialog and pushes its
 * name on GameManagers' nameStack.
 */
using UnityEngine;

public class DialogOpenHero : MonoBehaviour
{
    public static DialogOpenHero instances;

    public string imageHero;

    void Awake()
    {
        instances = this;
    }

    public void setContent(int _idHero)
    {
        imageHero = ConnectData.instance.heroInfoData[_idHero - 1].ImageName;
        gameObject.SetActive(true);
        GameManagers.instance.nameStack.Push(gameObject.name);
    }
}
