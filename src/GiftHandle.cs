/*
 * Moves a gift handle through a three-click cycle. The first run resets the cabinet and tweens the
 * handle out to target. The second sets the first gift's animator flag, and the third swaps to the
 * second gift and starts a timed return. During the return, state is -1, so run ignores clicks.
 * Once the handle reaches origin, both flags clear and state goes back to 0. reset sends the
 * handle back at once from any non-idle state.
 */
using AlmeVik;
using Holoville.HOTween;
using System.Collections;
using UnityEngine;

public class GiftHandle : ButtonOneClick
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
        origin = transform.position;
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
            getGift1();
            state = 2;
        }
        else if (state == 2)
        {
            getGift2();
            end();
        }
    }

    public void getGift1()
    {
        // At most one of the two flags is set at a time, here and in getGift2 alike.
        ani.SetBool("giftone", true);
        ani.SetBool("gifttwo", false);
    }

    public void getGift2()
    {
        ani.SetBool("giftone", false);
        ani.SetBool("gifttwo", true);
    }

    public void getNone()
    {
        ani.SetBool("giftone", false);
        ani.SetBool("gifttwo", false);
    }

    public void playSound()
    {
        AudioSource.PlayClipAtPoint(clip, transform.position, 1);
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
            yield return new WaitForSeconds(4);
            AnimationOut();
            yield return new WaitForSeconds(1);
            getNone();
            state = 0;
        }
    }

    private IEnumerator getEndIM()
    {
        // Nothing happens when a return is already running, so a reset during end leaves that
        // longer timeline in charge.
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
