/*
 * Base for tutorial steps. Subclasses override CheckIfHappenning for their step logic and
 * SetReferences to reset their state. They share the TutorialManager taken from its singleton in
 * Awake. StartLerp and StopLerp pulse Target's scale between its starting scale and MaxScale, or a
 * given size, until stopped. The pulse speed comes from the manager's DurationScaling and
 * SpeedScaling.
 */
using System.Collections;
using UnityEngine;

public class Tutorial : MonoBehaviour
{
    public Transform Target;
    public int Order;
    /// <summary>
    /// MaxScale is the pulse peak, and StartScale keeps its Awake value so ResetMaxScale can
    /// restore it. MinScale is replaced by the target's scale at the start of each pulse.
    /// </summary>
    public Vector3 MaxScale = Vector3.one;
    private Vector3 MinScale = Vector3.one;
    [HideInInspector]
    public Vector3 StartScale;
    public bool IsCompleted;
    private bool LerpingScale;
    [TextArea(3, 10)]
    public string[] Explanations;

    public TutorialManager TManager;
    private Coroutine CurCoroutine;

    private void Awake()
    {
        TManager = TutorialManager.Instance;
        StartScale = MaxScale;
    }

    public void StartLerp()
    {
        // Without a Target nothing starts, and LerpingScale keeps its previous value.
        if (Target)
        {
            LerpingScale = true;
            CurCoroutine = StartCoroutine(LerpTargetObject(Target));
        }
    }

    public void StartLerp(Vector3 CurMaxScale)
    {
        if (Target)
        {
            LerpingScale = true;
            CurCoroutine = StartCoroutine(LerpTargetObject(Target, CurMaxScale));
        }
    }

    public void ResetMaxScale()
    {
        MaxScale = StartScale;
    }

    /// <summary>
    /// Clearing LerpingScale alone would let the current cycle run on. Stopping the coroutine ends
    /// it at once, and the scale snaps back to MinScale.
    /// </summary>
    public void StopLerp()
    {
        LerpingScale = false;

        if (Target)
        {
            Target.localScale = MinScale;

            if (CurCoroutine != null)
            {
                StopCoroutine(CurCoroutine);
            }

            CurCoroutine = null;
        }
    }

    public IEnumerator LerpTargetObject(Transform TargetTransform)
    {
        MinScale = TargetTransform.localScale;
        // LerpingScale is checked only between full up-and-down cycles.
        while (LerpingScale)
        {
            yield return RepeatLerp(TargetTransform, MinScale, MaxScale, TManager.DurationScaling);
            yield return RepeatLerp(TargetTransform, MaxScale, MinScale, TManager.DurationScaling);
        }
    }

    public IEnumerator LerpTargetObject(Transform TargetTransform, Vector3 NewMaxScale)
    {
        MinScale = TargetTransform.localScale;
        while (LerpingScale)
        {
            yield return RepeatLerp(TargetTransform, MinScale, NewMaxScale, TManager.DurationScaling);
            yield return RepeatLerp(TargetTransform, NewMaxScale, MinScale, TManager.DurationScaling);
        }
    }

    public IEnumerator RepeatLerp(Transform TargetTransform, Vector3 a, Vector3 b, float time)
    {
        float i = 0.0f;
        // For example, DurationScaling 0.5 and SpeedScaling 2 give a rate of 4, so i reaches 1 in
        // about 0.25 s. Vector3.Lerp clamps i, so the last frame lands on b even if i passes 1.
        float rate = (1.0f / time) * TManager.SpeedScaling;
        while (i < 1.0)
        {
            i += Time.deltaTime * rate;
            TargetTransform.localScale = Vector3.Lerp(a, b, i);
            yield return null;
        }
    }

    public virtual void CheckIfHappenning()
    {
    }

    public virtual void SetReferences()
    {
    }
}
