namespace telvizo.configuration.client
{
	/// <summary>
	/// Combo box item of the filter editor: the text shown (DisplayName, bound by name) and the
	/// int code stored in the filter (IDCode).
	/// </summary>
	public class CompareInt
	{
		public CompareInt(string szDisplayName, int nIDCode)
		{
			DisplayName = szDisplayName;
			IDCode = nIDCode;
		}

		public string DisplayName { get; private set; }
		public int IDCode { get; private set; }
	}

	/// <summary>
	/// Combo box item with a string code; without an id the shown text is the stored value.
	/// </summary>
	public class CompareString
	{
		public CompareString(string szDisplayName, string szIDCode)
		{
			DisplayName = szDisplayName;
			IDCode = szIDCode ?? szDisplayName;
		}

		public string DisplayName { get; private set; }
		public string IDCode { get; private set; }
	}
}
