/*
 * Swaps an Image between its starting sprite and its Button's pressed sprite, both captured in
 * Awake, through ToggleOn and ToggleOff; the Image and the Button must be on the same object.
 */
using UnityEngine;
using UnityEngine.UI;

public class ToggleSpriteSwap : MonoBehaviour 
{
	[Header("Debug only, auto assigned")]
	public Sprite activeSprite;
	public Sprite normalSprite;
	[HideInInspector] public Image target;
	[HideInInspector] public Button targetBtn;
	
	void Awake ()
	{
		target = GetComponent<Image>();
		targetBtn = GetComponent<Button>();
		activeSprite = targetBtn.spriteState.pressedSprite;
		normalSprite = target.sprite;
	}
	
	public void ToggleOn ()
	{
		target.sprite = activeSprite;
	}

	public void ToggleOff ()
	{
		target.sprite = normalSprite;
	}

}
