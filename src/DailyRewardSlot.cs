/*
 * Drives one daily reward slot by showing exactly one of three child groups and writing the same
 * amount string into two labels. SetState maps GREY to disabledGroup, GREEN to activeGroup and
 * GREEN_CANNOT_CLAIM to activeDoneGroup, hiding the other two. Every change is guarded by the
 * current value, so repeated calls with the same state or text leave the objects untouched.
 */
using UnityEngine;
using UnityEngine.UI;

public class DailyRewardSlot : MonoBehaviour
{
    public enum RewardState { GREY, GREEN, GREEN_CANNOT_CLAIM }

    public Text txtActiveAmount;
    public Text txtDisabledAmount;
    public GameObject activeGroup;
    public GameObject disabledGroup;
    public GameObject activeDoneGroup;

    /// <summary>
    /// A value outside the three enum members matches no case and leaves all groups as they are.
    /// </summary>
    public void SetState(RewardState state)
    {
        switch (state)
        {
            case RewardState.GREY:
                if (activeGroup.activeSelf)
                {
                    activeGroup.SetActive(false);
                }

                if (!disabledGroup.activeSelf)
                {
                    disabledGroup.SetActive(true);
                }

                if (activeDoneGroup.activeSelf)
                {
                    activeDoneGroup.SetActive(false);
                }

                break;
            case RewardState.GREEN:
                if (!activeGroup.activeSelf)
                {
                    activeGroup.SetActive(true);
                }

                if (disabledGroup.activeSelf)
                {
                    disabledGroup.SetActive(false);
                }

                if (activeDoneGroup.activeSelf)
                {
                    activeDoneGroup.SetActive(false);
                }

                break;
            case RewardState.GREEN_CANNOT_CLAIM:
                if (activeGroup.activeSelf)
                {
                    activeGroup.SetActive(false);
                }

                if (disabledGroup.activeSelf)
                {
                    disabledGroup.SetActive(false);
                }

                if (!activeDoneGroup.activeSelf)
                {
                    activeDoneGroup.SetActive(true);
                }

                break;
        }
    }

    /// <summary>
    /// Both labels receive the text so the amount is right whichever of the active or disabled
    /// group is visible. Each label is assigned only when its text differs.
    /// </summary>
    public void UpdateAmountText(string text)
    {
        if (txtActiveAmount.text != text)
        {
            txtActiveAmount.text = text;
        }
        if (txtDisabledAmount.text != text)
        {
            txtDisabledAmount.text = text;
        }
    }
}
