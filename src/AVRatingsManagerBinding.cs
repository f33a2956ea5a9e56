/*
 * Rating binding whose AskToRate ignores the app name it is given and does nothing.
 */
using UnityEngine;


public class AVRatingsManagerBinding {

    public static void AskToRate(string appName) { }
}
