namespace telvizo.configuration.client
{
	/// <summary>
	/// The filter codes under the names CConfigFilter's title and description use; each member is
	/// the clconf code (OPERATIONS, PROPERTYTYPES, COMPARETYPES) or the value type
	/// (VALUETYPESText index - 1) of the same meaning.
	/// </summary>
	public static class CConfigDefs
	{
		public enum OPERATIONS
		{
			AND = client.OPERATIONS.OP_AND,
			OR = client.OPERATIONS.OP_OR,
			NOT = client.OPERATIONS.OP_NOT,
			XOR = client.OPERATIONS.OP_XOR,
			EVAL = client.OPERATIONS.OP_EVAL,
			TRUE = client.OPERATIONS.OP_TRUE,
			FALSE = client.OPERATIONS.OP_FALSE
		}

		public enum PROPERTYTYPES
		{
			INT_TYPE = client.PROPERTYTYPES.PT_INT,
			STRING_TYPE = client.PROPERTYTYPES.PT_STRING,
			TIME = client.PROPERTYTYPES.PT_TIME,
			ENUM_IUT = client.PROPERTYTYPES.PT_ENUM_IUT,
			STATUS = client.PROPERTYTYPES.PT_STATUS,
			EXTENDEDPROPERTY = client.PROPERTYTYPES.PT_EXTPROP,
			FILEEXISTS = client.PROPERTYTYPES.PT_FILEEXISTS,
			EXTENDEDPROPERTYINT = client.PROPERTYTYPES.PT_EXTPROPINT,
			EXTENDEDPROPERTYIP = client.PROPERTYTYPES.PT_EXTPROPIP
		}

		/// <summary>
		/// IS_FULL_EQUAL is the range match (its title and description show the range); IS_EQUAL
		/// and IS_NOT_EQUAL are the full (not contained) comparisons.
		/// </summary>
		public enum COMPARETYPES
		{
			EQUAL = client.COMPARETYPES.CT_EQUAL,
			NOT_EQUAL = client.COMPARETYPES.CT_NOT_EQUAL,
			GREATER = client.COMPARETYPES.CT_GREATER,
			LOWER = client.COMPARETYPES.CT_LOWER,
			IS_FULL_EQUAL = client.COMPARETYPES.CT_RANGE_MATCH,
			IS_EQUAL = client.COMPARETYPES.CT_IS_FULL_EQUAL,
			IS_NOT_EQUAL = client.COMPARETYPES.CT_IS_NOT_FULL_EQUAL,
			REGEX = client.COMPARETYPES.CT_REGEX
		}

		public enum PROPERTYVALUETYPES
		{
			CUSTOMCB = CConfigFilter.TypeCustomComboBox
		}
	}
}
