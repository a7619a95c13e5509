using UnityEngine;

/// <summary>
/// Found by tag "cabinet"; a handle that slides in calls Reset() first, which sends the cabinet's
/// handles home.
/// </summary>
public class CabinetContainer : MonoBehaviour
{
    public Drumhandle[] drumhandles;
    public GiftHandle gifthandle;

    public void Reset()
    {
        foreach (Drumhandle drumhandle in drumhandles)
        {
            drumhandle.reset();
        }
        gifthandle.reset();
    }
}
