// The race scene: its own data master; the race itself is built here.
using UnityEngine;
using UnityEngine.EventSystems;
using static Host.Kit;

namespace Host {
    public static class RaceScene {
        public static void Build() {
            StartScene.DataMasterFor(null);
            Make<EventSystem>("EventSystem");
        }
    }
}
