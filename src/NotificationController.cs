/*
 * Keeps numHero, the count of heroes flagged open in ConnectData's list, recounted only when
 * UpdateNotification runs.
 */
using UnityEngine;

public class NotificationController : MonoBehaviour
{
    public static NotificationController instances;

    public int numHero;

    void Awake()
    {
        instances = this;
    }

    // Shows how many heroes the player has opened.
    public void UpdateNotification()
    {
        // Reset first so a recount replaces the old total.
        numHero = 0;
        foreach (Hero item in ConnectData.instance.heroes)
        {
            if (item.IsOpen) numHero++;
        }
    }
}
