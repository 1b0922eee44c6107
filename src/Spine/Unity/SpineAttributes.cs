using System;
using UnityEngine;

namespace Spine.Unity
{
	/// <summary>Attribute for choosing any data definition asset, skin, slot, bone, event, slot, path, attachment and animation name.</summary>
	/// <remarks>Needs to be applied to a string value.</remarks>
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = false, Inherited = true)]
	public abstract class SpineAttributeBase : PropertyAttribute {
		public string dataField = string.Empty;
		public string startsWith = string.Empty;
		public bool includeNone = true;
	}

	/// <summary>
	/// Derives from PropertyAttribute directly, not SpineAttributeBase, so it carries only the
	/// atlas asset field name, which is empty by default.
	/// </summary>
	public class SpineAtlasRegion : PropertyAttribute {
		public string atlasAssetField;
		public SpineAtlasRegion (string atlasAssetField = "") {
			this.atlasAssetField = atlasAssetField;
		}
	}
}
