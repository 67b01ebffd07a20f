/*
 * Shows end-of-race results and pays them out. Awake, through initializePanel, copies the race
 * statistics from RaceMaster into animated counters, formats the elapsed time and sets a cash
 * ratio for each category. Start then turns each statistic into cash and credits the player. It
 * also records the score against the selected game type's high score and saves the profile. The
 * ratios are set in Awake, so they are in place before Start computes the cash.
 */
using UnityEngine;

using Assets.Source.UI.Base;
using Assets.Source.DataControl.GameData;
using Assets.Source.DataControl.Profile;

using Assets.Source.Game.Race;

using UnityEngine.UI;
using System;

namespace Assets.Source.UI
{
    public class GameOverPanel : BasePanel
    {
        /// <summary>
        /// Static and read only when the payout runs; nothing in this class resets it, so it stays
        /// set for later races.
        /// </summary>
        public static bool shouldDoubleReward = false;
        [Space(15)]      
        public NumberAnimation totalScoreText;
        public NumberAnimation totalDistanceText;
        public NumberAnimation closeOvertakesCount;
        public NumberAnimation keepAboveText;
        public NumberAnimation oppositeDirection;
        public Text timeElapsed;
        public NumberAnimation otherbonus;


        [Space(15)]      
        public NumberAnimation totalDistanceRewardText;
        public NumberAnimation closeOvertakesCountRewardText;
        public NumberAnimation keepAboveRewardText;
        public NumberAnimation oppositeDirectionRewardText;
        public NumberAnimation otherbonuscash;
        public Text totalCashRewardText;

        bool _isRaceFinished;

        int _totalDistanceCash, _closeOvertakesCash, _keepAboveCash, _oppositeDirCash,_bonusCash;
        int _totalCashReward;

        float _distanceRatio, _overtakesRatio, _keepAboveRatio, _oppositeDirRatio,_bonusRatio;

        public void Awake()
        {
            this.initializePanel();
        }


        public void Start()
        {
            this.updateGameOverResults();
        }

        public void setPanelData(object args)
        {
            
        }

        public override void initializePanel()
        {
            this._isRaceFinished = false;
            this.totalScoreText.toValue = RaceMaster.instance.TotalScore;
            this.totalDistanceText.toValue = RaceMaster.instance.DistanceTraveled;
            this.closeOvertakesCount.toValue = RaceMaster.instance.OvertakesScore;
            this.keepAboveText.toValue = RaceMaster.instance.HighSpeedScore;
            this.oppositeDirection.toValue= (int)RaceMaster.instance.OppositeDirTime;

            // Elapsed time is cut to whole seconds: 3725.9 becomes 3725 and shows as 01:02:05.
            // Hours is the hours part of a day, so from 24 hours up the days are dropped.
            TimeSpan t = new TimeSpan(0, 0, 0, (int)RaceMaster.instance.elapsedTime, 0);

            string elapsedText = string.Format("{0:00}:{1:00}:{2:00}",
                                    t.Hours,
                                    t.Minutes,
                                    t.Seconds);

                AnalyticsHelper.GA_CustomEvent("gameover:timetakensec", (float)t.TotalSeconds);
           this.timeElapsed.text = elapsedText;

            this._distanceRatio = 0.1f;
            this._overtakesRatio = 0.03f;
            this._keepAboveRatio = 1f;
            this._oppositeDirRatio = 5f;
            this._bonusRatio = 0.1f;

        }

        public void updateGameOverResults()
        {
            // This flag makes the payout run once per initializePanel; initializePanel clears it
            // again, so calling both a second time pays again.
            if (!this._isRaceFinished)
            {
                this._isRaceFinished = true;

                // Mathf.RoundToInt rounds halves to the even integer, so 12.5 gives 12 and 13.5
                // gives 14.
                this._totalDistanceCash    = Mathf.RoundToInt(RaceMaster.instance.DistanceTraveled * this._distanceRatio);
                this.totalDistanceRewardText.toValue = _totalDistanceCash;

                this._closeOvertakesCash   = Mathf.RoundToInt(RaceMaster.instance.OvertakesScore * this._overtakesRatio);
                this.closeOvertakesCountRewardText.toValue = this._closeOvertakesCash;

                this._keepAboveCash        = Mathf.RoundToInt(RaceMaster.instance.HighSpeedScore * this._keepAboveRatio);
                this.keepAboveRewardText.toValue = this._keepAboveCash;

                this._oppositeDirCash      = Mathf.RoundToInt(RaceMaster.instance.OppositeDirTime * this._oppositeDirRatio);
                this.oppositeDirectionRewardText.toValue = this._oppositeDirCash;

                this._bonusCash      = Mathf.RoundToInt(RaceMaster.instance.bonusPoints * this._bonusRatio);
                // The bonus row shows raw bonus points, while its cash row shows the converted
                // amount.
                this.otherbonus.toValue = RaceMaster.instance.bonusPoints;
                this.otherbonuscash.toValue = this._bonusCash;


                // Example: distance 1234 gives 123, overtakes score 500 gives 15, high speed 12
                // gives 12, 3.4 s opposite gives 17 and bonus 250 gives 25, for a total of 192.
                this._totalCashReward      = _totalDistanceCash + _closeOvertakesCash + _keepAboveCash + _oppositeDirCash+ _bonusCash;
                AnalyticsHelper.GA_CustomEvent("gameover:distancecash", _totalDistanceCash);
                AnalyticsHelper.GA_CustomEvent("gameover:overtakecash", _closeOvertakesCash);
                AnalyticsHelper.GA_CustomEvent("gameover:speedcash", _keepAboveCash);
                AnalyticsHelper.GA_CustomEvent("gameover:oppositecash", _oppositeDirCash);
                AnalyticsHelper.GA_CustomEvent("gameover:bonuscash", _bonusCash);
                AnalyticsHelper.GA_CustomEvent("gameover:totalcashearned", _totalCashReward);
                // With doubling, the label reads "192 x 2 = 384" and 384 is credited; otherwise
                // the label and the credit are both 192.
                if (shouldDoubleReward)
                {
                    Debug.Log("Double");
                    this.totalCashRewardText.text = this._totalCashReward + " x 2 = " + ( this._totalCashReward * 2);
                    ProfileDataContainer.instance.addUserCash(this._totalCashReward * 2);
                }
                else
                {
                    Debug.Log("No Double");
                    this.totalCashRewardText.text = this._totalCashReward.ToString();
                    ProfileDataContainer.instance.addUserCash(this._totalCashReward);
                }

                // Any game type other than ONE_WAY is recorded as a two-way score.
                if (GameDataContainer.instance.gameType == GameDataContainer.GAME_TYPE.ONE_WAY)
                    ProfileDataContainer.instance.setHighestScoreOneWay(RaceMaster.instance.TotalScore);
                else
                    ProfileDataContainer.instance.setHighestScoreTwoWays(RaceMaster.instance.TotalScore);

                // Saving after both the cash credit and the score update stores them together.
                ProfileDataContainer.instance.saveContainer();
            }
        }
    }
}
