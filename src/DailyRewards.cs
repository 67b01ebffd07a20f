using Assets.Source.Audio.Components;
using Assets.Source.DataControl.Profile;
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// This is the daily rewards! :D
/// 
/// Here's how the flow works
/// 1) On start, check whether a new day has started since the last claim,
/// if not, hide the daily rewards
///
/// 2) If a new day has started, show the reward slots and let him click the claim button,
/// this will show him the reward he earns in the claim popup
///
/// After the last day the streak loops back to 0.
/// 
/// HOW TO KNOW A NEW DAY HAS STARTED?
/// Compare datetime now with the times stored as binary in PlayerPrefs
/// </summary>
public class DailyRewards : MonoBehaviour
{
    public Text popuptext;
    public DailyRewardSlot[] dailyRewardSlots;
    public GameObject claimpopup;

    // Hidden Variables
    int streak;
    int cappedstreak;

    // The time it was when the player last played the game
    private System.DateTime lastplayedtime;

    // The time he claimed daily rewards
    private DateTime lastclaimtime;

    /// <summary>
    /// References to claim rewards popups
    /// </summary>
    public ClaimDailyRewardReferences claimDailyRewardReferences;

    /// <summary>
    /// Zeroes the streak and stamps the claim time as now, persisting both so the next launch sees
    /// the reset.
    /// </summary>
    void ResetStreak()
    {
        streak = 0;
        cappedstreak = 0;
        PlayerPrefs.SetInt("dailyrewardstreak", 0);

        // set the lastclaimtime to now
        lastclaimtime = System.DateTime.Now;
        PlayerPrefs.SetString("lastclaimtime", lastclaimtime.ToBinary().ToString());
    }

    void UpdateText()
    {
        for (int i = 0; i < dailyRewardSlots.Length; i++)
        {
            DailyRewardSlot slot = dailyRewardSlots[i];

            int cashvalue = GameData.rewardCashValues[i];
            int diamondvalue = GameData.rewardDiamondValues[i];
            // A slot shows its cash amount, or the diamond amount when cash is zero.
            int amount = cashvalue > 0 ? cashvalue : diamondvalue;

            slot.UpdateAmountText(amount.ToString());

            // Slots after the streak are grey, the one at the streak is claimable and earlier ones
            // are shown as already taken.
            if (i > streak)
            {
                slot.SetState(DailyRewardSlot.RewardState.GREY);
            }
            else if (i == streak)
            {
                slot.SetState(DailyRewardSlot.RewardState.GREEN);
            }
            else
            {
                slot.SetState(DailyRewardSlot.RewardState.GREEN_CANNOT_CLAIM);
            }
        }
    }

    void Start()
    {
        // If first time, streak == 0, and the first item should be looking red and the others grey
        streak = PlayerPrefs.GetInt("dailyrewardstreak", 0); // 0 by default

        // If more than 7, its over, set to 0
        if (streak > GameData.rewardCashValues.Length - 1)
        {
            // The streak wraps to 0 once it passes the last reward index, sized by the cash table.
            streak = 0;
            PlayerPrefs.SetInt("dailyrewardstreak", 0);
        }

        // this is the image that shows, basically i track the streak increment so
        // i can reset it to 0 after player claimed

        cappedstreak = streak;

        // first time ever running this?
        if (!PlayerPrefs.HasKey("lastplayedtime"))
        {
            PlayerPrefs.SetString("lastplayedtime", System.DateTime.Now.ToBinary().ToString());
        }

        // When was the game last played?
        lastplayedtime = DateTime.FromBinary(Convert.ToInt64(PlayerPrefs.GetString("lastplayedtime", "0")));

        // When did the user last claim?
        lastclaimtime = DateTime.FromBinary(Convert.ToInt64(PlayerPrefs.GetString("lastclaimtime", "0")));

        System.DateTime now = System.DateTime.Now;

        // User might change time... OR try to abuse!
        // reset the streak and hide the daily rewards for this session
        if (now < lastplayedtime || now < lastclaimtime)
        {
            Debug.Log("Daily Reward Error, force a reset.");
            this.ResetStreak();
            this.gameObject.SetActive(false);
        }
        // Player did not login for 2 days, reset the streak
        else if (now.Date - lastclaimtime.Date > System.TimeSpan.FromDays(1))
        {
            Debug.Log("Daily Reward Expired, force a reset.");
            this.ResetStreak();

            // set player to claim,, dec 1 day from now so he can claim
            lastclaimtime = System.DateTime.Now.AddDays(-1);
            PlayerPrefs.SetString("lastclaimtime", lastclaimtime.ToBinary().ToString());

            UpdateText();
        }
        // Same day, the goodies are the same, don't let him claim yet
        else if (now.Date == lastclaimtime.Date)
        {
            Debug.Log("Daily Reward Same Day, do nothing cannot claim");
            this.gameObject.SetActive(false);
        }
        // A day passed, allow claim
        else
        {
            Debug.Log("A day passed, allow claim");

            UpdateText();
        }

        // after all that is done, update his lastplayedtime to this session
        PlayerPrefs.SetString("lastplayedtime", System.DateTime.Now.ToBinary().ToString());
    }

    public void ClickedClaim()
    {
        // by right its called on the day, so setting it to now should be enough to make sure the same day wouldnt work

        int cash = GameData.rewardCashValues[cappedstreak];
        int diamond = GameData.rewardDiamondValues[cappedstreak];

        // Wanna increment streak so the proper boxes look red
        streak++;

        // Save the new streak to player prefs
        PlayerPrefs.SetInt("dailyrewardstreak", streak);

        // set the last claim time to now
        lastclaimtime = System.DateTime.Now;
        // The claim time is saved before the rewards are granted. Reopening the same day takes the
        // same-day branch and hides the rewards.
        PlayerPrefs.SetString("lastclaimtime", lastclaimtime.ToBinary().ToString());

        // Give him his goods
        if (cash > 0)
        {
            popuptext.text = "+$" + cash.ToString();

            claimDailyRewardReferences.UseCashIcon();
        }

        if (diamond > 0)
        {
            // When both amounts are positive, the diamond text and icon replace the cash ones, but
            // both amounts are still added below.
            popuptext.text = diamond.ToString();

            claimDailyRewardReferences.UseDiamondIcon();
        }

        claimpopup.SetActive(true);

        //Sound
        AudioObject.instance.playPurchaseSound();

        ProfileDataContainer.instance.addUserCash(cash);
        ProfileDataContainer.instance.addUserDiamonds(diamond);
        ProfileDataContainer.instance.saveContainer();
    }

    private void Update()
    {
    }
}
