/*
 * Owns the Inspector-configured car, wheel and paint slots and persists their player-changeable
 * state in CarsData.dat under the persistent data path. Saving wraps the slots in a CarsDataObject
 * and writes it as binary. Loading reads one back and copies its specs into the existing slots by
 * index, so names, prices and objects come from the scene. When loading throws, the file is
 * created from the current slots and the slots are then reset. Every frame, updateEditor syncs
 * paint colors from their prefabs, unlocks items priced at zero and keeps index 0 of each kind
 * unlocked.
 */
using System;
using System.Linq;

using UnityEngine;
using UnityEngine.UI;
using Assets.Source.DataControl.Base;
using Assets.Source.DataControl.CarsData;
using Assets.Source.DataControl.CarsData.Components;
using Assets.Source.GarageSystem.Components;
using Assets.Source.DataControl.Components;
using TrafficRacerUtility;
using Assets.Source.Vehicles.Components;

namespace Assets.Source.DataControl.VehiclesData {
    public class CarsResourcesContainer : BaseDataContainer {

        public static CarsResourcesContainer instance;

        [Header("Cars data")]
        [SerializeField]
        public CarDataSlot[] carsDataSlots;

        [Header("Wheels data")]
        [SerializeField]
        public WheelDataSlot[] wheelsDataSlots;

        [Header("Paints data")]
        [SerializeField]
        public PaintDataSlot[] paintDataSlots;

        [Header("Vehicle Template")]
        [SerializeField]
        public VehicleCreatorModule vehicleCreator;

        public override void initializeContainer() {
            instance = this;
            // An empty array only produces a log; initialization goes on.
            // keepDefaultAlwaysOpenAndFree reads index 0 of all three arrays every frame, so each
            // must be non-empty.
            if(carsDataSlots.Length == 0 || wheelsDataSlots.Length == 0 || paintDataSlots.Length == 0) {
                Debug.LogError("Some array from resources is null. Not allowed!");
            }
        }

        public override void saveContainer() {
            // A fresh snapshot is built on each save, so the file holds the slot state at this
            // moment, with car stats clamped into their ranges.
            CarsDataObject carsData     = new CarsDataObject(carsDataSlots, wheelsDataSlots, paintDataSlots, vehicleCreator);
            string binaryFileName       = "CarsData.dat";
            string persistentDataPath   = UnityEngine.Application.persistentDataPath;
            string binaryFilePath       = string.Format("{0}/{1}", persistentDataPath, binaryFileName);

            DataSerializer.WriteToBinaryFile<CarsDataObject>(binaryFilePath, carsData, append: false);
            Debug.Log("<color=green>[Save report] saved <b>cars</b> resources</color>" + "\npath: " + binaryFilePath);
        }

        /// <summary>
        /// Called every frame from DataMaster.Update, in edit mode as well as play mode, so
        /// Inspector edits to prices and prefabs are applied right away.
        /// </summary>
        public override void updateEditor() {
            updateColorSlots();
            checkUnlockedItemsPrices();
            checkSpecsRanges();
            keepDefaultAlwaysOpenAndFree();
        }

        public override void loadContainer() {
            try {
                CarsDataObject carsDataObj;
                string binaryFileName       = "CarsData.dat";
                string persistentDataPath   = UnityEngine.Application.persistentDataPath;
                string binaryFilePath       = string.Format("{0}/{1}", persistentDataPath, binaryFileName);

                carsDataObj = DataSerializer.ReadFromBinaryFile<CarsDataObject>(binaryFilePath);
                // Only the specs and the vehicle creator come from the file; names, prices and
                // objects stay as set in the scene.
                carsDataObj.recreateCarsDataSlots(ref carsDataSlots);
                carsDataObj.recreateWheelsDataSlots(ref wheelsDataSlots);
                carsDataObj.recreatePaintsDataSlots(ref paintDataSlots);
                vehicleCreator = carsDataObj.vehicleCreationModule;

                Debug.Log("<color=orange>[Load report] loaded <b>cars</b> resources</color>" + "\npath: " + binaryFilePath);
            } catch (Exception) {
                createContainerData();
            }
        }

        public override void createContainerData() {
            CarsDataObject carsData     = new CarsDataObject(carsDataSlots, wheelsDataSlots, paintDataSlots, vehicleCreator);
            string binaryFileName       = "CarsData.dat";
            string persistentDataPath   = UnityEngine.Application.persistentDataPath;
            string binaryFilePath       = string.Format("{0}/{1}", persistentDataPath, binaryFileName);

            // The file is written before resetContainer runs, so it holds the pre-reset slots. The
            // reset state reaches disk with the next saveContainer, such as the one in
            // DataMaster.OnDisable.
            DataSerializer.WriteToBinaryFile<CarsDataObject>(binaryFilePath, carsData, append: false);
            Debug.Log("<color=red>[Create report] created <b>cars</b> resources</color>" + "\npath: " + binaryFilePath);
            resetContainer();
        }

        private void checkUnlockedItemsPrices() {
            // Prices are unsigned, so the check is true only at 0. The slots are classes, so
            // setting the flag through the list element changes the array's slot.
            wheelsDataSlots.ToList().ForEach(wds =>
            {
                if (wds.wheelprice <= 0) {
                    wds.wheelSpecs.isUnlocked = true;
                }
            });

            paintDataSlots.ToList().ForEach(pds =>
            {
                if (pds.paintprice <= 0) {
                    pds.paintSpecs.isUnlocked = true;
                }
            });
        }

        private void keepDefaultAlwaysOpenAndFree() {
            // Index 0 of each array stays unlocked whatever the Inspector or a loaded save says,
            // since this runs every frame.
            if (!carsDataSlots[0].carSpecs.isUnlocked) {
                carsDataSlots[0].carSpecs.isUnlocked = true;
            }

            if (!wheelsDataSlots[0].wheelSpecs.isUnlocked) {
                wheelsDataSlots[0].wheelSpecs.isUnlocked = true;
            }

            if (!paintDataSlots[0].paintSpecs.isUnlocked) {
                paintDataSlots[0].paintSpecs.isUnlocked = true;
            }
        }

        private void checkSpecsRanges() {
            carsDataSlots.ToList().ForEach(cds =>
            {
            });
        }

        private void updateColorSlots() {
            // All or nothing: if any paint lacks a prefab, or its prefab lacks a GaragePaint
            // component, no slot's color is updated this frame.
            if(paintDataSlots.Length == 0) return;

            foreach(PaintDataSlot pds in paintDataSlots) {
                if(pds.paintObject.garagePaintPrefab == null) return;
            }

            foreach(PaintDataSlot pds in paintDataSlots) {
                if(!pds.paintObject.garagePaintPrefab.GetComponent<GaragePaint>()) return;
            }

            foreach(PaintDataSlot pds in paintDataSlots) {
                GaragePaint attachedPaintComponent = pds.paintObject.garagePaintPrefab.GetComponent<GaragePaint>();
                Color      attachedColor           = attachedPaintComponent.paintColor;

                // The slot's garagePaintColor is overwritten every frame, so a value set on it
                // directly is replaced by the prefab's paintColor.
                pds.paintObject.garagePaintColor = attachedColor;
            }
        }

        public override void resetContainer() {
            if(carsDataSlots.Length > 0) {
                for(int i = 0; i < carsDataSlots.Length; i++) {
                    // Slot 0 gets its stats reset but keeps its unlock state, while every later
                    // car returns to default stats and is locked. For speedDefaultVal 100 and a
                    // saved speed of 140, the speed returns to 100.
                    if(i > 0) {
                        if(carsDataSlots[i].carSpecs.speed != carsDataSlots[i].carData.speedDefaultVal) {
                            carsDataSlots[i].carSpecs.speed = carsDataSlots[i].carData.speedDefaultVal;
                        }
                        if(carsDataSlots[i].carSpecs.handling != carsDataSlots[i].carData.handlingDefaultVal) {
                            carsDataSlots[i].carSpecs.handling = carsDataSlots[i].carData.handlingDefaultVal;
                        }
                        if(carsDataSlots[i].carSpecs.braking != carsDataSlots[i].carData.brakingDefaultVal) {
                            carsDataSlots[i].carSpecs.braking = carsDataSlots[i].carData.brakingDefaultVal;
                        }
                        if(carsDataSlots[i].carSpecs.isUnlocked) {
                            carsDataSlots[i].carSpecs.isUnlocked = false;
                        }
                    } else {
                        if(carsDataSlots[i].carSpecs.speed != carsDataSlots[i].carData.speedDefaultVal) {
                            carsDataSlots[i].carSpecs.speed = carsDataSlots[i].carData.speedDefaultVal;
                        }
                        if(carsDataSlots[i].carSpecs.handling != carsDataSlots[i].carData.handlingDefaultVal) {
                            carsDataSlots[i].carSpecs.handling = carsDataSlots[i].carData.handlingDefaultVal;
                        }
                        if(carsDataSlots[i].carSpecs.braking != carsDataSlots[i].carData.brakingDefaultVal) {
                            carsDataSlots[i].carSpecs.braking = carsDataSlots[i].carData.brakingDefaultVal;
                        }
                    }
                }
            }

            if(wheelsDataSlots.Length > 0) {
                for(int i = 0; i < wheelsDataSlots.Length; i++) {
                    // Wheels and paints have no stats, so reset only locks every slot after index
                    // 0.
                    if(i > 0 && wheelsDataSlots[i].wheelSpecs.isUnlocked) {
                        wheelsDataSlots[i].wheelSpecs.isUnlocked = false;
                    }
                }
            }

            if(paintDataSlots.Length > 0) {
                for(int i = 0; i < paintDataSlots.Length; i++) {
                    if(i > 0 && paintDataSlots[i].paintSpecs.isUnlocked) {
                        paintDataSlots[i].paintSpecs.isUnlocked = false;
                    }
                }
            }
        }
    }
}
