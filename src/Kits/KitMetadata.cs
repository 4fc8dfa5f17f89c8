using SimpleJSON;
using UnityEngine;

namespace Kits
{
	/// <summary>
	/// A kit's metadata JSON, one object per KitObjectType name; node is null for an empty text.
	/// </summary>
	public class KitMetadata
	{
		public JSONNode node;

		public KitMetadata(string json){
			node = JSON.Parse(json);
		}

		public JSONNode this[KitObjectType type]{
			get{
				return node[type.ToString()];
			}
		}

		public JSONNode GetNode(KitObjectType type, string key){
			return this[type][key];
		}

		public Vector3 GetScale(JSONNode element){
			return new MetadataElement(element).Scale;
		}

		/// <summary>
		/// The ten slopes of the road's left or right side; zeros when the kit gives none.
		/// </summary>
		public float[] GetRoadCurve(bool left){
			var curve = GetNode(KitObjectType.Road, left ? "CurveLeft" : "CurveRight");
			var values = new float[10];
			if (curve != null)
				for (int i = 0; i < values.Length; i++)
					values[i] = curve[i].AsFloat;
			return values;
		}
	}
}
