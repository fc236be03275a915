/*
 * Plays a star particle effect with its sound, and sets animator triggers after clearing all
 * pending ones so only the newest trigger fires; the animator falls back to the one on the same
 * GameObject.
 */
using UnityEngine;

public class ParticleGo : MonoBehaviour
{
    [SerializeField]
    public ParticleSystem Star;
    [SerializeField]
    public AudioSource Source;
    public Animator myAnimator;

    private void Awake()
    {
        if (!myAnimator)
        {
            myAnimator = GetComponent<Animator>();
        }
    }

    public void PlayParticles()
    {
        Star.Play();
        Source.Play();
    }

    /// <summary>
    /// Re-enables a disabled animator first, since triggers set on a disabled animator have no
    /// effect.
    /// </summary>
    public void SetTrigger(string Passed)
    {
        if(!myAnimator.enabled)
            myAnimator.enabled = true;

        foreach (var param in myAnimator.parameters)
        {
            if (param.type == AnimatorControllerParameterType.Trigger)
            {
                myAnimator.ResetTrigger(param.name);
            }
        }

        myAnimator.SetTrigger(Passed);
    }
}
