using UnityEngine;
using UnityEngine.UI;
using Assets.Source.Game.Race;

public class DistanceMilestone : MonoBehaviour {

    /// <summary>
    /// Entries are in km and repeat per decade: 1, 2, 5, then 10, 20, 50, then 100, and so on.
    /// </summary>
    private int[] milestones = new int[] { 1, 2, 5};
    private float milestonetiplier; //in metres
    private int nextMilestoneIdx;
    private float showtimer;
    public GameObject text;
		public GameObject txtlower;

    // Use this for initialization
    void Start () {
        // Converts the km entries to metres to match DistanceTraveled.
        milestonetiplier = 1000.0f; // down below, i will convert the distanceTraveled from metres to km,
        nextMilestoneIdx = 0;
    }
	
	// Update is called once per frame
	void Update ()
    {
        float distance = RaceMaster.instance.DistanceTraveled;
        // Counts down every frame. Each hit refills it so both texts stay visible for 3 seconds.
        showtimer -= Time.deltaTime;

        // We want to convert from meters to kim so in the milestione list, 1,2,3 will make more sense 
        float thisMilestone = milestones[nextMilestoneIdx] * milestonetiplier;

        // At most one milestone is passed per frame, and the distance must exceed it strictly.
        if (distance > thisMilestone)
        {
            // The bonus is 20% of the milestone in metres. For example, 1 km gives 200 points and
            // 20 km gives 4000.
            int bonus = (int)((thisMilestone) * 0.2f);
				RaceMaster.instance.bonusPoints += bonus;
					txtlower.GetComponent<Text>().text = "+" + bonus.ToString() + " BONUS POINTS";
            // Target Hit!
            text.GetComponent<Text>().text = (thisMilestone/1000.0f).ToString() +" KM ACHIEVED!";
            nextMilestoneIdx++;
            if (nextMilestoneIdx >= milestones.Length)
            {
                // reached end of the array, go back to beginning and multiple the 'km'
                nextMilestoneIdx = 0;
                // After 5 km comes 10 km, because the index wraps to 0 and the multiplier grows
                // tenfold.
                milestonetiplier *= 10.0f;
            }

            showtimer = 3.0f;
        }

        if (showtimer > 0.0f)
        {
            text.SetActive(true);
            txtlower.SetActive(true);
        }
        else
        {
            text.SetActive(false);
            txtlower.SetActive(false);
        }


    }
}
