/*
 * Scores time spent driving in the opposite-direction area. It subscribes to
 * OppositeDirectionTrigger's static enter and exit events to switch tracking on and off. While
 * tracking is on and the race runs with a player car, it adds 10 points and the frame time each
 * frame. IsOpposite shows whether the last counted frame was inside the area.
 */
using UnityEngine;
using Assets.Source.Game.Race;
using Assets.Source.DataControl.GameData;
using Assets.Source.Utilities;

namespace Assets.Source.Game.Components
{
    public class OppositeDirectionTracker : IMessaging
    {
        float _oppositeDirScore;
        float _oppositeDirTime;

        /// <summary>
        /// With the target speed at 0, the speed check passes any non-negative speed.
        /// </summary>
        int _targetSpeedValue;
        float _scoreIncrementValue;

        public bool IsOpposite { get { return _isOppo; } }

        bool _isOppo;

        bool _isEnabled;
        public bool IsEnabled { get { return _isEnabled; } private set { _isEnabled = value; } }

        public OppositeDirectionTracker()
        {
            subscribe();
            resetTracker();
            _targetSpeedValue = 0;
            _scoreIncrementValue = 10;
        }

        ~OppositeDirectionTracker()
        {
            unsubscribe();
        }

        public void updateOppositeDirTracker()
        {
            if (RaceMaster.instance.IsGameOn && RaceMaster.instance.playerCarReference != null && RaceMaster.instance.playerCarReference.RealDrivingSpeed >= _targetSpeedValue)
            {
                // The flag is cleared each qualifying frame and set again only while enabled. When
                // the race is off or there is no car, it keeps its last value.
                _isOppo = false;

                if (_isEnabled)
                {
                    // The score has no speed multiplier, so 2 s inside the area adds 20 points and
                    // 2.0 s of time.
                    _oppositeDirScore += _scoreIncrementValue * Time.deltaTime;
                    _oppositeDirTime += Time.deltaTime;

                    _isOppo = true;
                }
            }
        }

        public int getOppDirScore()
        {
            return Mathf.RoundToInt(_oppositeDirScore);
        }

        public float getOppDirTime()
        {
            return (float)System.Math.Round(_oppositeDirTime, 1);
        }

        public void resetTracker()
        {
            _oppositeDirScore = 0.0f;
        }

        void enableTracking()
        {
            IsEnabled = true;
        }

        void disableTracking()
        {
            IsEnabled = false;
        }

        /// <summary>
        /// The events are static, so every tracker instance subscribed here reacts to any
        /// OppositeDirectionTrigger in the scene.
        /// </summary>
        public void subscribe()
        {
            OppositeDirectionTrigger.onEnter += enableTracking;
            OppositeDirectionTrigger.onExit += disableTracking;
        }

        public void unsubscribe()
        {
            OppositeDirectionTrigger.onEnter -= enableTracking;
            OppositeDirectionTrigger.onExit -= disableTracking;
        }
    }
}
