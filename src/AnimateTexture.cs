using UnityEngine;

public class AnimateTexture : MonoBehaviour {
    Renderer r;

    public float scrollSpeed = -1f;

    // Use this for initialization
    void Start () {
        r = GetComponent<Renderer>();
    }
	
	// Update is called once per frame
	void Update () {
        float offset = Time.time * scrollSpeed;
        // Modulo keeps the offset within (-1, 1) while Time.time grows. With speed -1 at 2.3 s,
        // this gives -0.3.
        r.material.mainTextureOffset = new Vector2(0, offset % 1);

    }
}
