using System.Collections.Generic;

namespace AlreRa.SOLLAZAProject
{
	/// <summary>
	/// An attribute of the study: its name, coding, rank order and levels.
	/// </summary>
	internal class Attribute
	{
		public string Name;
		public AttributeCodingMethod Coding;
		public AttributeRankOrder RankOrder;
		public List<AttributeLevel> Levels = new List<AttributeLevel>();

		public Attribute(string strName, AttributeCodingMethod enumCoding, AttributeRankOrder enumRankOrder)
		{
			Name = strName;
			Coding = enumCoding;
			RankOrder = enumRankOrder;
		}

		public void AddLevel(AttributeLevel oLevel)
		{
			Levels.Add(oLevel);
		}
	}

	/// <summary>
	/// A level of an attribute: its label and its value (used by linear coding).
	/// </summary>
	internal class AttributeLevel
	{
		public string Label;
		public double Value;

		public AttributeLevel(string strLabel, double dValue)
		{
			Label = strLabel;
			Value = dValue;
		}
	}
}
