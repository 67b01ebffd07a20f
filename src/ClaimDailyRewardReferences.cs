using UnityEngine;

/// <summary>
/// Icons of the daily reward claim popup; only the one of the claimed currency is shown.
/// </summary>
public class ClaimDailyRewardReferences : MonoBehaviour {
    public GameObject cashIcon;
    public GameObject diamondIcon;

    public void UseCashIcon() {
        cashIcon.SetActive(true);
        diamondIcon.SetActive(false);
    }

    public void UseDiamondIcon() {
        cashIcon.SetActive(false);
        diamondIcon.SetActive(true);
    }
}
