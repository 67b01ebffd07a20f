// The start scene: the data master over every container, the project settings, ads, the store, the
// rating module, DOTween's init, and StartGame with its loading screen, which opens the garage.
using Assets.Source.DataControl.Master;
using UnityEngine;
using Object = UnityEngine.Object;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static Host.Kit;

namespace Host {
    public static class StartScene {
        public static void Build() {
            DataMasterFor(null);
            Object.Instantiate(GameAssets.projectSetting).name = "MELRALIXProjectSetting";
            Make<AdManager>("AdManager");
            Make<Purchaser>("Purchaser");
            Make<AskForRatingModule>("AskForRatingModule", null, r => {
                r.MINIMUM_PLAYTIME_SEC = 300;
                r.ratingURL = "market://details?id=com.example.racinggame";
            });
            Make<PreInit>("PreInit");
            Make<EventSystem>("EventSystem");
            Transform canvas = Ui("Canvas", null).transform;
            LoadingManager loading = LoadingScreen(canvas);
            Make<StartGame>("StartGame", null, s => s.loadingManager = loading);
        }

        public static DataMaster DataMasterFor(Transform parent) =>
            Make<DataMaster>("DataMaster", parent, d => d.dataContainers = GameAssets.containers);

        // A loading screen: its progress bar and percentage label.
        // It stays inactive until DoLoad is called.
        public static LoadingManager LoadingScreen(Transform canvas) {
            GameObject screen = Ui("LoadingScreen", canvas, false);
            LoadingManager loading = Add<LoadingManager>(screen, l => {
                l.loadingProgressBar = Bar("ProgressBar", screen.transform);
                l.processLabel = Label("ProgressLabel", screen.transform, "0%");
                l.txtDebug = Label("DebugText", screen.transform);
            });
            return loading;
        }
    }
}
