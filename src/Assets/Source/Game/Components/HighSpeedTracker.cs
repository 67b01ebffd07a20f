/*
 * Scores driving at high speed. Each frame while the race is on and a player car exists, it picks
 * a speed tier multiplier from GameData thresholds and stores it in RaceMaster for others to read.
 * It then adds 10 points per second scaled by that multiplier. Time spent at or above the warmup
 * speed is tracked separately and reported to one decimal place.
 */
using UnityEngine;
using Assets.Source.Game.Race;

namespace Assets.Source.Game.Components
{
    public class HighSpeedTracker
    {
        float _highSpeedScore;
        float _scoreIncrementValue;
        float _highSpeedTime;

        public HighSpeedTracker()
        {
            resetTracker();
            _scoreIncrementValue = 10;
        }

        public void updateHighSpeedTracker()
        {
            if (RaceMaster.instance.IsGameOn && RaceMaster.instance.playerCarReference != null)
            {
                float speed = RaceMaster.instance.playerCarReference.RealDrivingSpeed;
                // The tiers are tested from fastest to slowest, so the first threshold the speed
                // reaches selects the multiplier. Any speed below the speeding threshold gets the
                // warmup multiplier.
                RaceMaster.instance.highspeedscoremultiplier = speed >= GameData.requiredSpeedForUltrasonic ? GameData.multiplierScoreSpeedForUltrasonic
                    : speed >= GameData.requiredSpeedForHypersonic ? GameData.multiplierScoreSpeedForHypersonic
                    : speed >= GameData.requiredSpeedForSupersonic ? GameData.multiplierScoreSpeedForSupersonic
                    : speed >= GameData.requiredSpeedForSpeeding ? GameData.multiplierScoreSpeedForSpeeding : GameData.multiplierScoreSpeedForWarmup;
                // Score grows 10 per second times the multiplier, which is 0 below the speeding
                // speed. For example, multiplier 2 over 3 s gives 60.
                _highSpeedScore += _scoreIncrementValue * Time.deltaTime * RaceMaster.instance.highspeedscoremultiplier;

                // Time at the warmup speed (40) or above is counted apart from the score.
                if (RaceMaster.instance.playerCarReference.RealDrivingSpeed >= GameData.requiredSpeedForWarmup)
                    _highSpeedTime += Time.deltaTime;
            }
        }

        public int getHighSpeedScore()
        {
            return Mathf.RoundToInt(_highSpeedScore);
        }

        public float getHighSpeedTime()
        {
            // Rounds to one decimal place, for example 12.34 s becomes 12.3.
            return (float)System.Math.Round(_highSpeedTime, 1);
        }

        public void resetTracker()
        {
            _highSpeedScore = 0.0f;
        }
    }

}
