/*
 * Drives a looping loading spinner that hides itself after a countdown. While shown, each frame
 * rotates the panel and moves an Image's fill up to 1 and back down to 0. Update copies the
 * isLoadingShown flag onto anchorIndicator and runs the animation only while that flag is set.
 * showLoading is the only public way to change the flag.
 */
using UnityEngine;
using UnityEngine.UI;
namespace Assets.Source.Loading
{
    public class Indicator : MonoBehaviour
    {
        public Image loadingIndicator;
        public GameObject anchorIndicator;
        public Transform loadingPanel;

        float fillAmount;
        bool isFilled;

        public float loadingScreenDuration = 3f;

        public float fillSpeed = 2f;
        public float rotationSpeed = 30f;

        bool isLoadingShown = true;

        public void Start()
        {
            this.showLoading(true);
        }

        public void Update()
        {
            // Checking first means SetActive is called only when the state actually changes.
            if (this.anchorIndicator.activeSelf != this.isLoadingShown)
                this.anchorIndicator.SetActive(this.isLoadingShown);
          
            if (this.isLoadingShown)
                this.updateIndicator();

        }

        void updateIndicator()
        {
            this.loadingPanel.Rotate(new Vector3(0f, 0f, this.rotationSpeed * Time.deltaTime), Space.Self);

            // Both blocks can run in one frame: the frame that reaches 1 sets isFilled and at once
            // starts draining. With fillSpeed 2, a full rise or fall takes about 0.5 s.
            if (!this.isFilled)
            {
                this.fillAmount += Time.deltaTime * this.fillSpeed;
                this.loadingIndicator.fillAmount = this.fillAmount;

                if (this.fillAmount >= 1)
                {
                    this.loadingIndicator.fillClockwise = true;
                    this.isFilled = true;
                }
            }

               if (this.isFilled)
            {
                this.fillAmount -= Time.deltaTime * this.fillSpeed;
                this.loadingIndicator.fillAmount = this.fillAmount;

                if (this.fillAmount <= 0)
                {
                    this.loadingIndicator.fillClockwise = false;
                    this.isFilled = false;
                }
            }

            this.loadingScreenDuration -= Time.deltaTime;

            // The countdown advances only while the indicator is shown. From 3 it hides the
            // indicator after about three seconds, then resets to 3 for the next
            // showLoading(true).
            if (this.loadingScreenDuration <= 0)
            {
                this.isLoadingShown = false;
                this.loadingScreenDuration = 3.0f;
            }

        }
        
        public void showLoading(bool isOn)
        {
            this.isLoadingShown = isOn;
    
            
        }

    }   
}
