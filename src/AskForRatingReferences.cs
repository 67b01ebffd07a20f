/*
 * Scene holder of the rating panel that AskForRatingModule looks up.
 */
using UnityEngine;

public class AskForRatingReferences : MonoBehaviour {
    public GameObject panel;

}
