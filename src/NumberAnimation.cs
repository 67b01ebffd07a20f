/*
 * Counts the attached Text from fromValue to toValue over one second with a DOTween tween, writing
 * each step into the text. If waitForTween is set, the count starts only after that animation's
 * tween exists and has stopped playing. Otherwise it starts on every enable.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class NumberAnimation : MonoBehaviour
{
    public float delay = 0;

    public int fromValue = 0;

    private int toValue_ = 10;
    public int toValue
    {
        get { return toValue_; }
        set {
            toValue_ = value;
            // Changing toValue while a tween exists retargets that tween instead of restarting it.
            if (tween != null)
            {
                tween.ChangeEndValue(toValue_);
            }
        }
    }

    public DOTweenAnimation waitForTween;

    public Ease ease = Ease.OutQuad;

    string oldValue;
    Text txt;

    int animatedValue = 0;
    int animateToValue = 0;
    Tweener tween;

    bool isInitialised;

    void Awake()
    {
        txt = GetComponent<Text>();
        oldValue = txt.text;
    }

    // Use this for initialization
    void Start()
    {

    }

    void AnimateNumber()
    {
        animatedValue = fromValue;
        // The tween drives an int, so the text shows only whole numbers; for example, 0 to 10
        // steps through 0, 1 and so on up to 10.
        tween = DOTween.To(() => animatedValue, value => animatedValue = value, toValue, 1.0f).SetDelay(delay).OnUpdate(UpdateText).SetEase(ease);
    }

    void OnEnable()
    {
        isInitialised = false;

        if (waitForTween == null)
        {
            AnimateNumber();
        }
    }

    // Update is called once per frame
    void Update()
    {
        // OnEnable resets this flag, so the delayed count can start once for each enable.
        if (isInitialised)
            return;

        if (waitForTween != null)
        {
            if (waitForTween.tween != null)
            {
                if (!waitForTween.tween.IsPlaying())
                {
                    isInitialised = true;
                    AnimateNumber();
                }
            }
        }
    }

    void UpdateText()
    {
        if (txt != null)
        {
            txt.text = animatedValue + "";
        }
    }
}
