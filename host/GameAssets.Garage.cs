// The garage's assets: the paint slot button and upgrade button prefabs of the UI data container, and the
// English texts of the garage and menu terms.
using Assets.Source.UI.Components;
using UnityEngine;
using UnityEngine.UI;
using static Host.Kit;

namespace Host {
    public static partial class GameAssets {
        static partial void CreateGarageAssets() {
            // A paint slot: its button, the colour swatch and the lock shown on a locked paint.
            Button paint = Btn("PaintSlotButton", null);
            Image swatch = Picture("Swatch", paint.transform);
            GameObject lockIcon = Icon("Lock", paint.transform, "Lock");
            Add<PaintButton>(paint.gameObject, p => { p.paintImage = swatch; p.lockImage = lockIcon; });
            ui.paintSlotButton = paint.gameObject;

            Button upgrade = Btn("UpgradeButton", null);
            Add<UpgradeButton>(upgrade.gameObject, u => {
                u.mainImage = upgrade.image;
                u.overlayImage = Picture("Overlay", upgrade.transform);
                u.upgradeFullImage = Picture("Full", upgrade.transform);
                u.upgradePrice = Label("Price", upgrade.transform);
            });
            ui.upgradeButton = upgrade.gameObject;

            foreach (var (term, text) in new[] {
                ("IAP/NEED_MORE_CASH", "You need {0} more cash."),
                ("IAP/NEED_MORE_DIA", "You need {1} more diamonds."),
                ("IAP/NEED_MORE_BOTH", "You need {0} more cash and {1} more diamonds."),
                ("MAINMENU/MAX", "MAX"),
                ("IAP/BUY NOW", "BUY NOW"),
                ("DAILYREWARD/notifytext", "Your daily reward is waiting!"),
            }) englishTerms[term] = text;
        }
    }
}
