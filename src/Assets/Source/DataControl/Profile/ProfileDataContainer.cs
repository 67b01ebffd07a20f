/*
 * Keeps the player's cash, diamonds and best scores for the two game types, persisted as four
 * PlayerPrefs integers. Spending clamps at zero, and the score setters only ever raise a record.
 * Load falls back to 0 for a missing key, while reset writes 250 cash and 3 diamonds and saves at
 * once. The field initializers 500 and 8 apply only until load or reset runs.
 */
using UnityEngine;
using UnityEngine.UI;
using Assets.Source.DataControl.Base;

namespace Assets.Source.DataControl.Profile {
    public class ProfileDataContainer : BaseDataContainer {
        
        public static ProfileDataContainer instance;

        [Header("Highest score")]
        public int highestScoreOneWay;
        public int highestScoreTwoWays;

        public int userCash = 500;
        public int userDiamonds = 8;

        public int getUserCash() {
            return userCash;
        }

        public void addUserCash(int amount) {
            userCash += amount;
        }

        public void addUserDiamonds(int amount) {
            userDiamonds += amount;
        }

        public int getUserDiamonds() {
            return userDiamonds;
        }

        /// <summary>
        /// This clamps rather than refusing: 100 cash minus 150 gives 0, so callers that need
        /// enough money must check first.
        /// </summary>
        public void subtractCash(int amount) {
            userCash -= amount;
            if (userCash < 0) {
                userCash = 0;
            }
        }

        public void subtractDiamonds(int amount) {
            userDiamonds -= amount;
            if(userDiamonds < 0) {
                userDiamonds = 0;
            }
        }

        /// <summary>
        /// The comparison is strictly greater, so an equal score leaves the record as it is.
        /// </summary>
        public void setHighestScoreOneWay(int amount) {
            if(amount > highestScoreOneWay) {
                highestScoreOneWay = amount;
            }
        }

        public void setHighestScoreTwoWays(int amount) {
            if (amount > highestScoreTwoWays) {
                highestScoreTwoWays = amount;
            }
        }

        public override void initializeContainer() {
            instance = this;
        }

        public override void saveContainer() {
            PlayerPrefs.SetInt("usercash", userCash);
            PlayerPrefs.SetInt("userdiamonds", userDiamonds);
            PlayerPrefs.SetInt("highscoreoneway", highestScoreOneWay);
            PlayerPrefs.SetInt("highscoretwoways", highestScoreTwoWays);
            Debug.Log("Saved profile");
        }

        public override void loadContainer() {
            userCash = PlayerPrefs.GetInt("usercash", 0);
            userDiamonds = PlayerPrefs.GetInt("userdiamonds", 0);
            highestScoreOneWay = PlayerPrefs.GetInt("highscoreoneway", 0);
            highestScoreTwoWays = PlayerPrefs.GetInt("highscoretwoways", 0);
            Debug.Log("Loaded profile");
        }

        public override void createContainerData() {
            resetContainer();
        }

        /// <summary>
        /// Ends with saveContainer, so the reset values are stored before DataMaster loads them in
        /// OnEnable.
        /// </summary>
        public override void resetContainer() {
            Debug.Log("Reset Profile");
            userCash = 250;
            userDiamonds = 3;
            highestScoreOneWay = 0;
            highestScoreTwoWays = 0;
            saveContainer();
        }
    }
}
