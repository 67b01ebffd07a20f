/*
 * Splits the car's maximal raw speed into per-gear bands and picks the current gear from the
 * dashboard's real speed. initializeModule copies the gear ratios from the shared game data into
 * the master car and builds the raw and cumulative real shift-point arrays. It must run before
 * updateModule, which reads those arrays on every update. The chosen gear goes back to the master
 * car as a 1-based real gear and a 0-based raw gear.
 */
using Assets.Source.Vehicles.Base;
using Assets.Source.Vehicles.Components;
using System.Collections;
using UnityEngine;
using Assets.Source.InputControl.Base;
using Assets.Source.DataControl.GameData;

namespace Assets.Source.Vehicles.Modules {
	public class GearboxModule : IModule {
        private BasePlayerCar _master;
		public BasePlayerCar master {
			get { return _master; }
			set { _master = value; }
		}

        private Controls _controls;
        public Controls controls {
            get { return _controls; }
            set { _controls = value; }
        }

		public float[] _gearRatios;

		public float[] _changeGearRawSpeedValues;
        private float[] _changeGearRealSpeedValues;
        public float[] ChangeGearRealSpeedValues {
            get { return _changeGearRealSpeedValues; }
            private set { _changeGearRealSpeedValues = value; }
        }

        /// <summary>
        /// Raw speed step per gear: gear n's raw band is n steps wide. Set once in
        /// initializeModule.
        /// </summary>
        private float _gearFraction;

        public GearboxModule(BasePlayerCar master, Controls controls) {
            this.master = master;
            this.controls = controls;
        }

        public void updateModule(Controls controls) {
            updateCurrentGear();
        }

        public void initializeModule() {
			master.IsChangingGear = false;

			master.GearRatios = GameDataContainer.instance.gearsRatios;

            byte gearsLength = (byte)master.GearRatios.Length;
			_gearFraction = getGearFraction(master.GearRatios);

			_changeGearRawSpeedValues = new float[gearsLength];
			_changeGearRealSpeedValues = new float[gearsLength];

            for (byte i = 0; i < gearsLength; i++) {
                // With 4 gears and MaximalRawCarSpeed 100, the step is 10, so the raw values are
                // 10, 20, 30, 40. With multiplier m, the real shift points are 10m, 30m, 60m,
                // 100m, and the last equals MaximalRawCarSpeed times m.
                _changeGearRawSpeedValues[i] = _gearFraction * (i + 1);

                // Real shift points add up each raw step times the raw-to-real speed multiplier, so
                // the last equals 2.2 times top speed. Example: 44, 132, 264, 440.
                if (i == 0) _changeGearRealSpeedValues[i] = _changeGearRawSpeedValues[i] * GameData.rawToRealSpeedMultiplier;
                else _changeGearRealSpeedValues[i] = _changeGearRawSpeedValues[i] * GameData.rawToRealSpeedMultiplier + _changeGearRealSpeedValues[i - 1];
            }
        }

        private void updateCurrentGear() {
            byte gearsLength = (byte)master.GearRatios.Length;
            float actualRealSpeed = master.carDashboard.actualRealSpeed;

            for (byte i = 0; i < gearsLength; i++) {
                // Gear changes strictly below the first shift point or between two of them; on a
                // point or above the last, it keeps its value.
                if ((i == 0 || actualRealSpeed > _changeGearRealSpeedValues[i - 1])
                    && actualRealSpeed < _changeGearRealSpeedValues[i]) {
                    // The bands don't overlap, so at most one i matches. With points 10, 30, 60,
                    // 100, a speed of 45 gives real gear 3 and raw gear 2.
                    master.CurrentRealGear = (byte)(i + 1);
                    master.CurrentRawGear = i;
                }
            }
        }

        private float getGearFraction(float[] gearRatios) {
			byte gearsLength = (byte)gearRatios.Length;
            // Byte sum of 1 through n, which stays in range only up to 22 gears (253).
            byte sum = 0;
            for (byte i = 1; i < gearsLength + 1; i++) sum += i;

			return (float)master.MaximalRawCarSpeed / sum;
        }

		public IEnumerator changeGear() {
			// Raises the flag, then ends after yielding one frame.
			master.IsChangingGear = true;

			yield return null;
		}
    }
}
