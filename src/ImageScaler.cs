/*
 * Switches this object's local scale between vecScaleUp and the scale captured in Awake, which
 * Revert puts back.
 */
using UnityEngine;
using DG.Tweening;

public class ImageScaler : MonoBehaviour
{
    public Transform targetImage;
	public Vector3 vecScaleUp;
    private Vector3 vecScaleOriginal;

    void Awake()
    {
        vecScaleOriginal = transform.localScale;
    }

    public void ScaleUp()
    {
        transform.localScale = vecScaleUp;
    }


    public void Revert()
    {
        transform.localScale = vecScaleOriginal;
    }

}
