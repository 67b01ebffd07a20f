/*
 * Each frame, enables this Image as a lock icon when the paint slot at paintIndex is not unlocked;
 * Start must fetch the Image before the first Update.
 */
using UnityEngine;
using Assets.Source.DataControl.VehiclesData;
using Assets.Source.DataControl.CarsData.Components;
using UnityEngine.UI;

public class UpdatePaintLockIcon : MonoBehaviour {

	PaintDataSlot[] paintSlotsObjects;
	public int paintIndex;
	private Image lockIcon;

	void updateLockedButtons ()
	{
		paintSlotsObjects = CarsResourcesContainer.instance.paintDataSlots;
		
		if(paintSlotsObjects[paintIndex].paintSpecs.isUnlocked == false ) {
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
