/*
 * Instance wrappers for AskForRatingModule's static calls, usable as UI button targets.
 */
using UnityEngine;

public class AskForRatingFunctions : MonoBehaviour {
    public void NeverShowAgain()
    {
        AskForRatingModule.NeverShowAgain();
    }

    public void OpenUrl()
    {
        AskForRatingModule.OpenUrl();
    }

}
