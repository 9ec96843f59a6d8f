/*
 * Fades and shakes a UI widget into place. It is invisible during startDelay, then alpha rises as
 * lapseTime over time while it rolls and jitters in a shrinking range. Once time has passed, it
 * restores its start pose and runs each onFinished delegate. Reset rearms it.
 */
using System.Collections.Generic;
using UnityEngine;

public class UICrushingWidget : MonoBehaviour
{
    [HideInInspector] public List<EventDelegate> onFinished = new List<EventDelegate>();
    [SerializeField] private float startDelay;
    [SerializeField] private float time = 1.0f;
    [SerializeField] private float initialAmbit = 500f;
    [SerializeField] private float rotation = 1f;

    private UIWidget widget;
    private float lapseTime;
    private Vector3 startPosition;
    private Quaternion startRotation;
    private bool isFinished;

    private void Awake()
    {
        widget = GetComponent<UIWidget>();
        startPosition = transform.position;
        startRotation = transform.rotation;
    }

    void Update()
    {
        if (lapseTime > time)
        {
            if (! isFinished)
            {
                widget.transform.position = startPosition;
                widget.transform.rotation = startRotation;
                // isFinished limits this to one run of the delegates per play; Reset clears it so
                // they can run again.
                foreach (EventDelegate item in onFinished)
                {
                    item.Execute();
                }
                isFinished = true;
            }
            return;
        }
        if (startDelay < lapseTime)
        {
            // Alpha counts from time zero, not from the delay's end; e.g. time 1 and startDelay
            // 0.4 makes it appear at 0.4.
            widget.alpha = lapseTime / time;

            float r;
            if (Time.frameCount % 2 == 0) {
                r = - rotation;
            } else {
                r = rotation;
            }
            widget.transform.Rotate(new Vector3(0, 0, r));

            // With initialAmbit 500, the range is 250 at 0.5 s, so the widget jumps up to 125
            // units either way.
            float ambit = initialAmbit - initialAmbit * lapseTime;
            widget.transform.position = new Vector3(
                startPosition.x + ambit * (0.5f - Random.value),
                startPosition.y + ambit * (0.5f - Random.value),
                startPosition.z);
        }
        else
        {
            widget.alpha = 0f;
        }
        lapseTime += Time.deltaTime;
    }

    public void Reset() {
        lapseTime = 0;
        isFinished = false;
    }
}
