/*
 * Each frame it waits for the race to be ending soon. When that happens it plays the destroyed
 * sound, shows the panel, adds a speed-based bonus to the race's bonus points and shows one of
 * four localized quotes.
 */
using UnityEngine;
using UnityEngine.UI;
using Assets.Source.Game.Race;

public class KilledPopup : MonoBehaviour
{
    public GameObject bonusTxt;
    public GameObject QuoteOfTheDay;
    public GameObject panel;

	// Use this for initialization
	void Start ()
    {
	
	}

	// Update is called once per frame
	void Update ()
    {
	    // Activating the panel makes this check fail on later frames, so the payout happens only
	    // once while the panel stays open.
	    if(!panel.activeSelf && RaceMaster.instance.gameEndingSoon)
        {
            Assets.Source.Audio.Components.AudioObject.instance.playDestroyedSound();

            // The bonus is driving speed times five with the fraction dropped; for example, 23.7
            // gives 118.
            panel.SetActive(true);
            //calculate bonus
            var bonus = (int)(RaceMaster.instance.playerCarReference.RawDrivingSpeed*5f);
            //set bonus
            RaceMaster.instance.bonusPoints += bonus;
            bonusTxt.GetComponent<Text>().text = "+"+ bonus.ToString();
            var quote = string.Empty;
            // With int arguments the upper bound is excluded, so the results 0 to 3 map onto the
            // four cases.
            var randomNumber = Random.Range(0,4);
            switch(randomNumber)
            {
                case 0: quote = I2.Loc.ScriptLocalization.Get("GAME/QUOTE1"); break;
                case 1: quote = I2.Loc.ScriptLocalization.Get("GAME/QUOTE2"); break;
                case 2: quote = I2.Loc.ScriptLocalization.Get("GAME/QUOTE3"); break;
                case 3: quote = I2.Loc.ScriptLocalization.Get("GAME/QUOTE4"); break;
            }
            QuoteOfTheDay.GetComponent<Text>().text = quote;
        }
	}
}
