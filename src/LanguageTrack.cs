using UnityEngine;
using I2.Loc;
using UnityEngine.Events;
using UnityEngine.UI;

public class LanguageTrack : MonoBehaviour {
	void Awake(){
		// Without a Button on this object, no language event is ever sent.
		Button button = GetComponent<Button>();
		if (button)
			button.onClick.AddListener(() => {OnClick();});
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void tracklang(){
		AnalyticsHelper.GA_CustomEvent("languagetrack:"+LocalizationManager.CurrentLanguageCode);
	}

	void OnClick(){
		// The language code is read 0.1 s after the click, not at the click itself.
		Invoke ("tracklang", 0.1f);
	}
}
