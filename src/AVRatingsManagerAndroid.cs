/*
 * On Android, rating first opens the native rating request with the app's package name, then runs
 * the base rating step. Startup adds nothing to the base class.
 */
using UnityEngine;

public class AVRatingsManagerAndroid : AVRatingsManager
{
    protected override void OnStart()
    {
        base.OnStart();
    }

    public override void AskToRate()
    {
        AVAndroidInterface.RateGame("Rex Racer", AVAppConstants.AndroidPackageName);

        base.AskToRate();
    }
}
