/*
 * A Unity component whose Start and Update hooks are both empty.
 */
using UnityEngine;
using UnityEngine.UI;

public class HideIfButtonDisabled : MonoBehaviour {
	void Start () {
	
	}
	void Update () {
	
	}
}
