/*
 * Each frame shows a smoothed frame rate in fpsText, coloured green above 30, yellow strictly
 * between 25 and 30, and red at 25 or below. When collectGarbageOnFPSDrop is set, it also forces a
 * full garbage collection on every 40th frame.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Assets.Source.Utilities;

namespace Assets.Source.Memory
{
    public class MemoryMaster : CustomMono
    {
        public bool collectGarbageOnFPSDrop = false;
        public Text fpsText;

        private float deltaTime;
        private float fps;

        public void Awake()
        {
            initializeCustomMono();
        }

        public void Update()
        {
            if(collectGarbageOnFPSDrop)
            {
                if(Time.frameCount % 40 == 0)
                {
                    GC.Collect();
                }
            }

            fpsCounter();
            // Comparing first means the text is reassigned only when the rounded value changes.
            if(fpsText.text != fps.ToString())
            {
                fpsText.text = fps.ToString();
            }

            if(fps > 30)
            {
                if (fpsText.color != Color.green)
                {
                    fpsText.color = Color.green;
                }
            }            
            if(fps < 30 && fps > 25 )
            {
                if (fpsText.color != Color.yellow)
                {
                    fpsText.color = Color.yellow;
                }
            }
            else if (fps <= 25)
            {
                if (fpsText.color != Color.red)
                {
                    fpsText.color = Color.red;
                }
            }
        }

        private void fpsCounter()
        {
            // Exponential average with weight 0.1. Starting from 0 with a steady 0.02 s frame, it
            // gives 0.002, then 0.0038, approaching 0.02, so the shown value starts at 500 and
            // settles near 50.
            deltaTime += (Time.deltaTime - deltaTime) * 0.1f;
            fps = (float)Math.Round(1.0f / deltaTime, 1);
        }
        
    }
}
