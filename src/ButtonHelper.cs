/*
 * Switches a Button's hover look by editing its highlighted sprite: cleared for the normal state,
 * or set to the pressed sprite for the hover state.
 */
using UnityEngine;
using UnityEngine.UI;

public static class ButtonHelper
{
    public static void ChangeButtonToNormalState(Button button)
    {
        var spriteState = button.spriteState;
        spriteState.highlightedSprite = null;

        // SpriteState is a struct, so the edited copy takes effect only when assigned back.
        button.spriteState = spriteState;
    }

    public static void ChangeButtonToHoverState(Button button)
    {
        var spriteState = button.spriteState;
        spriteState.highlightedSprite = spriteState.pressedSprite;

        button.spriteState = spriteState;
    }
}
