/*
 * On Mac, startup and rating only run the base class behavior.
 */
using UnityEngine;

public class AVRatingsManagerMac : AVRatingsManager
{
    protected override void OnStart()
    {
        base.OnStart();
    }

    public override void AskToRate()
    {
        base.AskToRate();
    }
}
