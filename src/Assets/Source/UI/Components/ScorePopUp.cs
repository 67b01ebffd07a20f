/*
 * Singleton text that shows "+score" for two seconds after each receiveScoreCommand. Update
 * matches the text object's active state and content to _isVisible and counts the delay down.
 */
using UnityEngine;
using UnityEngine.UI;
using Assets.Source.Utilities;

// stats for level complete
namespace Assets.Source.UI.Components
{
    public class ScorePopUp : CustomMono
    {
        public static ScorePopUp instance;

        public Text scoreTextElement;

        bool _isVisible;

        int _score;

        float _delayTime = 2.0f;

        public void Awake()
        {
            // The first instance to wake becomes the singleton; any later one destroys its own
            // GameObject at once.
            if (instance == null) {
                instance = this;
            } else {
                DestroyImmediate(this.gameObject);
            }

            initializeCustomMono();
        }

        public void Start()
        {
            _isVisible = false;
        }

        public void Update()
        {
            updateVisibility();
        }

        void updateVisibility()
        {
            // Update visibility based on bool
            if (scoreTextElement.gameObject.activeSelf != _isVisible)
            {
                scoreTextElement.gameObject.SetActive(_isVisible);
            }

            // Update text
            if (_isVisible)
            {
                string value = "+" + _score.ToString();

                if (scoreTextElement.text != value)
                {
                    scoreTextElement.text = value;
                }

                // Counts down only while visible. Example: a command at time 0 hides the text on
                // the first frame at or after 2 seconds.
                _delayTime -= Time.deltaTime;
                if (_delayTime <= 0.0f)
                {
                    _isVisible = false;
                }
            }
        }

        /// <summary>
        /// A new command replaces the shown score and restarts the two-second window; scores are
        /// not added together.
        /// </summary>
        public void receiveScoreCommand(int score)
        {
            if (_isVisible)
            {
                _isVisible = false;
            }

            _delayTime = 2.0f;
            _isVisible = true;
            _score = score;
        }
    }
}
