/*
 * Drives the lifecycle of each data container listed in the Inspector. Containers are initialized
 * on Awake, all reset on the first play session, loaded on enable and saved on disable, and their
 * editor update runs every frame. ExecuteInEditMode makes Awake and Update run in the editor too.
 * Loading, saving and the first-run reset are limited to play mode.
 */
using System;
using System.Linq;

using UnityEngine;

using Assets.Source.DataControl.Master;
using Assets.Source.DataControl.Base;

namespace Assets.Source.DataControl.Master {
    [ExecuteInEditMode]
    public class DataMaster : MonoBehaviour {

        public static DataMaster instance;

        public void Awake() {
            initializeContainers();

            // Unity calls Awake before OnEnable, so on a first run the reset happens before the
            // load in OnEnable. The && keeps IsFirstRun, and its PlayerPrefs write, out of edit
            // mode.
            if (UnityEngine.Application.isPlaying && IsFirstRun()) {
                globalReset();
            }
        }

        public BaseDataContainer[] dataContainers;

        public void OnEnable() {
            if(UnityEngine.Application.isPlaying) {
                loadData();
            }
        }

        public void OnDisable() {
            if(UnityEngine.Application.isPlaying) {
                saveData();
            }
        }

        public void Update() {
            updateContainers();
        }

        //Initialize containers on start
        private void initializeContainers() {
            if (dataContainers.Length == 0) {
                Debug.LogError("Data containers array is null");
            }

            // Set before any container is initialized, so it is already in place when containers
            // first save or load.
            Environment.SetEnvironmentVariable("MONO_REFLECTION_SERIALIZER", "yes");
            dataContainers.ToList().ForEach(c => { c.initializeContainer(); });
        }

        private void updateContainers() {
            dataContainers.ToList().ForEach(c => { c.updateEditor(); });
        }

        public void saveData() {
            dataContainers.ToList().ForEach(c => { c.saveContainer(); });
        }

        public void loadData() {
            dataContainers.ToList().ForEach(c => { c.loadContainer(); });
        }

        public void globalReset() {
            dataContainers.ToList().ForEach(c => { c.resetContainer(); });
        }

        /// <summary>
        /// Storing the run0 key marks the first call, so only the first play session returns true
        /// until that key is removed.
        /// </summary>
        private bool IsFirstRun() {
            if (!PlayerPrefs.HasKey("run0")) {
                PlayerPrefs.SetString("run0", "check");
                Debug.Log("First launch. Resetting all data containers.");
                return true;
            } else {
                Debug.Log("Data will be loaded from disk.");
                return false;
            }
        }
    }
}
