using Assets.Source.Game.Race;
using UnityEngine;

public class EnableAtRun : MonoBehaviour
{
    public GameObject target;

    // Use this for initialization
    void Awake()
    {
        // Runs in Awake, so the target is active before any Start runs. A null or destroyed target
        // is skipped.
        if (target) target.SetActive(true);
    }

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
}
