/*
 * Moves a handle through a click cycle. The first run resets the cabinet and tweens the handle
 * from its start position to target. The second run sets the animator's rot flag and starts a
 * timed return. While the return runs, state is -1, so run ignores clicks until the handle is back
 * at origin and state is 0 again. reset sends the handle back at once, clearing the flag first,
 * but only when it is not idle.
 */
using AlmeVik;
using Holoville.HOTween;
using System.Collections;
using UnityEngine;

public class Drumhandle : ButtonOneClick
{
    private Animator ani;
    private Vector3 origin;
    public Vector3 target;
    private CabinetContainer cabinet;
    private int state;
    public AudioClip clip;

    public override void prepare()
    {
        cabinet = GameObject.FindGameObjectWithTag("cabinet").GetComponent<CabinetContainer>();
        ani = GetComponent<Animator>();
        // This is captured once, so AnimationOut tweens back to wherever the object stood when
        // prepare ran.
        origin = transform.position;
    }

    public void playSound()
    {
        AudioSource.PlayClipAtPoint(clip, transform.position, 1);
    }

    public override void run()
    {
        if (state == 0)
        {
            cabinet.Reset();
            AnimationIn();
            state = 1;
        }
        else if (state == 1)
        {
            getRot();
            end();
        }
    }

    public void getRot()
    {
        ani.SetBool("rot", true);
    }

    public void getNone()
    {
        ani.SetBool("rot", false);
    }
    public void AnimationIn()
    {

        AudioContainer.current.play(2);
        HOTween.To(transform, 1, new TweenParms().Prop("position", target).Ease(EaseType.EaseInOutBack));

    }

    public void AnimationOut()
    {
        HOTween.To(transform, 1, new TweenParms().Prop("position", origin).Ease(EaseType.EaseInOutBack));
    }

    private IEnumerator getEnd()
    {
        if (state != -1)
        {
            state = -1;
            // Example: if end starts at time t, rot stays set until t+4 while the handle moves
            // back until t+5; then rot clears and clicks count again.
            yield return new WaitForSeconds(4);
            AnimationOut();
            yield return new WaitForSeconds(1);
            getNone();
            state = 0;
        }
    }

    private IEnumerator getEndIM()
    {
        if (state != -1)
        {
            state = -1;
            getNone();
            AnimationOut();
            yield return new WaitForSeconds(1);
            state = 0;
        }
    }

    public void end()
    {
        StartCoroutine(getEnd());
    }

    public void reset()
    {
        if (state != 0)
        {
            StartCoroutine(getEndIM());
        }
    }
}
