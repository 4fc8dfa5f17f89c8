/*
 * Previews two kit assets on a road scene: F1 switches between them and F2 rebuilds both Kit
 * objects. ApplyKit puts the current kit's textures onto the road, border and background
 * materials. It then starts coroutines that ease transforms, texture tiling, shader curvature and
 * side curves toward values from the kit's JSON metadata, or toward fixed defaults when the kit
 * has none. Each background layer has two material and animator slots, chosen by AnimationIndex,
 * which flips on every kit change after the first so the old and new layers can crossfade. During
 * the first application, eased steps that check firstKit get zero duration and snap straight to
 * their targets.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using System;
using SimpleJSON;
using Kits;

public class KitPreviewer : MonoBehaviour
{
    /// <summary>
    /// ReloadKits wraps these two assets in new Kit instances, kitA at index 0 and kitB at index 1.
    /// </summary>
    public KitAsset kitA, kitB;
    private Kit[] kits;

    public Text debugText;

    /// <summary>
    /// LerpTransformSides eases the derivative arrays of these two and calls ProcessValues on them
    /// after every change.
    /// </summary>
    public PlaneTransform transformLeft, transformRight;

    public Material roadCenter, roadLeft, roadRight, borderLeft, borderRight, noBorderLeft, noBorderRight, spriteMaterial;

    /// <summary>
    /// Each array holds two slots, indexed by AnimationIndex for the incoming kit and by 1 -
    /// AnimationIndex for the outgoing one.
    /// </summary>
    public Material[] backgroundMaterial, bgCloseMaterial, bgFarMaterial;
    public Material particleMaterial;
    public Material[] isaoMaterials;
    /// <summary>
    /// Animators use the same two-slot indexing as the background materials above.
    /// </summary>
    public Animator[] backgroundAnim, bgCloseAnim, bgFarAnim;

	public ColorSwitch colorSwitch;

    public Transform playerTransform;

    /// <summary>
    /// The seven road and border materials, gathered in Start; ResetMaterials and CrossfadeTexture
    /// iterate it, so it must be filled before either runs.
    /// </summary>
    private List<Material> materialList;

    /// <summary>
    /// True selects kits[0] as CurrentKit and kits[1] as NextKit; ChangeKit flips it.
    /// </summary>
    private bool currentKit = true;
    /// <summary>
    /// Stays true until the end of the first ApplyKit. Coroutines run synchronously up to their
    /// first yield when started, so the ones started in that call still see true and use zero
    /// duration.
    /// </summary>
    private bool firstKit = true;
    /// <summary>
    /// Set to Time.time in every ApplyKit; Update shows the seconds elapsed since then.
    /// </summary>
    private float kitTime;

    /// <summary>
    /// Overwritten in every ApplyKit with the current kit's transitionDuration, so the inspector
    /// value does not survive Start.
    /// </summary>
    public float CrossfadeTextureDuration = 2.2f;

    public Kit CurrentKit { get { return kits[(currentKit) ? 0 : 1]; } }
    public Kit NextKit { get { return kits[(currentKit) ? 1 : 0]; } }

    public float tiltDuration = 3.0F;

    /// <summary>
    /// Chooses which background slot receives the current kit; flipped before each crossfade after
    /// the first kit.
    /// </summary>
    private bool animationIndex = true;

    /// <summary>
    /// True gives index 0 and false gives index 1; the opposite slot is always 1 - AnimationIndex.
    /// </summary>
    public int AnimationIndex { get { return (animationIndex) ? 0 : 1; } }    
	public Texture emptyTexture;

	public GameObject BGCamera;
	public GameObject 	roadCenterObject, 
						roadLeftObject, 
						roadRightObject, 
						borderLeftObject, 
						borderRightObject, 
						noBorderLeftObject, 
						noBorderRightObject;
    // Use this for initialization
    void Start()
    {
        // Order matters here: ResetMaterials needs materialList, and ApplyKit reads CurrentKit, so
        // the kits must be built before it runs.
        materialList = new List<Material>()
        {
            roadCenter, roadLeft, roadRight, borderLeft, borderRight, noBorderLeft, noBorderRight
        };
        kits = new Kit[2];
        ReloadKits();
        ResetMaterials();
        ApplyKit();
    }

    /// <summary>
    /// Sets _CrossFade to 0 on every road material and on both slots of each background layer. The
    /// background materials also get emptyTexture in both texture slots and a white color, so no
    /// leftover texture shows before the first kit is applied.
    /// </summary>
    private void ResetMaterials()
    {
        foreach (Material m in materialList)
        {
            m.SetFloat("_CrossFade", 0);
        }
        List<Material> tmpList = new List<Material>() { backgroundMaterial[0], bgCloseMaterial[0], bgFarMaterial[0], backgroundMaterial[1], bgCloseMaterial[1], bgFarMaterial[1] };
        foreach (Material m in tmpList)
        {
            m.SetFloat("_CrossFade", 0);
			m.SetTexture("_MainTex", emptyTexture);
			m.SetTexture("_SecondTex", emptyTexture);
            m.SetColor("_Color", Color.white);
        }
    }

    public void Update()
    {
        // Seconds since the last kit change, shown to two decimals; for example, 3.456 is shown as
        // "3.46".
        debugText.text = ((Time.time - kitTime)).ToString("N2");
		if (Input.GetKeyDown (KeyCode.F1))
			ChangeKit ();
		// Reloading only rebuilds the Kit objects; the scene keeps its current textures until
		// ApplyKit runs again, for example through F1.
		if (Input.GetKeyDown (KeyCode.F2))
			ReloadKits ();
    }

    /// <summary>
    /// Toggles the current kit and Applies the kit changed
    /// </summary>
    public void ChangeKit()
    {
        currentKit = !currentKit;
        ApplyKit();
    }

    /// <summary>
    /// Replaces both entries with fresh Kit wrappers; currentKit is untouched, so the same index
    /// stays current.
    /// </summary>
    public void ReloadKits()
    {
        kits[0] = new Kit(kitA);
        kits[1] = new Kit(kitB);
    }

    public void ApplyKit()
    {        
        // This duration drives most of the coroutines started below, including those started from
        // CrossfadeTexture.
        CrossfadeTextureDuration = CurrentKit.asset.transitionDuration;
        kitTime = Time.time;

        // On the first kit, both texture slots of each road material get the same texture, so any
        // _CrossFade value shows it; the background goes only into the active slot.
        if (firstKit)
        {
            roadCenter.SetTexture("_MainTex", CurrentKit.RoadCenter);
            roadLeft.SetTexture("_MainTex", CurrentKit.RoadLeft);
            roadRight.SetTexture("_MainTex", CurrentKit.RoadRight);
            borderLeft.SetTexture("_MainTex", CurrentKit.BorderLeft);
            borderRight.SetTexture("_MainTex", CurrentKit.BorderRight);
            noBorderLeft.SetTexture("_MainTex", CurrentKit.NoBorderLeft);
            noBorderRight.SetTexture("_MainTex", CurrentKit.NoBorderRight);
            backgroundMaterial[AnimationIndex].SetTexture("_MainTex", CurrentKit.BgMattePaint);
            bgCloseMaterial[AnimationIndex].SetTexture("_MainTex", CurrentKit.BgClose);
            bgFarMaterial[AnimationIndex].SetTexture("_MainTex", CurrentKit.BgFar);
            roadCenter.SetTexture("_SecondTex", CurrentKit.RoadCenter);
            roadLeft.SetTexture("_SecondTex", CurrentKit.RoadLeft);
            roadRight.SetTexture("_SecondTex", CurrentKit.RoadRight);
            borderLeft.SetTexture("_SecondTex", CurrentKit.BorderLeft);
            borderRight.SetTexture("_SecondTex", CurrentKit.BorderRight);
            noBorderLeft.SetTexture("_SecondTex", CurrentKit.NoBorderLeft);
            noBorderRight.SetTexture("_SecondTex", CurrentKit.NoBorderRight);
        }
        else
        {
            // Flipping first makes AnimationIndex point to the slot that receives the new
            // background, while the other slot still holds the outgoing one for the fade.
            animationIndex = !animationIndex;
            StartCoroutine(CrossfadeTexture(CrossfadeTextureDuration));            
        }

        colorSwitch.PlayAnim(CurrentKit.asset.colorAnimation);
		// Kits with a metadata node take per-part values from it; otherwise the else branch
		// restores fixed default values.
		if (CurrentKit.kitMetadata.node != null) {
			var roadNode = CurrentKit.kitMetadata.GetNode (KitObjectType.Road, "Left");
			Vector3 scaleL = new Vector3 (1.68f, .75f, 15.0f);
			// Check if it is null, if not set as the value, if not, do nothing
			if(roadNode["Scale"] != null)
				scaleL = CurrentKit.kitMetadata.GetScale (roadNode);
			// Tilt values from the Left and Right road nodes feed TiltBorders below.
			float tiltL = roadNode ["Tilt"].AsFloat;
			// Reset node
			scaleL = new Vector3 (1.68f, .75f, 15.0f);

			roadNode = CurrentKit.kitMetadata.GetNode (KitObjectType.Road, "Right");
			Vector3 scaleR = new Vector3 (1.68f, .75f, 15.0f);
			// Check if it is null, if not set as the value, if not, do nothing
			if(roadNode["Scale"] != null)
				scaleR = CurrentKit.kitMetadata.GetScale (roadNode);
			float tiltR = roadNode ["Tilt"].AsFloat;

			// TiltBorders negates the left angle, so equal tilt values roll the two sides in
			// mirrored directions around z.
			TiltBorders (tiltL, tiltR);
			StartCoroutine(LerpTransformSides(CurrentKit.kitMetadata.GetRoadCurve(true), CurrentKit.kitMetadata.GetRoadCurve(false), CrossfadeTextureDuration));

			JSONNode animation = CurrentKit.kitMetadata.GetNode(KitObjectType.Background, "Animation");
			// Uses named default states when the metadata has no entry; PlayAnimation logs an
			// error and leaves the animator unchanged if the state does not exist.
			PlayAnimation(backgroundAnim[AnimationIndex], (animation != null)?(string)animation:"Scrolling_fond_2048x2048");

			animation = CurrentKit.kitMetadata.GetNode(KitObjectType.Background, "AnimationClose");
			PlayAnimation(bgCloseAnim[AnimationIndex], (animation != null)?(string)animation:"Empty");

			animation = CurrentKit.kitMetadata.GetNode(KitObjectType.Background, "AnimationFar");
			PlayAnimation(bgFarAnim[AnimationIndex], (animation != null)?(string)animation:"Empty");

			JSONNode road = CurrentKit.kitMetadata [KitObjectType.Road];

            // The three array entries go to SetCurvature as Z, X and Border, in that order; the
            // 2.0f passed is replaced inside SetCurvature.
            if (road["Curvature"] != null)
            {
                StartCoroutine(SetCurvature(2.0f, road["Curvature"][0].AsFloat, road["Curvature"][1].AsFloat, road["Curvature"][2].AsFloat));
            }
            else
            {
                StartCoroutine(SetCurvature(2.0f, 0.0015f, 0.0f, 0.002f));
            }
				
			// Each road part gets tiling, scroll speed, scale and position. Target positions add
			// the metadata offset to a fixed base; for example, a left offset of (0.5, 0, 0) gives
			// a target of (-3.25, 0, 67).
			MetadataElement tmp = new MetadataElement (road ["Center"]);
			StartCoroutine (LerpMaterialScale (roadCenter, "_MainTex", tmp.Tiling, CrossfadeTextureDuration));
			roadCenterObject.GetComponent<TextureScroll> ().speedFactor = tmp.SpeedFactor;

			tmp = new MetadataElement (road ["Left"]);
			StartCoroutine (LerpMaterialScale (roadLeft, "_MainTex", tmp.Tiling, CrossfadeTextureDuration));
			roadLeftObject.GetComponent<TextureScroll> ().speedFactor = tmp.SpeedFactor;
			StartCoroutine (LerpTransformScale (roadLeftObject.transform, tmp.Scale, CrossfadeTextureDuration));
			StartCoroutine (LerpTransformPosition (roadLeftObject.transform, tmp.Offset + new Vector3 (-3.75F, 0, 67.0F), CrossfadeTextureDuration));

			tmp = new MetadataElement (road ["Right"]);
			StartCoroutine (LerpMaterialScale (roadRight, "_MainTex", tmp.Tiling, CrossfadeTextureDuration));
			roadRightObject.GetComponent<TextureScroll> ().speedFactor = tmp.SpeedFactor;
			StartCoroutine (LerpTransformScale (roadRightObject.transform, tmp.Scale, CrossfadeTextureDuration));
			StartCoroutine (LerpTransformPosition (roadRightObject.transform, tmp.Offset + new Vector3 (3.75F, 0, 67.0F), CrossfadeTextureDuration));

			tmp = new MetadataElement (road ["BorderLeft"]);
			StartCoroutine (LerpMaterialScale (borderLeft, "_MainTex", tmp.Tiling, CrossfadeTextureDuration));
			borderLeftObject.GetComponent<TextureScroll> ().speedFactor = tmp.SpeedFactor;
			// Border scale is not eased directly: TransitionBorder collapses the border, swaps its
			// texture and regrows it to tmp.Scale, because CrossfadeTexture skips both border
			// materials.
			StartCoroutine (TransitionBorder (borderLeftObject.transform, borderLeft, CurrentKit.BorderLeft, CrossfadeTextureDuration, tmp.Scale));
			StartCoroutine (LerpTransformPosition (borderLeftObject.transform, tmp.Offset + Vector3.zero, CrossfadeTextureDuration));

			tmp = new MetadataElement (road ["BorderRight"]);
			StartCoroutine (LerpMaterialScale (borderRight, "_MainTex", tmp.Tiling, CrossfadeTextureDuration));
			borderRightObject.GetComponent<TextureScroll> ().speedFactor = tmp.SpeedFactor;
			StartCoroutine (TransitionBorder (borderRightObject.transform, borderRight, CurrentKit.BorderRight, CrossfadeTextureDuration, tmp.Scale));
			StartCoroutine (LerpTransformPosition (borderRightObject.transform, tmp.Offset + Vector3.zero, CrossfadeTextureDuration));

			tmp = new MetadataElement (road ["NoBorderLeft"]);
			StartCoroutine (LerpMaterialScale (noBorderLeft, "_MainTex", tmp.Tiling, CrossfadeTextureDuration));
			noBorderLeftObject.GetComponent<TextureScroll> ().speedFactor = tmp.SpeedFactor;
			StartCoroutine (LerpTransformScale (noBorderLeftObject.transform, tmp.Scale, CrossfadeTextureDuration));
			// The two no-border bases are mirrored at x = 5 and x = -5 and raised by 0.01.
			StartCoroutine (LerpTransformPosition (noBorderLeftObject.transform, tmp.Offset + new Vector3 (5, 0.01F, 0), CrossfadeTextureDuration));

			tmp = new MetadataElement (road ["NoBorderRight"]);
			StartCoroutine (LerpMaterialScale (noBorderRight, "_MainTex", tmp.Tiling, CrossfadeTextureDuration));
			noBorderRightObject.GetComponent<TextureScroll> ().speedFactor = tmp.SpeedFactor;
			StartCoroutine (LerpTransformScale (noBorderRightObject.transform, tmp.Scale, CrossfadeTextureDuration));
			StartCoroutine (LerpTransformPosition (noBorderRightObject.transform, tmp.Offset + new Vector3 (-5, 0.01F, 0), CrossfadeTextureDuration));
		} else {
            // Without metadata, the scene goes back to the bases used in the branch above: flat
            // side curves, the default background animations, no tilt, unit border and no-border
            // scale, and default curvature.
            noBorderRight.SetTextureScale("_MainTex", new Vector2(.95F, 7.5F));
			noBorderLeft.SetTextureScale("_MainTex", new Vector2(.95F, 7.5F));
			borderRight.SetTextureScale("_MainTex", new Vector2(.95F, 7.5F));
			borderLeft.SetTextureScale("_MainTex", new Vector2(.95F, 7.5F));
			roadRight.SetTextureScale("_MainTex", new Vector2(.95F, 7.5F));
			roadLeft.SetTextureScale("_MainTex", new Vector2(.95F, 7.5F));
			roadCenter.SetTextureScale("_MainTex", new Vector2(.95F, 7.5F));

			Vector3 scale = new Vector3(1.68f, .75f, 15.0f);
			StartCoroutine (LerpTransformScale (roadLeftObject.transform, scale, CrossfadeTextureDuration));
			StartCoroutine (LerpTransformScale (roadRightObject.transform, scale, CrossfadeTextureDuration));
			// Arrays of ten zeros flatten both side curves; LerpTransformSides reads exactly ten
			// entries from each.
			StartCoroutine(LerpTransformSides(new float[10], new float[10], CrossfadeTextureDuration));

			PlayAnimation(backgroundAnim[AnimationIndex], "Scrolling_fond_2048x2048");
			PlayAnimation(bgCloseAnim[AnimationIndex], "Empty");
			PlayAnimation(bgFarAnim[AnimationIndex], "Empty");
			TiltBorders (0F, 0F);
			// Tiling is set directly here rather than eased, and these values are the ones left in
			// place at the end of the frame.
			roadCenter.SetTextureScale("_MainTex", new Vector2(1, 7.5F));
			roadLeft.SetTextureScale("_MainTex", new Vector2(1.0F, 7.5F));
			roadRight.SetTextureScale("_MainTex", new Vector2(1.0F, 7.5F));
			borderLeft.SetTextureScale("_MainTex", new Vector2(1.0F, 7.5F));
			borderRight.SetTextureScale("_MainTex", new Vector2(1.0F, 7.5F));
			noBorderLeft.SetTextureScale("_MainTex", new Vector2(1.0F, 7.5F));
			noBorderRight.SetTextureScale("_MainTex", new Vector2(1.0F, 7.5F));

			// The border textures still change through the collapse-and-regrow transition, here
			// regrowing to unit scale.
			StartCoroutine (TransitionBorder (borderLeftObject.transform, borderLeft, CurrentKit.BorderLeft, CrossfadeTextureDuration, Vector3.one));
			StartCoroutine (TransitionBorder (borderRightObject.transform, borderRight, CurrentKit.BorderRight, CrossfadeTextureDuration, Vector3.one));

			StartCoroutine (LerpTransformScale (noBorderLeftObject.transform, Vector3.one, CrossfadeTextureDuration));
			StartCoroutine (LerpTransformScale (noBorderRightObject.transform, Vector3.one, CrossfadeTextureDuration));

			StartCoroutine (LerpTransformPosition (roadLeftObject.transform, new Vector3 (-3.75F, 0, 67.0F), CrossfadeTextureDuration));
			StartCoroutine (LerpTransformPosition (roadRightObject.transform, new Vector3 (3.75F, 0, 67.0F), CrossfadeTextureDuration));
			StartCoroutine (LerpTransformPosition (borderLeftObject.transform, Vector3.zero, CrossfadeTextureDuration));
			StartCoroutine (LerpTransformPosition (borderRightObject.transform, Vector3.zero, CrossfadeTextureDuration));
			StartCoroutine (LerpTransformPosition (noBorderLeftObject.transform, new Vector3 (5, 0.01F, 0), CrossfadeTextureDuration));
			StartCoroutine (LerpTransformPosition (noBorderRightObject.transform, new Vector3 (-5, 0.01F, 0), CrossfadeTextureDuration));
			StartCoroutine (SetCurvature(2.0f, 0.0015f, 0.0f, 0.002f));
		}
        // Cleared only after every coroutine above has started, so their first-frame checks still
        // see the first kit.
        if (firstKit)
        {
            firstKit = false;
        }
    }

    /// <summary>
    /// Puts the new kit's background textures into the active slot. It then raises the outgoing
    /// slot's _CrossFade from 0 to 1 while lowering the active slot's from 1 to 0 over the
    /// duration, so halfway through both read 0.5. At the end, the values are pinned to exactly 1
    /// and 0.
    /// </summary>
    IEnumerator CrossFadeTextureLayer(float duration)
    {
        backgroundMaterial[AnimationIndex].SetTexture("_MainTex", CurrentKit.BgMattePaint);
        bgCloseMaterial[AnimationIndex].SetTexture("_MainTex", CurrentKit.BgClose);
        bgFarMaterial[AnimationIndex].SetTexture("_MainTex", CurrentKit.BgFar);

        List<Material> firstList = new List<Material>() { backgroundMaterial[1-AnimationIndex], bgCloseMaterial[1-AnimationIndex], bgFarMaterial[1-AnimationIndex] };
        List<Material> secondList = new List<Material>() { backgroundMaterial[AnimationIndex], bgCloseMaterial[AnimationIndex], bgFarMaterial[AnimationIndex] };
        float time = 0.0f;
        while (time <= duration)
        {
            foreach (Material m in firstList)
            {
                m.SetFloat("_CrossFade", time / duration);
            }
            foreach (Material m in secondList)
            {
                m.SetFloat("_CrossFade", 1-time / duration);
            }
            yield return null;
            time += Time.deltaTime;
        }
        foreach (Material m in firstList)
        {
            m.SetFloat("_CrossFade", 1);
        }
        foreach (Material m in secondList)
        {
            m.SetFloat("_CrossFade", 0);
        }
    }

    // Coroutines
    IEnumerator CrossfadeTexture(float duration)
    {
        // Runs the background fade alongside this one. The new road textures go into _SecondTex
        // while _CrossFade rises from 0 to 1 on every non-border road material. The new textures
        // are then copied into _MainTex and _CrossFade is set back to 0. Borders are skipped
        // because TransitionBorder swaps their textures.
        StartCoroutine(CrossFadeTextureLayer(duration));
        roadCenter.SetTexture("_SecondTex", CurrentKit.RoadCenter);
        roadLeft.SetTexture("_SecondTex", CurrentKit.RoadLeft);
        roadRight.SetTexture("_SecondTex", CurrentKit.RoadRight);
        noBorderLeft.SetTexture("_SecondTex", CurrentKit.NoBorderLeft);
        noBorderRight.SetTexture("_SecondTex", CurrentKit.NoBorderRight);
        float time = 0.0f;
        while (time <= duration)
        {
            foreach (Material m in materialList)
            {
                if (m != borderLeft && m != borderRight)
                {
                    m.SetFloat("_CrossFade", time / duration);
                }
            }
            yield return null;
            time += Time.deltaTime;
        }
        // There is no yield between resetting _CrossFade and writing _MainTex, so both changes
        // land in the same frame.
        foreach (Material m in materialList)
        {
            if (m != borderLeft && m != borderRight)
            {
                m.SetFloat("_CrossFade", 0);
            }
        }
        roadCenter.SetTexture("_MainTex", CurrentKit.RoadCenter);
        roadLeft.SetTexture("_MainTex", CurrentKit.RoadLeft);
        roadRight.SetTexture("_MainTex", CurrentKit.RoadRight);
        noBorderLeft.SetTexture("_MainTex", CurrentKit.NoBorderLeft);
        noBorderRight.SetTexture("_MainTex", CurrentKit.NoBorderRight);
    }

    public void PlayAnimation(Animator animator, string animationName)
    {
        // Looks up the state by name hash on layer 0; a missing state is logged and the method
        // returns without touching the animator.
        if (!animator.HasState(0, Animator.StringToHash(animationName)))
        {
            Debug.LogError(string.Format("Animation not found: {0}", animationName));
            return;
        }
        // Layer -1 with normalized time 0 restarts the state from its beginning, even if it is
        // already playing.
        animator.Play(animationName, -1, 0);
    }

    /// <summary>
    /// Eases the background camera to pitch degree with yaw 180 and the player to degree + 4.1 with
    /// yaw 0, both over tiltDuration; for example, Tilt(10) targets (10, 180, 0) and (14.1, 0, 0).
    /// </summary>
    public void Tilt(float degree)
    {
        StartCoroutine(TiltLerp(BGCamera.transform, degree, 180.0F, tiltDuration));
        degree += 4.1F;
		StartCoroutine(TiltLerp(playerTransform, degree, 0, tiltDuration));
    }

    public void TiltBorders(float degreeL, float degreeR)
    {
		// Only the z roll comes from the argument; x and y are eased to zero on both road objects.
		StartCoroutine(TiltLerp(roadLeftObject.transform, 0.0F, 0.0F, CrossfadeTextureDuration, -degreeL));
		StartCoroutine(TiltLerp(roadRightObject.transform, 0.0F, 0.0F, CrossfadeTextureDuration, degreeR));
    }

    public IEnumerator SetCurvature(float duration = 2.0f, float curvatureZ = 0.0015f, float curvatureX = 0, float curvatureBorder = 0.002f)
    {
        // The duration argument is ignored: it is zero on the first kit and
        // CrossfadeTextureDuration otherwise.
        duration = (firstKit) ? 0 : CrossfadeTextureDuration;
        List<Material> list = new List<Material>
        {
            roadCenter, roadLeft, roadRight, borderLeft, borderRight, noBorderLeft, noBorderRight, spriteMaterial, particleMaterial
        };
        // The isao materials are appended so they bend together with the road.
        list.AddRange(isaoMaterials);
        // Start values are read from roadCenter alone and used as the origin for every material in
        // the list, so any material that starts with different values jumps to roadCenter's values
        // on the first frame.
        float baseCurvatureZ = list[0].GetFloat("_CurvatureZ");
        float baseCurvatureX = list[0].GetFloat("_CurvatureX");
        float baseCurvatureBorder = list[0].GetFloat("_CurvatureBorder");
        float time = 0.0f;
        while (time < duration)
        {
            float t = time / duration;
            // Quintic smoothstep 6t^5 - 15t^4 + 10t^3: it maps 0 to 0 and 1 to 1 with zero slope
            // at both ends; t = 0.5 stays 0.5 and t = 0.25 becomes about 0.104.
            t = t * t * t * (t * (6f * t - 15f) + 10f);

            foreach (Material m in list)
            {
                m.SetFloat("_CurvatureZ", Mathf.Lerp(baseCurvatureZ, curvatureZ, t));
                m.SetFloat("_CurvatureX", Mathf.Lerp(baseCurvatureX, curvatureX, t));
                m.SetFloat("_CurvatureBorder", Mathf.Lerp(baseCurvatureBorder, curvatureBorder, t));
            }
            yield return null;
            time += Time.deltaTime;
        }
        foreach (Material m in list)
        {
                m.SetFloat("_CurvatureZ", curvatureZ);
                m.SetFloat("_CurvatureX", curvatureX);
                m.SetFloat("_CurvatureBorder", curvatureBorder);
        }
    }

    /// <summary>
    /// Eases world rotation from its current value to Euler(degree, y, z); it has no firstKit
    /// check, so it always takes the full duration.
    /// </summary>
    IEnumerator TiltLerp(Transform transformObject, float degree, float y, float duration, float z = 0)
    {
        Quaternion from = transformObject.transform.rotation;
        Quaternion to = Quaternion.Euler(degree, y, z);
        float time = 0.0f;
        while (time < duration)
        {
            float t = time / duration;
            t = t * t * t * (t * (6f * t - 15f) + 10f);
            transformObject.transform.rotation = Quaternion.Lerp(from, to, t);
            yield return null;
            time += Time.deltaTime;
        }
        transformObject.transform.rotation = Quaternion.Lerp(from, to, 1);
    }
		
    /// <summary>
    /// Eases localPosition to end, snapping when firstKit is set. With special, x first jumps to
    /// -end.x * 0.25, then the object moves over half the duration to that x lowered by 0.1 in y,
    /// then to end. For example, with end (4, 0, 67) and y 0, it jumps to x = -1, moves to (-1,
    /// -0.1, 67), then moves to (4, 0, 67).
    /// </summary>
    private IEnumerator LerpTransformPosition(Transform transformObject, Vector3 end, float duration, bool special = false)
    {
        if (firstKit)
        {
            duration = 0;
        }
        Vector3 start = transformObject.localPosition;
        if (special)
        {
            Vector3 temp = transformObject.localPosition;
            temp.x = -end.x * 0.25f;
            transformObject.localPosition = temp;
            duration /= 2;

            Vector3 firstEnd = end;
            firstEnd.y = transformObject.localPosition.y - 0.1f;
            firstEnd.x = -end.x * 0.25f;
            // Waits for the nested move to finish; that call makes its own firstKit check.
            yield return StartCoroutine(LerpTransformPosition(transformObject, firstEnd, duration));
            start = firstEnd;
        }

        float time = 0.0f;
        while (time < duration)
        {
            float t = time / duration;
            t = t * t * t * (t * (6f * t - 15f) + 10f);
            transformObject.transform.localPosition = Vector3.Lerp(start, end, t);
            yield return null;
            time += Time.deltaTime;
        }
        transformObject.transform.localPosition = Vector3.Lerp(start, end, 1);
    }

	/// <summary>
	/// Same easing as positions, applied to localScale; with zero duration the loop is skipped and
	/// the target is set at once.
	/// </summary>
	private IEnumerator LerpTransformScale(Transform transformObject, Vector3 end, float duration)
	{
		if (transformObject == roadLeftObject) {
			duration.ToString ();
		}
		if (firstKit)
		{
			duration = 0;
		}
		Vector3 start = transformObject.localScale;
		float time = 0.0f;
		while (time < duration)
		{
			float t = time / duration;
			t = t * t * t * (t * (6f * t - 15f) + 10f);
			transformObject.transform.localScale = Vector3.Lerp(start, end, t);
			yield return null;
			time += Time.deltaTime;
		}
		transformObject.transform.localScale = Vector3.Lerp(start, end, 1);
	}

	/// <summary>
	/// Splits the duration in half, for example 2.2 s into two 1.1 s phases. It shrinks x and y to
	/// zero, swaps both texture slots while collapsed, then grows to end.
	/// </summary>
	private IEnumerator TransitionBorder(Transform transformObject, Material m, Texture newTexture, float duration, Vector3 end)
	{
		if (firstKit)
		{
			duration = 0;
		}
		duration /= 2;
		Vector3 start = transformObject.transform.localScale;
		Vector3 firstEnd = new Vector3(0.0F, 0, 1.0f);
		{
			float time = 0.0f;
			while (time < duration) {
				float t = time / duration;
				t = t * t * t * (t * (6f * t - 15f) + 10f);
				transformObject.transform.localScale = Vector3.Lerp(start, firstEnd, t);
				yield return null;
				time += Time.deltaTime;
			}
		}
		transformObject.transform.localScale = firstEnd;
		m.SetTexture("_MainTex", newTexture);
		m.SetTexture("_SecondTex", newTexture);
		// Holds the collapsed scale for at least one frame with the new texture before regrowing;
		// with zero duration, the scale jumps to end on the next frame.
		yield return null;
		{
			float time = 0.0f;
			while (time < duration) {
				float t = time / duration;
				t = t * t * t * (t * (6f * t - 15f) + 10f);
				transformObject.transform.localScale = Vector3.Lerp(firstEnd, end, t);
				yield return null;
				time += Time.deltaTime;
			}
		}
		transformObject.transform.localScale = end;
	}

	/// <summary>
	/// Eases a float property from its current value to the target, snapping to it when firstKit is
	/// set.
	/// </summary>
	private IEnumerator LerpMaterialFloat(Material m, string param, float value, float duration)
    {
        if (firstKit)
        {
            duration = 0;
        }
        float first = m.GetFloat(param);
        float time = 0.0f;
        while (time < duration)
        {
            float t = time / duration;
            t = t * t * t * (t * (6f * t - 15f) + 10f);
            m.SetFloat(param, Mathf.Lerp(first, value, t));
            yield return null;
            time += Time.deltaTime;
        }
        m.SetFloat(param, value);
    }

    /// <summary>
    /// Halving before the firstKit check makes tiling changes finish in half the crossfade: 2.2 s
    /// becomes 1.1 s.
    /// </summary>
    private IEnumerator LerpMaterialScale(Material m, string param, Vector2 value, float duration)
    {
		duration /= 2f;
		if (firstKit)
		{
			duration = 0;
		}
		Vector2 first = m.GetTextureScale(param);
		float time = 0.0f;
		while (time < duration)
		{
            float t = time / duration;
            t = t*t*t*(t*(6f*t-15f)+10f);
            m.SetTextureScale(param, Vector2.Lerp(first, value, t));
			yield return null;
			time += Time.deltaTime;
		}
		m.SetTextureScale(param, value);
    }

    /// <summary>
    /// Eases the first ten values of each derivative array toward the targets, with ProcessValues
    /// called every frame. At the end, the passed arrays themselves are assigned, so later writes
    /// to them reach the transforms. There is no firstKit check, so the full duration is always
    /// used.
    /// </summary>
    IEnumerator LerpTransformSides(float[] left, float[] right, float duration)
    {
        if (transformLeft.derivative.Length == 11)
        {
            transformLeft.ProcessValues();
        }
        if (transformRight.derivative.Length == 11)
        {
            transformRight.ProcessValues();
        }
		// Start values are copied once, so every frame lerps from the same origin rather than from
		// the previous frame's result.
		float[] initLeft = new float[10];
		transformLeft.derivative.CopyTo(initLeft, 0);
		float[] initRight = new float[10];
		transformRight.derivative.CopyTo(initRight, 0);
		float time = 0.0f;
        while (time < duration)
        {
            float t = time / duration;
            t = t * t * t * (t * (6f * t - 15f) + 10f);
            for (int i = 0; i < 10; i++)
            {
				transformLeft.derivative[i] = Mathf.Lerp(initLeft[i], left[i], t);
				transformRight.derivative[i] = Mathf.Lerp(initRight[i], right[i], t);
			}
            transformLeft.ProcessValues();
            transformRight.ProcessValues();
            yield return null;
            time += Time.deltaTime;
        }
        transformLeft.derivative = left;
        transformRight.derivative = right;
        transformLeft.ProcessValues();
        transformRight.ProcessValues();
        yield return null;
    }
}
