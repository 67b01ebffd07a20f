/*
 * Holds inspector references for the nitro bar image, its ending effect and the colors for each
 * state.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class NitroReference : MonoBehaviour
{
    public Image nitroProgressBarImage;
    public DOTweenAnimation endingEffect;
    public Color nitroReadyColor;
    public Color nitroOnColor;
    public Color nitroCoolingDownColor;
}
