/*
 * Plays a Spine ritual animation in start, loop and end phases. Each phase's array is indexed by
 * the engine's specialRitual value, or by 0 when there is no engine. Awake sets the static
 * Instance and OnDestroy clears it.
 */
using Spine.Unity;
using UnityEngine;

public class RitualAnimation : MonoBehaviour {

	private SkeletonAnimation skeletonAnimation;

	[SpineAnimation]
	public string[] startAnimation;
	[SpineAnimation]
	public string[] loopAnimation;
	[SpineAnimation]
	public string[] endAnimation;

	public float endDelay = 1.0f;

	public static RitualAnimation Instance {
		get;
		private set;
	}

	public int Special{
		get{return GameUtilities.engine ? GameUtilities.engine.specialRitual : 0;}
	}

	public void OnDestroy(){
		Instance = null;
	}

	public void Awake(){
		Instance = this;
		skeletonAnimation = GetComponent<SkeletonAnimation> ();
	}

	public void StartAnimation(){
		skeletonAnimation.Skeleton.SetToSetupPose ();
		GameUtilities.engine.PlaySound ("RitualStart");
		skeletonAnimation.state.SetAnimation (0, startAnimation[Special], false);
		// An empty loop name skips the loop, leaving only the start animation until the end
		// animation is triggered.
		if (loopAnimation[Special] != string.Empty)
			skeletonAnimation.state.AddAnimation (0, loopAnimation[Special], true, 0f);
	}

	public void TriggerEndAnimation(){
		if (Special == 1)
			skeletonAnimation.skeleton.SetToSetupPose ();
		skeletonAnimation.state.SetAnimation (0, endAnimation[Special], false);
	}
}
