using System.Collections.Generic;
using UnityEngine;
using Spine;

/// <summary>
/// Applies material properties and slot attachments to
/// a skeleton renderer according to the specified atlas.
/// </summary>
public class AtlasRegionAttacher: MonoBehaviour {
	/// <summary>The atlas to use when creating attachments.</summary>
	public AtlasAsset atlasAsset;
	/// <summary>A list of slot-region pairs.</summary>
	public SlotRegionPair[] attachments;

	public bool keepPosition;

	public bool createSkin;

	Atlas atlas;

	/// <summary>
	/// A list of the actual attachments that were created by
	/// this component.
	/// </summary>
	public List<RegionAttachment> attachmentList = new List<RegionAttachment>();

	[System.Serializable]
	public class SlotRegionPair {
		[SpineSlot]
		public string slot;
		[SpineAtlasRegion]
		public string region;
	}

	void Awake () 
	{	
		// Re-applies the attachments whenever the renderer rebuilds its skeleton, which would
		// otherwise discard them.
		GetComponent<SkeletonRenderer>().OnReset += Apply;
	}

	/// <summary>Applies material properties and slot attachments at runtime.</summary>
	void Apply (SkeletonRenderer skeletonRenderer) 
	{	
        atlas = atlasAsset.GetAtlas();

		attachmentList.Clear();
		var attachmentLoader = new AtlasAttachmentLoader(new[]{atlas});		
		// Region sizes are doubled relative to the skeleton data scale.
		float scale = skeletonRenderer.skeletonDataAsset.scale * 2;
		for (int i = 0; i < attachments.Length; i++) 
		{
			var pair = attachments[i];
			// The region name doubles as the attachment name and path.
			var attachment = attachmentLoader.NewRegionAttachment(null, pair.region, pair.region);
			attachment.Width = attachment.RegionOriginalWidth * scale;
			attachment.Height = attachment.RegionOriginalHeight * scale;

			attachment.SetColor(Color.white);

			var slot = skeletonRenderer.skeleton.FindSlot(pair.slot);
			if (slot != null) 
			{
                // Marked even when no attachment is currently shown on the slot.
                slot.customized = true;
				if (slot.attachment != null) 
				{
                    // Rotation and offset are copied only from region attachments; a mesh or
                    // bounding box attachment cannot be cast to RegionAttachment.
                    if (slot.attachment is RegionAttachment && keepPosition)
					    attachment.Rotation = ((RegionAttachment)slot.Attachment).Rotation;

					attachment.UpdateOffset();

                    // Set after UpdateOffset so the copied offset replaces the computed one.
                    if (slot.attachment is RegionAttachment && keepPosition)
                        attachment.offset = ((RegionAttachment)slot.Attachment).Offset;
				} else {
					attachment.UpdateOffset();
				}
				slot.attachment = attachment;
			} else {
				attachment.UpdateOffset();
			}
			attachmentList.Add(attachment);
		}

        // Needs at least four attachments, in this order, all going into the "Hisao_Chest" slot
        // under fixed names.
        if (createSkin)
        {
            var skin = new Skin("custom");
            var skeleton = skeletonRenderer.skeleton;

            skin.AddAttachment(skeleton.FindSlotIndex("Hisao_Chest"), "Hisao_Chest01", attachmentList[0]);
            skin.AddAttachment(skeleton.FindSlotIndex("Hisao_Chest"), "Hisao_Chest02", attachmentList[1]);
			skin.AddAttachment(skeleton.FindSlotIndex("Hisao_Chest"), "Hisao_Chest03", attachmentList[2]);
			skin.AddAttachment(skeleton.FindSlotIndex("Hisao_Chest"), "Hisao_Chest04", attachmentList[3]);

            skeleton.SetSkin(skin);
        }
	}
}
