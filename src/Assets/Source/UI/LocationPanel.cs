/*
 * Location menu panel: each button handler sends an analytics event and stores the chosen world,
 * WORLD_A or WORLD_B, in GameDataContainer.
 */
using UnityEngine;
using Assets.Source.UI.Base;
using Assets.Source.DataControl.GameData;

namespace Assets.Source.UI
{
    public class LocationPanel : BasePanel
    {
      

        public void chooseLocationWorldA()
        {
            AnalyticsHelper.GA_CustomEvent("chooselocation:grassworld");
            AnalyticsHelper.TrackLocationSelect();
            GameDataContainer.instance.worldType = GameDataContainer.WORLD_TYPE.WORLD_A;
        }
        public void chooseLocationWorldB()
        {
            AnalyticsHelper.GA_CustomEvent("chooselocation:desertworld");
            AnalyticsHelper.TrackLocationSelect();
            GameDataContainer.instance.worldType = GameDataContainer.WORLD_TYPE.WORLD_B;
        }


    }
}
