// Stand-in for spine-unity: the skeleton components, their data assets and inspector attributes.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>Skeleton data given by the host: slots with their setup attachments, animations and scale.</summary>
public class SkeletonDataAsset : ScriptableObject
{
    public float scale = 1;
    public List<Spine.SlotData> slots = new List<Spine.SlotData>();
    public List<Spine.Animation> animations = new List<Spine.Animation>();
}

/// <summary>Holds the atlas (named regions with sizes) given by the host.</summary>
public class AtlasAsset : ScriptableObject
{
    public Spine.Atlas atlas = new Spine.Atlas();
    public Spine.Atlas GetAtlas() => atlas;
}

public class SkeletonRenderer : MonoBehaviour
{
    public delegate void SkeletonRendererDelegate(SkeletonRenderer skeletonRenderer);
    /// <summary>Raised each time the skeleton is built.</summary>
    [field: NonSerialized] public event SkeletonRendererDelegate OnReset;
    public SkeletonDataAsset skeletonDataAsset;
    [NonSerialized] public Spine.Skeleton skeleton;
    public Spine.Skeleton Skeleton => skeleton;

    /// <summary>Builds the skeleton from skeletonDataAsset (nothing without one), then raises OnReset.</summary>
    protected virtual void Awake()
    {
        if (skeletonDataAsset == null) return;
        skeleton = new Spine.Skeleton(skeletonDataAsset);
        OnReset?.Invoke(this);
    }
}

[AttributeUsage(AttributeTargets.Field)]
public class SpineSlot : Attribute { }

[AttributeUsage(AttributeTargets.Field)]
public class SpineAtlasRegion : Attribute { }

namespace Spine.Unity
{
    public class SkeletonAnimation : SkeletonRenderer
    {
        [NonSerialized] public Spine.AnimationState state;

        protected override void Awake()
        {
            if (skeletonDataAsset != null) state = new Spine.AnimationState(skeletonDataAsset);
            base.Awake();
        }

        void Update() { state?.Update(Time.deltaTime); }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SpineAnimation : Attribute { }
}
