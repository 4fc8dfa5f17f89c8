// Stand-in for the Spine runtime: skeleton, slots, attachments, skins and atlas regions.
using System;
using System.Collections.Generic;

namespace Spine
{
    public class Attachment
    {
        public string Name { get; }
        public Attachment(string name) { Name = name; }
    }

    public class MeshAttachment : Attachment
    {
        public MeshAttachment(string name) : base(name) { }
    }

    public class RegionAttachment : Attachment
    {
        public float Width { get; set; }
        public float Height { get; set; }
        public float Rotation { get; set; }
        public float RegionOriginalWidth { get; internal set; }
        public float RegionOriginalHeight { get; internal set; }
        /// <summary>The four corners (x, y pairs) of the region around its centre, rotated.</summary>
        public float[] offset = new float[8];
        public float[] Offset => offset;

        public RegionAttachment(string name) : base(name) { }

        public void UpdateOffset()
        {
            float r = Rotation * MathF.PI / 180, c = MathF.Cos(r), s = MathF.Sin(r), w = Width / 2, h = Height / 2;
            float[] xs = { -w, -w, w, w }, ys = { -h, h, h, -h };
            offset = new float[8];
            for (int i = 0; i < 4; i++)
            {
                offset[2 * i] = xs[i] * c - ys[i] * s;
                offset[2 * i + 1] = xs[i] * s + ys[i] * c;
            }
        }

        public void SetColor(UnityEngine.Color color) { }
    }

    /// <summary>A slot as the host describes it in the skeleton data: its name and setup attachment (its offset is computed when a skeleton is built).</summary>
    public class SlotData
    {
        public string name;
        public Attachment attachment;
    }

    public class Slot
    {
        public string name;
        /// <summary>Set by the game: SetToSetupPose leaves the slot's attachment alone.</summary>
        public bool customized;
        public Attachment attachment;
        public Attachment Attachment => attachment;
        internal Attachment setup;
    }

    public class Skin
    {
        internal readonly List<(int slot, string name, Attachment attachment)> entries = new List<(int, string, Attachment)>();

        public Skin(string name) { }

        public void AddAttachment(int slotIndex, string name, Attachment attachment) { entries.Add((slotIndex, name, attachment)); }
    }

    public class Skeleton
    {
        public readonly List<Slot> slots = new List<Slot>();

        public Skeleton(SkeletonDataAsset data)
        {
            foreach (var s in data.slots)
            {
                (s.attachment as RegionAttachment)?.UpdateOffset();
                slots.Add(new Slot { name = s.name, setup = s.attachment, attachment = s.attachment });
            }
        }

        public Slot FindSlot(string name) => slots.Find(s => s.name == name);

        public int FindSlotIndex(string name) => slots.FindIndex(s => s.name == name);

        /// <summary>Each slot the skin covers gets the skin's attachment named like its current one, else the skin's first for it.</summary>
        public void SetSkin(Skin skin)
        {
            for (int i = 0; i < slots.Count; i++)
            {
                var mine = skin.entries.FindAll(e => e.slot == i);
                if (mine.Count == 0) continue;
                var same = mine.Find(e => e.name == slots[i].attachment?.Name);
                slots[i].attachment = same.attachment ?? mine[0].attachment;
            }
        }

        public void SetToSetupPose()
        {
            foreach (var s in slots)
                if (!s.customized) s.attachment = s.setup;
        }
    }

    public class AtlasRegion
    {
        public string name;
        public int width, height;
    }

    /// <summary>Named regions with their sizes, given by the host.</summary>
    public class Atlas
    {
        public readonly List<AtlasRegion> regions = new List<AtlasRegion>();

        public AtlasRegion FindRegion(string name) => regions.Find(r => r.name == name);
    }

    public class AtlasAttachmentLoader
    {
        readonly Atlas[] atlases;

        public AtlasAttachmentLoader(Atlas[] atlases) { this.atlases = atlases; }

        public RegionAttachment NewRegionAttachment(Skin skin, string name, string path)
        {
            foreach (var atlas in atlases)
            {
                var region = atlas.FindRegion(path);
                if (region != null)
                    return new RegionAttachment(name) { RegionOriginalWidth = region.width, RegionOriginalHeight = region.height, Width = region.width, Height = region.height };
            }
            throw new ArgumentException("Region not found in atlas: " + path);
        }
    }
}
