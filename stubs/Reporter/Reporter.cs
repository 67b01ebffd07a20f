// Stand-in for the Reporter log viewer whose ReporterGUI is in the game: it draws nothing.
using UnityEngine;

public class Reporter : MonoBehaviour {
    public void OnGUIDraw() { }
}
