/*
 * Fills a Slider on the same GameObject as a count advances toward target. The fill tweens over 1
 * s with an optional particle effect, and a "current / target" label is updated when the tween
 * ends.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class CollectionIndicator : MonoBehaviour
{
    public ParticleSystem effect;
    public int target;
    public float zero;
    public Text txtProgress;

    protected Slider progressBar;
    protected int current;

    public virtual void Render(int n)
    {
        current += n;
        // The count is clamped at target, and the Slider value runs from zero to 1. With zero 0.1,
        // target 10 and current 5, the value is 0.1 + 0.5 × 0.9 = 0.55.
        if (current > target)
            current = target;
        float value = zero + ((float)current / target) * (1 - zero);
        var tween = DOTween.To(() => progressBar.value, x => progressBar.value = x, value, 1.0f);


        Sequence seq = DOTween.Sequence()
            .SetId("symbol_rendering");

        if (effect != null)
            seq.AppendCallback(() =>
            {
                effect.Play();
            });

        seq.Append(tween)
            .OnComplete(() =>
            {
                if (txtProgress != null)
                    txtProgress.text = current + " / " + target;
                if (effect != null)
                    effect.Stop();
            });
    }

    /// <summary>
    /// Returns to an empty bar at zero and a count of 0. Start calls it after Awake has fetched the
    /// Slider.
    /// </summary>
    public void Reset()
    {
        progressBar.value = zero;
        current = 0;
    }

    void Awake()
    {
        progressBar = GetComponent<Slider>();
    }

    void Start()
    {
        Reset();
    }
}
