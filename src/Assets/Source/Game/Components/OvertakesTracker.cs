/*
 * Scores overtakes with a combo multiplier. Each overtake, whether signalled by OvertakeTrigger's
 * static event or by a call to receiveBashScore, adds 50 times the current multiplier. It shows
 * the points through ScorePopUp, restarts a 5-second combo timer and raises the multiplier.
 * updateOvertakesTracker must be called every frame so the timer counts down. When the timer runs
 * out, the multiplier returns to 1.
 */
using UnityEngine;
using Assets.Source.Game.Race;
using Assets.Source.UI.Components;
using Assets.Source.Vehicles.Components;
using Assets.Source.Utilities;

namespace Assets.Source.Game.Components
{
    public class OvertakesTracker : IMessaging
    {
        int _overtakesScore;
        int _overtakesCount;
        
        /// <summary>
        /// Starts at 1 and grows by one per overtake while the combo timer keeps running.
        /// </summary>
        private ushort _comboMultiplier = 1;
        private ushort _comboStepNum;

        float _comboTimer;
        float _comboTimerMax;

        bool _isCounterRunning;
        bool _wasScoreSpawned;

        /// <summary>
        /// Found once in the constructor and possibly absent. Calls are guarded by Unity's object
        /// truth test.
        /// </summary>
        private ComboDisplay cd;

        public OvertakesTracker()
        {
            _comboTimerMax = 5.0f;
            subscribe();
            resetTracker();
            resetComboModule();

            // A ComboDisplay must already exist in the scene when the tracker is constructed, or
            // combo steps are never shown.
            cd = Object.FindObjectOfType<ComboDisplay>();
        }

        ~OvertakesTracker()
        {
            unsubscribe();
        }

        public float getComboTimer() { return _comboTimer; }
        
        public void updateOvertakesTracker()
        {
            comboCounter();
        }

        public int getOvertakesScore()
        {
            return _overtakesScore;
        }

        public int getOvertakesCount()
        {
            return _overtakesCount;
        }

        public void resetTracker()
        {
            _overtakesScore = 0;
            _overtakesCount = 0;
        }
        
        void spawnTextMesh(int scoreVal)
        {
            if (!_wasScoreSpawned)
            {
                // The flag is cleared by both scoring methods just before this call, so each
                // overtake shows exactly one popup. ScorePopUp.instance must be set by then.
                _wasScoreSpawned = true;

                ScorePopUp.instance.receiveScoreCommand(scoreVal);
            }
        }

        void comboCounter()
        {
            if (_isCounterRunning)
            {
                _comboTimer -= Time.deltaTime;

                if (_comboTimer <= 0.0f)
                {
                    // When the timer expires, the multiplier and step count return to their
                    // starting values, ending the combo.
                    resetComboModule();
                }
            }
        }

        public void resetComboModule()
        {
            _comboTimer = 0.0f;
            _comboMultiplier = 1;
            _isCounterRunning = false;
            _comboStepNum = 0;
        }

        void refreshCounter()
        {
            _isCounterRunning = true;
            // Every overtake restarts the full 5 s window rather than adding to the time
            // remaining.
            _comboTimer = _comboTimerMax;
        }

        public void receiveBashScore()
        {
            _wasScoreSpawned = false;
            // Three overtakes less than 5 s apart score 50, 100 and 150, for 300 in total.
            // ComboDisplay.Proc is called with steps 2 and 3.
            int score = (50 * _comboMultiplier);
            _overtakesScore += score;
            _overtakesCount += 1;
            spawnTextMesh(score);
            refreshCounter();
            _comboMultiplier++;
            _comboStepNum++;

            if (cd && _comboStepNum > 1)
                cd.Proc(_comboStepNum);
        }

        void receiveScore()
        {
            _wasScoreSpawned = false;
            int score = (50 * _comboMultiplier);
            _overtakesScore += score;
            _overtakesCount += 1;
            spawnTextMesh(score);
            refreshCounter();
            _comboMultiplier++;
            _comboStepNum++;

            if (cd && _comboStepNum > 1)
                cd.Proc(_comboStepNum);
        }

        public void subscribe()
        {
            OvertakeTrigger.onOvertakeTrigger += receiveScore;
        }

        public void unsubscribe()
        {
            OvertakeTrigger.onOvertakeTrigger -= receiveScore;
        }
    }
}
