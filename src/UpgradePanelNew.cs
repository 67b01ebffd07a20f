/*
 * Keeps the garage upgrade panel in sync with GarageMaster: every frame it writes the speed,
 * handling and braking prices and increments, then marks the stats that are fully upgraded.
 * Enabling the panel raises the static onEnable event with a null argument and logs a warning when
 * nobody listens.
 */
using UnityEngine;
using UnityEngine.UI;
using Assets.Source.UI.Base;
using Assets.Source.GarageSystem;
using I2.Loc;
using Assets.Source.UI.Components;

public class UpgradePanelNew : MonoBehaviour {
	/// <summary>
	/// Static, so one subscription receives the enables from every instance of this panel.
	/// </summary>
	public static event onPanel onEnable;
	public Text txtSpeedUpgradePrice;
	public Text txtHandlingUpgradePrice;
	public Text txtBrakingUpgradePrice;

	public Text txtSpeedIncrement;
	public Text txtHandlingIncrement;
	public Text txtBrakingIncrement;

    public Button btnSpeedUpgrade;
    public Button btnHandlingUpgrade;
    public Button btnBrakingUpgrade;

    void Start () {
	}

	public void OnEnable() 
	{
		reportPanelEnable();
	}

	private void reportPanelEnable(){
		if(onEnable != null) {
			onEnable(null);
		}
		else {
			Debug.LogWarning("No listeners found for event 'onEnable'");
		}
	}

	// Update is called once per frame
	void Update () {
		// Order matters: MaxUpgradeCheck runs last so that its localized MAX text replaces the
		// price just written; in the reverse order, the price would overwrite MAX.
		UpdatePriceLabels();
		UpdateIncrementLabels();
        MaxUpgradeCheck();
	}

	void UpdatePriceLabels(){
		txtSpeedUpgradePrice.text = GarageMaster.instance.speedUpgradePrice.ToString();
		txtHandlingUpgradePrice.text = GarageMaster.instance.handlingUpgradePrice.ToString();
		txtBrakingUpgradePrice.text = GarageMaster.instance.brakingUpgradePrice.ToString();
	}
	
	void UpdateIncrementLabels(){
		// Increments come from GarageMaster for each upgrade type and are shown with default
		// ToString formatting.
		txtSpeedIncrement.text = GarageMaster.instance.GetUpgradeIncrementValue(UpgradeButton.UPGRADE_TYPE.SPEED).ToString();
		txtHandlingIncrement.text = GarageMaster.instance.GetUpgradeIncrementValue(UpgradeButton.UPGRADE_TYPE.HANDLING).ToString();
		txtBrakingIncrement.text = GarageMaster.instance.GetUpgradeIncrementValue(UpgradeButton.UPGRADE_TYPE.BRAKING).ToString();
	}

	void MaxUpgradeCheck()
	{
		// A full stat shows MAX and disables its button; otherwise the button is enabled again, so
		// the state follows GarageMaster every frame.
		if(GarageMaster.instance.isCurrentSpeedUpgradeFull){
			txtSpeedUpgradePrice.text = ScriptLocalization.Get("MAINMENU/MAX");
            btnSpeedUpgrade.interactable = false;
        }
        else
        {
            btnSpeedUpgrade.interactable = true;
        }

        if (GarageMaster.instance.isCurrentHandlingUpgradeFull){
			txtHandlingUpgradePrice.text = ScriptLocalization.Get("MAINMENU/MAX");
            btnHandlingUpgrade.interactable = false;
        }
        else
        {
            btnHandlingUpgrade.interactable = true;
        }

        if (GarageMaster.instance.isCurrentBrakingUpgradeFull){
			txtBrakingUpgradePrice.text = ScriptLocalization.Get("MAINMENU/MAX");
            btnBrakingUpgrade.interactable = false;
        }
        else
        {
            btnBrakingUpgrade.interactable = true;
        }


    }
}
