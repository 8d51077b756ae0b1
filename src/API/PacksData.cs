/*
 * JSON shapes for one pack record: id, type, attributes such as name and renders left, and
 * relationships listing the id and type of each linked animation.
 */
namespace API
{
	using System;

	[Serializable]
	public class PacksData
	{
		public string id;
		public string type;
		public PackAttributes attributes;
		public PackRelationships relationships;
	}

	[Serializable]
	public class PackAttributes
	{
		public int pack_id;
		public string pack_name;
		public string type;
		public int renders_left;
	}

	[Serializable]
	public class PackRelationships
	{
		public PackAnimationsShort animations;
	}

	[Serializable]
	public class PackAnimationsShort
	{
		public ShortAnimationData[] data = new ShortAnimationData[0];
	}

	[Serializable]
	public class ShortAnimationData
	{
		public string id;
		public string type;
	}
}
