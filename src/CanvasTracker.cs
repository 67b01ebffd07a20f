/*
 * Keeps one shared CanvasTracker and, when autoAcquireCanvas is set, gathers every
 * GraphicRaycaster in the scene during Awake.
 */
using UnityEngine;
using UnityEngine.UI;

public class CanvasTracker : MonoBehaviour
{
    public bool autoAcquireCanvas = true;

	public GraphicRaycaster[] graphicRaycasters;

	static CanvasTracker instance_;
	public static CanvasTracker Instance {
		get {
			// If accessed before any Awake has run, this searches the scene instead.
			if(instance_ == null)
				instance_ = FindObjectOfType<CanvasTracker>().GetComponent<CanvasTracker>();
			return instance_;
		}
	}


	void Awake()
	{
		if(instance_ == null)
			instance_ = this;

		if(autoAcquireCanvas) {
			graphicRaycasters = FindObjectsOfType<GraphicRaycaster>();
		}
	}
}
