/*
 * Each frame, enables this Image as a lock icon when the wheel slot at wheelIndex is not unlocked;
 * Start must fetch the Image before the first Update.
 */
using UnityEngine;
using Assets.Source.DataControl.VehiclesData;
using Assets.Source.DataControl.CarsData.Components;
using UnityEngine.UI;

public class UpdateWheelLockIcon : MonoBehaviour {

	WheelDataSlot[] wheelsSlotsObjects;
	public int wheelIndex;
	private Image lockIcon;

	void updateLockedButtons ()
	{
		wheelsSlotsObjects = CarsResourcesContainer.instance.wheelsDataSlots;
		
		if(wheelsSlotsObjects[wheelIndex].wheelSpecs.isUnlocked == false ) {
			lockIcon.enabled = true;
		} 
		else {
			lockIcon.enabled = false;
		}		
	}

	void Start(){
		lockIcon = GetComponent<Image>();
	}

	void Update ()
	{
		updateLockedButtons();
	}



}
