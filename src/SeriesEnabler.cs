/*
 * Steps through a list of items one at a time. Each item enables its GameObject and fires its
 * event, then Update waits until every object in its wait list is inactive before moving to the
 * next. ExecuteSeries restarts from index 0, and isExecuting turns false once the index passes the
 * end.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Events;

[System.Serializable]
public class SeriesItem {
	public GameObject targetToEnable;
	public List<GameObject> targetsWaitDisabled;
	public UnityEvent runOnEnable;
}

public class SeriesEnabler : MonoBehaviour {
	
	public List<SeriesItem> sequence;

	int currentIndex;
	SeriesItem currentItem;
	bool isExecuting;

	public void ExecuteSeries() {
		currentIndex = 0;
		ExecuteItem ();
	}

	void ExecuteItem() {

		if(sequence.Count > currentIndex) {
			// execute current
			currentItem = sequence [currentIndex];
			isExecuting = true;

			if (currentItem.targetToEnable != null) {
				currentItem.targetToEnable.SetActive (true);
			}

			if (currentItem.runOnEnable != null) {
				currentItem.runOnEnable.Invoke ();
			}

		} else {
			isExecuting = false;
		}

	}

	void RunNextItem() {
		currentIndex++;
		ExecuteItem ();
	}

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	
		if (isExecuting == true) {
		
			bool anyWaitTargetActive = false;

			// With an empty wait list no target counts as active, so that item advances on the
			// next frame; a null entry throws.
			for (int i = 0; i < currentItem.targetsWaitDisabled.Count; i++) {
			
				if (currentItem.targetsWaitDisabled [i].activeSelf == true) {
					anyWaitTargetActive = true;
				}
			
			}
			
			// if current item obects are gone, move to next item
			if (anyWaitTargetActive == false) {
				// show next item
				RunNextItem ();
			}
		}
	}
}
