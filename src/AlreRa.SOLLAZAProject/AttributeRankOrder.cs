namespace AlreRa.SOLLAZAProject
{
	/// <summary>
	/// Defines how the values of an attribute may be ordered.
	/// </summary>
	public enum AttributeRankOrder : int
	{
		/// <summary>
		/// The order may not be specified.
		/// </summary>
		None = 0,

		/// <summary>
		/// The order is specified low to high.
		/// </summary>
		BestToWorst = 1,

		/// <summary>
		/// The order is specified high to low.
		/// </summary>
		WorstToBest = 2,
	}
}
