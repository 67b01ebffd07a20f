/*
 * Holds a game over screen's panel, its result counters and its navigation and double-cash
 * buttons.
 */
namespace Assets.Source.UI.Screens
{
    using UnityEngine;
    using UnityEngine.UI;

    public class GameOverScreen : MonoBehaviour
    {
        #region Public Members/Variables

        public GameObject gameOverPanel;
        public int score = 0;
        public int closeOvertakes = 0;
        public int oppositeDirection = 0;
        public int cashAmountEarned = 0;
        public Button mainMenuButton;
        public Button garageButton;
        public Button restartButton;
        public Button doubleCashButton;

        #endregion

        public void Awake()
        {
            // Awake only logs an error when the panel is not assigned; nothing else is checked.
            if (gameOverPanel == null)
                Debug.LogError("Game over panel is null");
           
            
        }

    }
}
