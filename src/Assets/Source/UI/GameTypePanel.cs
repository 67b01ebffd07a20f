/*
 * Game type menu panel that shows the saved best scores for one-way and two-way modes, refreshed
 * every frame from ProfileDataContainer. It stores the player's choice in GameDataContainer, where
 * the game over panel reads it to pick which best score to update.
 */
using UnityEngine;

using Assets.Source.UI.Base;
using Assets.Source.DataControl.GameData;
using Assets.Source.DataControl.Profile;

using UnityEngine.UI;

namespace Assets.Source.UI
{
    public class GameTypePanel : BasePanel
    {
        public Text highestScoreOneWayText;
        public Text highestScoreTwoWaysText;

        public void Awake()
        {
            this.initializePanel();
        }

        public void Update()
        {
            updateHighestScoreTexts();
        }

        public override void initializePanel()
        {
            // Only logs; Update still reads both texts every frame.
            if (this.highestScoreOneWayText == null || this.highestScoreTwoWaysText == null)
            {
                Debug.LogError("Some text element is not initialized");
            }
        }

        void updateHighestScoreTexts()
        {
            // The text is set only when it differs, so an unchanged score leaves the label alone
            // and a new best appears on the next frame.
            if (this.highestScoreOneWayText.text != ProfileDataContainer.instance.highestScoreOneWay.ToString())
            {
                this.highestScoreOneWayText.text = ProfileDataContainer.instance.highestScoreOneWay.ToString();
            }

            if (this.highestScoreTwoWaysText.text != ProfileDataContainer.instance.highestScoreTwoWays.ToString())
            {
                this.highestScoreTwoWaysText.text = ProfileDataContainer.instance.highestScoreTwoWays.ToString();
            }
        }

        public void selectGameTypeOneWay()
        {
            AnalyticsHelper.GA_CustomEvent("choosegametype:oneway");
            AnalyticsHelper.TrackGametypeSelect();
            GameDataContainer.instance.gameType = GameDataContainer.GAME_TYPE.ONE_WAY;
        }

        public void selectGameTypeTwoWays()
        {
            AnalyticsHelper.GA_CustomEvent("choosegametype:twoway");
            AnalyticsHelper.TrackGametypeSelect();
            GameDataContainer.instance.gameType = GameDataContainer.GAME_TYPE.TWO_WAYS;
        }


    }
}
