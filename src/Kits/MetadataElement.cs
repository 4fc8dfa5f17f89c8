/*
 * Wraps a SimpleJSON node and reads typed settings from it. Each property returns a fixed default
 * whenever the node is null or the key lookup yields null.
 */
using UnityEngine;
using System.Xml.Serialization;

namespace Kits
{
	public class MetadataElement
	{
		public SimpleJSON.JSONNode node;

		public MetadataElement(SimpleJSON.JSONNode node){
			this.node = node;
		}

		public Vector3 Offset{
			get{

				// Default value
				if (node == null)
					return Vector3.zero;

				var offset = node ["Offset"];
				// Offset is read as a three-element array. Scale and Tiling follow the same
				// pattern, with defaults of one and (1, 7.5).
				return offset == null ? Vector3.zero 
					: new Vector3(offset[0].AsFloat, offset[1].AsFloat, offset[2].AsFloat);
			}
		}

		public Vector3 Scale
		{
			get
			{

				// Default value
				if (node == null)
					return Vector3.one;

				var scale = node ["Scale"];
				return scale == null ? Vector3.one 
					: new Vector3(scale[0].AsFloat, scale[1].AsFloat, scale[2].AsFloat);
			}
		}

		public float Speed
		{
			get
			{

				// Default value
				if (node == null)
					return 0f;

				var speed = node ["Speed"];
				// Speed defaults to 0, whereas SpeedFactor below defaults to 1.
				return speed == null ? 0 : speed.AsFloat;
			}
		}
		public float SpeedFactor
		{
			get
			{
				// Default value
				if (node == null)
					return 1f;

				var speedFactor = node ["SpeedFactor"];
				return speedFactor == null ? 1f : speedFactor.AsFloat;
			}
		}

		public bool Flippable
		{
			get
			{
				// Flippable is true unless the key is present and reads as false.
				var flippable = node == null ? null : node ["Flippable"];
				return flippable == null || flippable.AsBool;
			}
		}

		public Vector2 Tiling{
			get{
				// Default value
				if (node == null)
					return new Vector2 (1, 7.5f);

				var tiling = node ["Tiling"];
				return tiling == null ? new Vector2(1, 7.5f) 
					: new Vector2(tiling[0].AsFloat, tiling[1].AsFloat);
			}
		}

		/// <summary>
		/// Gives raw access to keys that have no typed property, and returns null when there is no
		/// node.
		/// </summary>
		public SimpleJSON.JSONNode this[string key]{
			get{
				if (node == null)
					return null;
				return node[key];
			}
		}
	}
}
