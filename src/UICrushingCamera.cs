/*
 * Shakes the attached camera after startDelay: each frame it rolls slightly left or right in turn
 * and jitters position around the start point within a shrinking range. Once lapseTime passes
 * time, it restores the pose captured in Awake a single time. Reset restarts the effect without
 * moving the camera.
 */
using UnityEngine;

public class UICrushingCamera : MonoBehaviour
{
    [SerializeField] private float startDelay;
    [SerializeField] private float time = 1.0f;
    [SerializeField] private float initialAmbit = 0.1f;
    [SerializeField] private float rotation = 0.1f;
    private new Camera camera;
    private float lapseTime;
    private Vector3 startPosition;
    private Quaternion startRotation;
    private bool isFinished;

    private void Awake()
    {
        camera = GetComponent<Camera>();
        startPosition = transform.position;
        startRotation = transform.rotation;
        isFinished = false;
    }

    void Update()
    {
        if (lapseTime > time)
        {
            if (! isFinished)
            {
                camera.transform.position = startPosition;
                camera.transform.rotation = startRotation;
                isFinished = true;
            }
            return;
        }
        if (startDelay < lapseTime)
        {
            float r;
            // Alternating the sign each frame keeps the accumulated roll near zero.
            if (Time.frameCount % 2 == 0) {
                r = - rotation;
            } else {
                r = rotation;
            }
            camera.transform.Rotate(new Vector3(0, 0, r));

            // The range shrinks by initialAmbit per second; e.g. 0.1 gives 0.05 at 0.5 s, and
            // offsets reach half the range either way.
            float ambit = initialAmbit - initialAmbit * lapseTime;
            camera.transform.position = new Vector3(
                startPosition.x + ambit * (0.5f - Random.value),
                startPosition.y + ambit * (0.5f - Random.value),
                startPosition.z);
        }
        lapseTime += Time.deltaTime;
    }

    public void Reset() {
        lapseTime = 0;
        isFinished = false;
    }
}
