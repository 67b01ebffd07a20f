/*
 * Drives a reward popup that shows either the cash and diamond amounts or exactly one of the
 * unlock, double-reward and starter-pack groups. Each display method sets which groups are active,
 * and ClaimDisplay also writes the amount labels.
 */
using UnityEngine;
using UnityEngine.UI;

public class CashDiamondPopup : MonoBehaviour
{
	public GameObject cashGroup;

	public GameObject diamondGroup;

    public GameObject unlockGroup;

    public GameObject doubleRewardGroup;

    public GameObject starterPackGroup;

	public Text txtCashAmount;

	public Text txtDiamondAmount;

	public void SetCashGroupActive(bool active)
	{
		cashGroup.SetActive (active);
	}

	public void SetDiamondGroupActive(bool active)
	{
		diamondGroup.SetActive (active);
	}

    public void ClaimDisplayUnlockAll()
    {
        cashGroup.SetActive(false);
        diamondGroup.SetActive(false);
        unlockGroup.SetActive(true);
        doubleRewardGroup.SetActive(false);
        starterPackGroup.SetActive(false);
    }

    public void ClaimDisplayPermaDouble()
    {
        cashGroup.SetActive(false);
        diamondGroup.SetActive(false);
        unlockGroup.SetActive(false);
        doubleRewardGroup.SetActive(true);
        starterPackGroup.SetActive(false);
    }

    public void ClaimDisplayStarterPack()
    {
        cashGroup.SetActive(false);
        diamondGroup.SetActive(false);
        unlockGroup.SetActive(false);
        doubleRewardGroup.SetActive(false);
        starterPackGroup.SetActive(true);
    }

	public void ClaimDisplay(int cashAmount = 0, int diamondAmount = 0)
	{
        // These null checks let ClaimDisplay skip groups that are not assigned, while the cash and
        // diamond groups and labels must always be set.
        if (starterPackGroup != null && starterPackGroup.activeSelf)
        {
            starterPackGroup.SetActive(false);
        }

        if(unlockGroup != null && unlockGroup.activeSelf) //If previously active, make sure to set it to inactive before setting active again.
        {
            unlockGroup.SetActive(false);
        }

        if(doubleRewardGroup != null && doubleRewardGroup.activeSelf) //If previously active, make sure to set it to inactive before setting active again.
        {
            doubleRewardGroup.SetActive(false);
        }

		txtCashAmount.text = "+$" + cashAmount;
		txtDiamondAmount.text = "+" + diamondAmount;

		// The text is written first, but zero or negative amounts hide their group, so
		// ClaimDisplay(500) shows "+$500" and hides the diamond group.
		if(cashAmount <= 0){
			cashGroup.SetActive(false);
		}else{
			cashGroup.SetActive(true);
		}

		if(diamondAmount <= 0){
			diamondGroup.SetActive(false);
		}else{
			diamondGroup.SetActive(true);
		}

	}
}
