/*
 * Serializable holder for a cash amount and the best score for each game type, one way and two
 * ways. All three values are set through the constructor and stay public afterwards.
 */
using System;

using Assets.Source.DataControl.CarsData;
using Assets.Source.DataControl.CarsData.Components;
using Assets.Source.Vehicles.Components;
using Assets.Source.GarageSystem.Components;
using TrafficRacerUtility;

namespace Assets.Source.DataControl.Components {
    [Serializable]
    public class ProfileDataObject {
        public int cash;
        public int highestScoreOneWay;
        public int highestScoreTwoWays;

        public ProfileDataObject(int cash, int highestScoreOneWay, int highestScoreTwoWays) {
            this.cash                   = cash;
            this.highestScoreOneWay     = highestScoreOneWay;
            this.highestScoreTwoWays    = highestScoreTwoWays;
        }
    }
}
