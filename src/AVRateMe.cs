/// <summary>
/// Asks in a YES/NO box whether the player will rate the game. On YES it calls AVRatingsManager's
/// AskToRate, and it always runs the caller's callback after that.
/// </summary>
public class AVRateMe
{
    // callback runs when the box closes, whatever the answer.
    public static void ShowRateMePopup(System.Action callback)
    {
        AVMsgBox.Show("Rate Rex Racer", "Enjoying Rex Racer? Would you like to rate it?", AVMsgBoxType.YES_NO, delegate(AVMsgBoxResponse response)
        {
            if (response == AVMsgBoxResponse.YES)
                AVRatingsManager.Instance.AskToRate();

            if (callback != null)
                callback();
        });
    }
}
