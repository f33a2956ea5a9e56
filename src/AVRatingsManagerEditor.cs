/*
 * In the editor, a rating request writes a log line, then runs the base behavior.
 */
using UnityEngine;

public class AVRatingsManagerEditor : AVRatingsManager
{
    protected override void OnStart()
    {
        base.OnStart();
    }

    public override void AskToRate()
    {
        Debug.Log("Asking to rate");
        base.AskToRate();
    }
}
