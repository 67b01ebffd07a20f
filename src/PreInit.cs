/*
 * Initializes DOTween once when its object starts.
 */
using UnityEngine;
using DG.Tweening;

public class PreInit : MonoBehaviour
{

    private void Start()
    {
        DOTween.Init(true);

	}
	
	private void Update()
    {
	
	}
}
