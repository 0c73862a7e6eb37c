namespace telvizo.configuration.client
{
	/// <summary>
	/// One MIB node as the MIB browser and the OID tooltip show it: name, sub-ID, variable type
	/// (SNMPTYPES), default value, description and the full OID as numbers and as names.
	/// </summary>
	public class CSNMPMibsHelper
	{
		public string szMibName = "";
		public int nSubID = 0;
		public int nVariableType = 0;
		public string szDefaultValue = "";
		public string szDescription = "";
		public string szPreRenderedOID = "";
		public string szPreRenderedOIDAsString = "";
	}
}
