// What a player sees of the race's road, as text: the player's car (lane position, speed, gear, hitpoints)
// and each traffic car on the road (lane, distance, speed, brake lights, turn signal, oncoming).
using System.Globalization;
using System.IO;
using System.Linq;
using Assets.Source.Game.Race;
using Assets.Source.Vehicles.TrafficCars;
using UnityEngine;

namespace Host {
    public static class RaceView {
        public static void Print(TextWriter output) {
            RaceMaster race = RaceMaster.instance;
            if (race == null || race.playerCarReference == null) { output.WriteLine("no race"); return; }
            var car = race.playerCarReference;
            string F(float v) => v.ToString("0.0", CultureInfo.InvariantCulture);
            output.WriteLine("player x " + F(car.transform.position.x) + ", " + car.carDashboard.actualRealSpeed + " km/h, gear " + car.CurrentRealGear
                + ", hitpoints " + F(race.hitpoints) + (car.carLights.carStopLights.activeSelf ? ", braking" : "") + (race.nitroOn ? ", nitro" : ""));
            foreach (TrafficCar t in Object.FindObjectsOfType<TrafficCar>().OrderBy(t => t.transform.position.z))
                output.WriteLine("  " + t.name + ": lane " + t.currentLaneID + (t.desiredLaneID != t.currentLaneID ? " -> " + t.desiredLaneID : "")
                    + ", x " + F(t.transform.position.x) + ", " + F(t.transform.position.z - car.transform.position.z) + " m ahead"
                    + (t._isDrivingBack ? ", oncoming" : "") + (t.carBrakeLights.activeSelf ? ", braking" : "")
                    + (t.carLeftTurnLight.activeSelf ? ", signal left" : t.carRightTurnLight.activeSelf ? ", signal right" : ""));
        }
    }
}
