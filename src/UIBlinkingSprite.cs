/*
 * Keeps a sprite invisible for startDelay seconds, then swings its alpha sinusoidally between
 * minAlpha and maxAlpha with a period of duration seconds.
 */
using UnityEngine;

public class UIBlinkingSprite : MonoBehaviour
{
    [SerializeField] private float startDelay;
    [SerializeField] private float duration = 2f;
    [SerializeField] private float maxAlpha = 1f ;
    [SerializeField] private float minAlpha = 0.5f ;
    private float lapseTime;
    private UISprite sprite;
    private float angle;

    private void Awake()
    {
        sprite = GetComponent<UISprite>();
        angle = Mathf.PI * 2 / duration;
    }

    void Update()
    {
        if (startDelay < lapseTime)
        {
            // Sine in [-1,1] maps onto [min,max]; with defaults 1 and 0.5, alpha runs 0.5 to 1
            // around 0.75. The phase counts from time zero.
            sprite.alpha = ((maxAlpha - minAlpha) * Mathf.Sin(lapseTime * angle) + (maxAlpha + minAlpha)) / 2.0f;
        }
        else
        {
            sprite.alpha = 0.0f;
        }
        lapseTime += Time.deltaTime;
    }
}
