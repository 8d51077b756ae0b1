/*
 * Top-level shape of a packs list response: pack records plus any included records.
 */
namespace API
{
	using System;

	[Serializable]
	public class Packs
	{
		public PacksData[] data = new PacksData[0];
		public PackIncluded[] included = new PackIncluded[0];
	}
}
