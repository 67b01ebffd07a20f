/*
 * Keeps the list of traffic car entries filled in on the component, publishes a static instance on
 * initialization, and hands out a random entry on request.
 */
using System.Collections.Generic;
using Assets.Source.DataControl.Base;
using Assets.Source.Vehicles.TrafficCars;
using UnityEngine;

namespace Assets.Source.DataControl.Traffic
{
    public class TrafficResourcesContainer : BaseDataContainer
    {
        public static TrafficResourcesContainer instance;

        public List<TrafficCar> trafficCars = new List<TrafficCar>();

        public TrafficResourcesContainer()
        {
            
        }

        public TrafficCar getRandomTrafficCar()
        {
            // Random.Range with ints excludes the maximum, so 3 cars yield index 0, 1 or 2. With
            // an empty list the index 0 is out of range and the indexer throws.
            byte trafficCarsCount = (byte)(trafficCars.Count);
            byte randVal = (byte)(Random.Range(0, trafficCarsCount));
            return trafficCars[randVal];
        }

        public override void initializeContainer()
        {
            instance = this;
        }
    }
}
