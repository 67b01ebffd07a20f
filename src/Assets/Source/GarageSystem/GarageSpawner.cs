/*
 * Builds the garage display objects from the car, wheel and paint slot arrays of
 * CarsResourcesContainer, which are read once in the constructor. createBodiesObject spawns one
 * GarageCar per car slot, copies its stats and unlock flag, and calls createWheels to hang every
 * wheel option on each of the car's four wheel anchors. createPaintsObjects does the same for
 * paints. Both return components in slot order, or null when the slot array is empty, so list
 * index i matches slot i.
 */
using Assets.Source.DataControl.CarsData.Components;
using Assets.Source.DataControl.VehiclesData;
using Assets.Source.GarageSystem.Components;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Source.GarageSystem {

    public class GarageSpawner {

        /// <summary>
        /// The constructor makes these reference the container's own arrays rather than copies, so
        /// later changes to those slot elements are seen here.
        /// </summary>
        public CarDataSlot[] carsDataSlots = new CarDataSlot[0];
        public WheelDataSlot[] wheelsSlotObjects = new WheelDataSlot[0];
        public PaintDataSlot[] paintSlotObjects = new PaintDataSlot[0];

        public GarageSpawner() {
            carsDataSlots = CarsResourcesContainer.instance.carsDataSlots;
            wheelsSlotObjects = CarsResourcesContainer.instance.wheelsDataSlots;
            paintSlotObjects = CarsResourcesContainer.instance.paintDataSlots;
        }

        private bool isInitialized<T>(List<T> list) {
            if (list.Count > 0) {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Each car is spawned at the origin with identity rotation, named after its prefab and
        /// then parented. The prefab must carry a GarageCar component, or carScript is null and the
        /// stat copy throws.
        /// </summary>
        public List<GarageCar> createBodiesObject(Transform parent) {
            List<GarageCar> toRet = new List<GarageCar>();

            if (carsDataSlots.Length > 0) {
                // The loop counter is a byte, so the slot array is assumed to hold at most 255
                // entries.
                byte resLen = (byte)carsDataSlots.Length;

                GameObject go;
                GameObject carPrefab;
                GarageCar carScript;

                Vector3 defPos = Vector3.zero;
                Quaternion defRot = Quaternion.identity;


                for (byte i = 0; i < resLen; i++) {
                    carPrefab = carsDataSlots[i].carObject.garageCarPrefab.gameObject;

                    go = Object.Instantiate(carPrefab, defPos, defRot);
                    // GarageSynchronizer stores a GameObject's name as the vehicleCreator resource
                    // name. Overwriting Unity's "(Clone)"-suffixed name with the prefab name keeps
                    // these names usable for that.
                    go.name = carPrefab.name;

                    carScript = go.GetComponent<GarageCar>();
                    carScript.speed = carsDataSlots[i].carSpecs.speed;
                    carScript.handling = carsDataSlots[i].carSpecs.handling;
                    carScript.braking = carsDataSlots[i].carSpecs.braking;
                    carScript.isUnlocked = carsDataSlots[i].carSpecs.isUnlocked;

                    // Every car gets every wheel option: with 3 wheel slots, each car gains 12
                    // wheel objects, 3 per anchor.
                    createWheels(carScript, wheelsSlotObjects);

                    // Assigning Transform.parent keeps the car's world position, so it stays at
                    // the origin in world space.
                    carScript.gameObject.transform.parent = parent;

                    toRet.Add(carScript);
                }

                return toRet;
            }
            return null;
        }

        /// <summary>
        /// Runs four identical passes, for the FL, FR, RL and RR anchors. Each pass spawns one
        /// object per wheel slot at the anchor's world pose, parents it to that anchor and appends
        /// it to the matching list, so index i in each of the four lists is wheel slot i.
        /// </summary>
        public void createWheels(GarageCar garageCar, WheelDataSlot[] resources) {
            if (resources.Length > 0) {
                byte resLen = (byte)resources.Length;
                byte i = 0;

                GameObject prefab;
                GameObject go = null;
                GarageWheel wheelComponent = null;

                Vector3 defPos;
                Quaternion defRot;

                // For FL
                for (i = 0; i < resLen; i++) {

                    defPos = garageCar.wheelsAnchors.anchorFL.position;
                    defRot = garageCar.wheelsAnchors.anchorFL.rotation;

                    prefab = resources[i].wheelObject.garageWheelPrefab.gameObject;
                    go = Object.Instantiate(prefab, defPos, defRot);
                    go.name = prefab.name;

                    wheelComponent = go.GetComponent<GarageWheel>();
                    wheelComponent.isUnlocked = resources[i].wheelSpecs.isUnlocked;

                    // All four passes copy anchorFL's local scale, including the passes that
                    // parent to the other three anchors.
                    go.transform.localScale = garageCar.wheelsAnchors.anchorFL.localScale;
                    go.transform.parent = garageCar.wheelsAnchors.anchorFL;
                    garageCar.wheelsFL.Add(go);
                }

                // For FR
                for (i = 0; i < resLen; i++) {

                    defPos = garageCar.wheelsAnchors.anchorFR.position;
                    defRot = garageCar.wheelsAnchors.anchorFR.rotation;

                    prefab = resources[i].wheelObject.garageWheelPrefab.gameObject;
                    go = Object.Instantiate(prefab, defPos, defRot);
                    go.name = prefab.name;

                    wheelComponent = go.GetComponent<GarageWheel>();
                    wheelComponent.isUnlocked = resources[i].wheelSpecs.isUnlocked;

                    go.transform.localScale = garageCar.wheelsAnchors.anchorFL.localScale;
                    go.transform.parent = garageCar.wheelsAnchors.anchorFR;
                    garageCar.wheelsFR.Add(go);
                }

                // For RL
                for (i = 0; i < resLen; i++) {

                    defPos = garageCar.wheelsAnchors.anchorRL.position;
                    defRot = garageCar.wheelsAnchors.anchorRL.rotation;

                    prefab = resources[i].wheelObject.garageWheelPrefab.gameObject;
                    go = Object.Instantiate(prefab, defPos, defRot);
                    go.name = prefab.name;

                    wheelComponent = go.GetComponent<GarageWheel>();
                    wheelComponent.isUnlocked = resources[i].wheelSpecs.isUnlocked;

                    go.transform.localScale = garageCar.wheelsAnchors.anchorFL.localScale;
                    go.transform.parent = garageCar.wheelsAnchors.anchorRL;
                    garageCar.wheelsRL.Add(go);
                }

                // For RR
                for (i = 0; i < resLen; i++) {

                    defPos = garageCar.wheelsAnchors.anchorRR.position;
                    defRot = garageCar.wheelsAnchors.anchorRR.rotation;

                    prefab = resources[i].wheelObject.garageWheelPrefab.gameObject;
                    go = Object.Instantiate(prefab, defPos, defRot);
                    go.name = prefab.name;

                    wheelComponent = go.GetComponent<GarageWheel>();
                    wheelComponent.isUnlocked = resources[i].wheelSpecs.isUnlocked;

                    go.transform.localScale = garageCar.wheelsAnchors.anchorFL.localScale;
                    go.transform.parent = garageCar.wheelsAnchors.anchorRR;
                    garageCar.wheelsRR.Add(go);
                }
            }
        }

        /// <summary>
        /// Same pattern as the car bodies for paints: each instance gets its slot's display colour
        /// and unlock flag, with no child objects.
        /// </summary>
        public List<GaragePaint> createPaintsObjects(Transform parent) {
            List<GaragePaint> toRet = new List<GaragePaint>();

            if (paintSlotObjects.Length > 0) {
                byte resLen = (byte)paintSlotObjects.Length;

                GameObject go;
                GameObject paintPrefab;
                GaragePaint paintScript;

                Vector3 defPos = Vector3.zero;
                Quaternion defRot = Quaternion.identity;

                for (byte i = 0; i < resLen; i++) {
                    paintPrefab = paintSlotObjects[i].paintObject.garagePaintPrefab.gameObject;

                    go = Object.Instantiate(paintPrefab, defPos, defRot);
                    go.name = paintPrefab.name;

                    paintScript = go.GetComponent<GaragePaint>();
                    paintScript.paintColor = paintSlotObjects[i].paintObject.garagePaintColor;
                    paintScript.isUnlocked = paintSlotObjects[i].paintSpecs.isUnlocked;

                    paintScript.gameObject.transform.parent = parent;

                    toRet.Add(paintScript);
                }

                return toRet;
            }
            return null;
        }

    }

}
