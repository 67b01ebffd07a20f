/*
 * Concrete loading screen that initializes in Awake and then starts loading its configured target
 * scene in Start.
 */
using UnityEngine;

using Assets.Source.UI.Loading.Base;

public class Loading : BaseLoadingScreen
{
    public void Awake()
    {
        this.initializeLoadingScreen();
    }
    
    public void Start()
    {
        this.loadScene();    
    }
}
