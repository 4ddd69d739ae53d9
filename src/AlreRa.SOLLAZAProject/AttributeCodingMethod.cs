namespace AlreRa.SOLLAZAProject
{
	/// <summary>
	/// Defines the methods of coding attribute values.
	/// </summary>
	public enum AttributeCodingMethod : int
	{
		/// <summary>
		/// Part Worth coding for categorical variables.
		/// </summary>
		PartWorth = 0,

		/// <summary>
		/// Linear coding engates "One Term" for numerical variables.
		/// </summary>
		Linear = 1,

		/// <summary>
		/// User Specified allows the user to define one or more lines/polynomials.
		/// </summary>
		UserSpecified,

		/// <summary>
		/// Excluded means that the attribute is not included in the interview.
		/// </summary>
		Excluded,
	};
}
