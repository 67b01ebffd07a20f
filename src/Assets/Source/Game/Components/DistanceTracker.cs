/*
 * Accumulates distance travelled and a distance score each frame while the race is on. Both are
 * driven by the world's tile move speed rather than the car's own speed, and both are read back as
 * rounded integers.
 */
using UnityEngine;
using Assets.Source.Game.Race;
using Assets.Source.DataControl.GameData;

namespace Assets.Source.Game.Components
{
    public class DistanceTracker
    {    
        float _distanceTravelled;
        float _distanceScore;
        float _time;
        float _distancePerDeltaTime;
        
        public DistanceTracker()
        {
            resetDistance();
        }

        public void updateDistanceTracker()
        {
            if (RaceMaster.instance.IsGameOn)
            {
                _time = Time.deltaTime;
                // The tile move speed is treated as distance per second, so scaling it by the
                // frame time gives the distance moved this frame.
                _distancePerDeltaTime = GameDataContainer.instance.tilesMoveSpeed;

                _distanceTravelled += _distancePerDeltaTime * _time;

                if (RaceMaster.instance.playerCarReference != null)
                    _distanceScore += _distancePerDeltaTime * _time * 0.4f;
            }
        }

        public void resetDistance()
        {
            _distanceTravelled = 0.0f;
        }

        public int getDistanceScore()
        {
            return Mathf.RoundToInt(_distanceScore);
        }

        public int getDistanceTravelled()
        {
            return Mathf.RoundToInt(_distanceTravelled);
        }
    }  
}
