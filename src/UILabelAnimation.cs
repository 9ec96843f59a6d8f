/*
 * Reveals a UILabel's text one character every speed seconds. Assigning text, directly or via
 * SetText, clears the label and restarts the reveal. When the whole string shows, Update stops and
 * runs the SetText callback, then each onFinished delegate. SetTextNoAnimation shows text at once,
 * and Empty stops the reveal.
 */
using System.Collections.Generic;
using UnityEngine;

public class UILabelAnimation : MonoBehaviour
{
    [HideInInspector] public List<EventDelegate> onFinished = new List<EventDelegate>();
    public float speed = 0.05f;
    public bool emptyWhenAwake = true;
    private float deltaTime;
    private bool isAnimated;
    private string original;
    private System.Action callback;

    public UILabel uiLabel
    {
        get {
            if (uiLabel_ == null) {
                uiLabel_ = GetComponent<UILabel>();
            }
            return uiLabel_;
        }
    }
    private UILabel uiLabel_;

    public string text
    {
        get { return text_; }
        set {
            text_ = value;
            // A null text turns animation off, which is how Empty stops it.
            isAnimated = text_ != null;
            deltaTime = 0f;
            uiLabel.text = string.Empty;
        }
    }
    private string text_;

    private void Awake()
    {
        if (emptyWhenAwake) {
            uiLabel.text = string.Empty;
        }
    }

    private void Update()
    {
        if (! isAnimated) {
            return;
        }
        // The first frame after assignment shows an empty prefix, since elapsed time is added only
        // after drawing.
        string anime = GetText();
        uiLabel.text = anime;
        deltaTime += Time.deltaTime;
        if (anime == text_)
        {
            isAnimated = false;
            if (callback != null) {
                callback();
            }
            foreach (EventDelegate item in onFinished)
            {
                item.Execute();
            }
        }
    }

    private string GetText()
    {
        // E.g. speed 0.05 with 0.23 s elapsed shows 4 characters.
        int length = Mathf.FloorToInt(deltaTime / speed);
        return text_.Substring(0, Mathf.Min(length, text_.Length));
    }

    public void SetTextNoAnimation(string text)
    {
        text_ = text;
        isAnimated = false;
        uiLabel.text = text_;
    }

    public void SetText(string text, System.Action callback)
    {
        // The callback stays stored after it fires, and a later assignment through the text
        // property runs it again.
        this.callback = callback;
        this.text = text;
    }

    public void Empty()
    {
        text = null;
    }
}
