/*
 * On iOS, rating calls the binding, which does nothing here, then runs the base behavior.
 */
using UnityEngine;

public class AVRatingsManagerIOS : AVRatingsManager
{
    protected override void OnStart()
    {
        base.OnStart();
    }

    public override void AskToRate()
    {
        AVRatingsManagerBinding.AskToRate("Angry Gran Run");

        base.AskToRate();
    }
}
