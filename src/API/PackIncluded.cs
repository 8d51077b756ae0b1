/*
 * JSON shapes for included records: an id, a type, and attributes naming an animation with the URL
 * and version of its anim, UI and settings bundles.
 */
namespace API
{
	using System;

	[Serializable]
	public class PackIncluded
	{
		public string id;
		public string type;
		public PackIncludedAttributes attributes;
	}

	[Serializable]
	public class PackIncludedAttributes
	{
		public int animation_id;
		public string animation_name;
		public string anim_bundle_url;
		public string anim_bundle_version;
		public string ui_bundle_url;
		public string ui_bundle_version;
		public string settings_bundle_url;
		public string settings_bundle_version;
	}
}
