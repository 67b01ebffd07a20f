using UnityEngine;
using UnityEngine.UI;
using I2.Loc;

public class BuyNowStarterPackLabel : MonoBehaviour {

	// Use this for initialization
	void OnEnable () {
        // Rebuilt on each enable. Only the prefix is translated; the price text is fixed.
        GetComponent<Text>().text = ScriptLocalization.Get("IAP/BUY NOW") + " - $1.99";
	}

    // Update is called once per frame
    void Update () {
	
	}
}
