/*
 * Drives a character's Spine skeleton on three tracks: the main body, the arm and the blink
 * overlay. A random-interval blink loop starts in Start. Set and queue requests that arrive before
 * the skeleton's animation state exists are retried every frame until it does. When an arm-up or
 * arm-down clip starts, StartEvent records the arm position and queues the matching looping idle,
 * so the idle variant follows the arm. Callers reach the component through the static Instance,
 * which is set in Start and cleared in OnDestroy.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Spine;
using Spine.Unity;

 [RequireComponent(typeof(SkeletonAnimation))]
public class IsaoRoomAnim : MonoBehaviour 
{
    /// <summary>
    /// Assigned only in Start, so it stays null until this component's first frame.
    /// </summary>
    public static IsaoRoomAnim Instance { get; private set; }

    public SkeletonAnimation skeletonAnimation;

    [SpineAnimation]
    public string idleAnimationUp;
    [SpineAnimation]
    public string idleAnimationDown;
    [SpineAnimation]
    public string sleepAnimation;
    [SpineAnimation]
    public string blinkAnimation;
    [SpineAnimation]
    public string wakeAnimation;
    [SpineAnimation]
    public string layDownAnimation;
    [SpineAnimation]
    public string armUpAnimation;
    [SpineAnimation]
    public string armDownAnimation;
    [SpineAnimation]
    public string bedAnimation;
    [SpineAnimation]
    public string handMoveAnimation;

    /// <summary>
    /// True while the arm is raised; IdleAnimation uses it to choose between the up and down idles,
    /// and HandTapCoroutine uses it to skip taps.
    /// </summary>
    private bool armStatus;

    public bool canAnimate = true;

    /// <summary>
    /// The values are Spine track indices, so Blink on track 2 plays over whatever MainAnimation on
    /// track 0 is doing.
    /// </summary>
    public enum AnimationTrack
    {
        MainAnimation = 0,
        Arm,
        Blink
    };

    public void OnDestroy()
    {
        Instance = null;
    }

    private void Start()
    {
        Instance = this;
        skeletonAnimation.state.End += EndEvent;
        skeletonAnimation.state.Start += StartEvent;

        StartCoroutine(BlinkCoroutine());
    }

    private void EndEvent(Spine.AnimationState state, int trackIndex)
    {
        var current = state.GetCurrent(trackIndex).animation.Name;
    }

    /// <summary>
    /// Fires for clips on every track, so an arm clip started on any track updates armStatus and
    /// queues the matching idle behind it.
    /// </summary>
    private void StartEvent(Spine.AnimationState state, int trackIndex)
    {
        var current = state.GetCurrent(trackIndex).animation.Name;

        if (current == armUpAnimation)
        {
            armStatus = true;
            IdleAnimation();
        }

        if (current == armDownAnimation)
        {
            armStatus = false;
            IdleAnimation();
        }
    }

    /// <summary>
    /// If the state does not exist yet, the call is handed to a coroutine that waits for it and
    /// then calls this method again.
    /// </summary>
    public void SetAnimation(AnimationTrack track, string anim, bool loop)
    {
        if (skeletonAnimation.state != null)
        {
            skeletonAnimation.state.SetAnimation((int)track, anim, loop);
        }
        else
        {
            StartCoroutine(SetAnimationCoroutine(track, anim, loop));
        }
    }

    private IEnumerator SetAnimationCoroutine(AnimationTrack track, string anim, bool loop)
    {
        while (skeletonAnimation.state == null)
        {
            yield return null;
        }
        SetAnimation(track, anim, loop);
    }

    /// <summary>
    /// With the default delay of 0, the clip is appended after the track's current entry rather
    /// than interrupting it.
    /// </summary>
    public void QueueAnimation(AnimationTrack track, string anim, bool loop, float delay = 0)
    {
        if (skeletonAnimation.state != null)
        {
            skeletonAnimation.state.AddAnimation((int)track, anim, loop, delay);
        }
        else
        {
            StartCoroutine(QueueAnimationCoroutine(track, anim, loop, delay));
        }
    }

    private IEnumerator QueueAnimationCoroutine(AnimationTrack track, string anim, bool loop, float delay = 0)
    {
        while (skeletonAnimation.state == null)
        {
            yield return null;
        }
        QueueAnimation(track, anim, loop, delay);
    }

    public void Blink()
    {
        SetAnimation(AnimationTrack.Blink, blinkAnimation, false);
    }

    public void HandTap()
    {
        QueueAnimation(AnimationTrack.MainAnimation, handMoveAnimation, false, 0);
    }

    public void Sleep()
    {
        Debug.Log("Sleep");
        // This also stops the blink loop, and nothing in this class starts it again, along with
        // any pending set or queue retries.
        StopAllCoroutines();
        // Clearing the blink track keeps a half-finished blink from staying overlaid on the sleep
        // pose.
        skeletonAnimation.state.ClearTrack((int)AnimationTrack.Blink);

        SetAnimation(AnimationTrack.MainAnimation, sleepAnimation, false);
    }

    public IEnumerator LevelExit(bool full = false)
    {
        Wake();
        // Waiting one frame lets the wake clip take over the main track before its speed is cut.
        yield return null;
        // This is Spine's own playback speed, so the skeleton runs at a quarter speed for 2
        // seconds of scaled game time.
        skeletonAnimation.state.TimeScale = 0.25f;
        yield return new WaitForSeconds(2);
        skeletonAnimation.state.TimeScale = 1f;
        armStatus = true;
        IdleAnimation();
        // Unless full is set, the arm goes back down after the up-idle; when that clip starts,
        // StartEvent switches to the down idle.
        if (!full)
        {
            QueueAnimation(AnimationTrack.MainAnimation, armDownAnimation, false, 0);
        }
        yield return null;
    }

    public void Wake()
    {
        SetAnimation(AnimationTrack.MainAnimation, wakeAnimation, false);
    }

    public void ArmUp()
    {
        SetAnimation(AnimationTrack.MainAnimation, armUpAnimation, false);
    }

    public void IdleAnimation()
    {
        QueueAnimation(AnimationTrack.MainAnimation, (armStatus) ? idleAnimationUp : idleAnimationDown, true, 0);
    }

    /// <summary>
    /// Waits for the state through LayDownCoroutine, and the idle is queued only after the lay-down
    /// clip has been set.
    /// </summary>
    public void LayDown(bool queueIdle = true)
    {
        if (skeletonAnimation.state != null)
        {
            SetAnimation(AnimationTrack.MainAnimation, layDownAnimation, false);
            if (queueIdle)
            {
                IdleAnimation();
            }
        }
        else
        {
            StartCoroutine(LayDownCoroutine(queueIdle));
        }
    }

    private IEnumerator LayDownCoroutine(bool queueIdle)
    {
        while (skeletonAnimation.state == null)
        {
            yield return null;
        }
        LayDown(queueIdle);
    }

    private IEnumerator BlinkCoroutine()
    {
        while (true)
        {
            yield return new WaitForSeconds(Random.Range(4f, 8f));
            Blink();
        }
    }

    /// <summary>
    /// Taps only while the arm is down, every 7 to 12 seconds.
    /// </summary>
    private IEnumerator HandTapCoroutine()
    {
        while (true)
        {
            yield return new WaitForSeconds(Random.Range(7f, 12f));
            if (!armStatus)
            {
                HandTap();
            }
        }
    }

    public void ResetSetup()
    {
        // Puts bones and slots back to the skeleton's setup pose without touching the animation
        // tracks.
        skeletonAnimation.Skeleton.SetToSetupPose();
    }
}
