// The garage scene (also loaded as "menu"): its own data master and the balances.
using Assets.Source.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using static Host.Kit;

namespace Host {
    public static class GarageScene {
        public static void Build() {
            StartScene.DataMasterFor(null);
            Make<EventSystem>("EventSystem");
            Transform canvas = Ui("Canvas", null).transform;
            GameObject cash = Ui("CashPanel", canvas);
            Add<CashPanel>(cash, c => {
                c.cashText = Label("CashText", cash.transform);
                c.diaText = Label("DiamondsText", cash.transform);
            });
        }
    }
}
