/*
 * Extends UIButton to play a named Animator state on press-down and another on click, then runs
 * the base button handling.
 */
using UnityEngine;

public class UIButtonAnimation : UIButton
{
    public Animator animator { get { return GetComponent<Animator>(); } }

    [SerializeField] private string pressAnimation;
    [SerializeField] private string clickAnimation;

    protected override void OnPress (bool isPressed)
    {
        // Releasing the button, with isPressed false, plays nothing.
        if (isPressed && enabled && pressAnimation != null) {
            animator.Play(pressAnimation);
        }
        base.OnPress(isPressed);
    }

    protected override void OnClick()
    {
        if (enabled && clickAnimation != null) {
            animator.Play(clickAnimation);
        }
        base.OnClick();
    }
}
