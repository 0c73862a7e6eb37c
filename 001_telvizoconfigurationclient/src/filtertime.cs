namespace telvizo.configuration.client
{
	/// <summary>
	/// Represents a time filter
	/// </summary>
	public class filtertime
	{
		/// <summary>
		/// The type of object associated with this class.
		/// </summary>
		public enum filter_type
		{
			/// <summary>
			/// The filter is a count filter (Only count events).
			/// </summary>
			count = 0,
			/// <summary>
			/// The filter is a compensated count filter (count events and compensate).
			/// </summary>
			comp_count = 1,
			/// <summary>
			/// Filter time.
			/// </summary>
			time = 2,
			/// <summary>
			/// Period filter.
			/// </summary>
			period = 3,
            /// <summary>
            /// Special Period filter, with time exclusion ranges.
            /// </summary>
            period2 = 4
		}

		/// <summary>
		/// Constructor.
		/// Hidden on purpose.
		/// </summary>
		private filtertime()
		{
		}
	}
}
