/*
 * Shows the current overtake combo count with a localized praise word, and hides it all once the
 * race's combo timer runs out. Proc is called per combo step: it reveals the three objects, writes
 * the count, replays its tween and picks a tier word. Update polls RaceMaster's overtakes tracker
 * every frame and, at zero or below, hides the display and clears the word.
 */
using UnityEngine;
using UnityEngine.UI;
using Assets.Source.Game.Race;
using DG.Tweening;
using I2.Loc;

public class ComboDisplay : MonoBehaviour
{
    public GameObject ctext;
    public GameObject cnum;
    public GameObject flavor;

    // Use this for initialization
    void Start()
    {
    }

    public void Proc(int num)
    {
        // Only cnum is checked because the three objects are always toggled together.
        if (!cnum.activeSelf)
        {
            cnum.SetActive(true);
            ctext.SetActive(true);
            flavor.SetActive(true);
        }

        cnum.GetComponent<Text>().text = num.ToString();
        cnum.GetComponent<DOTweenAnimation>().DORestart(false);

        string newflavor = string.Empty;
        // Later checks overwrite earlier ones, so the highest threshold reached wins: 15 passes 4,
        // 7 and 12 and ends as AWESOME. Below 4 the word is empty.
        if (num >= 4)
        {
            newflavor = ScriptLocalization.Get("GAME/GOOD");
        }
        if (num >= 7)
        {
            newflavor = ScriptLocalization.Get("GAME/GREAT");
        }
        if (num >= 12)
        {
            newflavor = ScriptLocalization.Get("GAME/AWESOME");
        }
        if (num >= 20)
        {
            newflavor = ScriptLocalization.Get("GAME/AMAZING");
        }
        // The flavor tween replays only when the word changes, so going from 8 to 9 keeps GREAT
        // without replaying.
        if (flavor.GetComponent<Text>().text != newflavor)
        {
            flavor.GetComponent<Text>().text = newflavor;
            flavor.GetComponent<DOTweenAnimation>().DORestart(false);
        }
    }

    // Update is called once per frame
    void Update()
    {
        float timer = RaceMaster.instance._overtakesTracker.getComboTimer();

        if (timer <= 0f)
        {
            timer = 0f;
            ctext.SetActive(false);
            cnum.SetActive(false);
            flavor.SetActive(false);

            // Clearing the text lets the next combo's first word count as a change and animate.
            flavor.GetComponent<Text>().text = string.Empty;
        }
    }
}
