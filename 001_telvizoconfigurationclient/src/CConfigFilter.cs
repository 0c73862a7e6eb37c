using System;
using System.Collections;
using System.Management;
using System.ComponentModel;

namespace telvizo.configuration.client
{
	/// <summary>
	/// Summary description for CConfigFilter.
	/// </summary>
	[Serializable]
	public class CConfigFilter : ICloneable
	{
		/// <summary>
		/// All possible OperationTypes as Text
		/// </summary>
		public static String[] OPERATIONSText = new String[] {"AND", "OR", "NOT", "XOR", "EVAL", "TRUE", "FALSE"}; // Matches CConfigDefs
		
		/// <summary>
		/// All possible PropertyTypes as Text
		/// </summary>
		public static String[] PROPERTYTYPEStext = new String[] {"NOTNEEDED", "INT", "STRING", "BOOL", "TIME", "WDAY", "ENUM_IUT", "DISKSPACE", "STATUS", "EXTPROP", "FILEEXISTS", "EXTPROPINT", "EXTPROPIP"}; // Matches CConfigDefs
		
		/// <summary>
		/// All possible ValueTypes as Text
		/// </summary>
		public static String[] VALUETYPESText = new String[] {"NOTNEEDED", "RESERVED", "SECONDS", "MILLISECONDS", "MEGABYTES", "GIGABYTES", "PERCENT", "CUSTOMCB"}; // Matches CConfigDefs
		
		/// <summary>
		/// All possible CompareTypes as Text
		/// </summary>
		public static String[] COMPARETYPESText = new String[] {"EQUAL", "NOT_EQUAL", "GREATER", "LOWER", "RANGE_MATCH", "IS_FULL_EQUAL", "IS_NOT_FULL_EQUAL", "REGEX"}; // Matches CConfigDefs
			
		public static String[] COMPARETYPESReadText = new String[] {"is contained in", "is not contained in", "is greater than", "is lower than", "contains within range to", "is equal to", "is not equal to", "matches regex"};

		// Operation types: the OPERATIONS codes, in OPERATIONSText order
		public const int TypeAnd = (int)OPERATIONS.OP_AND;
		public const int TypeOr = (int)OPERATIONS.OP_OR;
		public const int TypeNot = (int)OPERATIONS.OP_NOT;
		public const int TypeXor = (int)OPERATIONS.OP_XOR;
		public const int TypeFilter = (int)OPERATIONS.OP_EVAL;
		public const int TypeTrue = (int)OPERATIONS.OP_TRUE;
		public const int TypeFalse = (int)OPERATIONS.OP_FALSE;

		// Property types: the PROPERTYTYPES codes (PROPERTYTYPEStext index - 1)
		public const int TypeExtNumber = (int)PROPERTYTYPES.PT_INT;
		public const int TypeExtString = (int)PROPERTYTYPES.PT_STRING;
		public const int TypeDateTime = (int)PROPERTYTYPES.PT_TIME;
		public const int TypeExtBool = (int)PROPERTYTYPES.PT_ENUM_IUT;
		public const int TypeFlexible = (int)PROPERTYTYPES.PT_STATUS;
		public const int TypeString = (int)PROPERTYTYPES.PT_EXTPROP;
		public const int TypeFile = (int)PROPERTYTYPES.PT_FILEEXISTS;
		public const int TypeNumber = (int)PROPERTYTYPES.PT_EXTPROPINT;
		public const int TypeIP = (int)PROPERTYTYPES.PT_EXTPROPIP;

		// Value types: VALUETYPESText index - 1
		public const int TypeCustomComboBox = 6;

		// Compare operations: the COMPARETYPES codes, in COMPARETYPESText order
		public const int EqualsOperation = (int)COMPARETYPES.CT_EQUAL;
		public const int ContainsOperation = (int)COMPARETYPES.CT_EQUAL;
		public const int NotEqualsOperation = (int)COMPARETYPES.CT_NOT_EQUAL;
		public const int DoesNotContainOperation = (int)COMPARETYPES.CT_NOT_EQUAL;
		public const int GreaterThanOperation = (int)COMPARETYPES.CT_GREATER;
		public const int LessThanOperation = (int)COMPARETYPES.CT_LOWER;
		public const int ContainsInRangeOperation = (int)COMPARETYPES.CT_RANGE_MATCH;
		public const int IsEqualOperation = (int)COMPARETYPES.CT_IS_FULL_EQUAL;
		public const int IsNotEqualOperation = (int)COMPARETYPES.CT_IS_NOT_FULL_EQUAL;
		public const int MatchOperation = (int)COMPARETYPES.CT_REGEX;

		// Time modes of date/time filters
		public const int DefaultRecievedTimeMode = 0;
		public const int DefaultDeviceReportedTimeMode = 1;
		public const int LocalieRecievedTimeMode = 2;
		public const int LocalieDeviceReportedTimeMode = 3;
		public const int UtcRecievedTimeMode = 4;
		public const int UtcDeviceReportedTimeMode = 5;

		/// <summary>
		/// My child filter list
		/// </summary>
		private ArrayList m_ChildFilterList;
		
		/// <summary>
		/// The parent filter list
		/// </summary>
		private CConfigFilter m_ParentFilter;
		
		/// <summary>
		/// The remarks. Can be displayed in listboxes
		/// </summary>
		private String m_szComments;
		
		/// <summary>
		/// This public property is for the UI, to remember the last land tab you were using
		/// </summary>
		private int m_nTabSelection;
		
		/// <summary>
		/// The type of the operation
		/// </summary>
		private int m_nOperationType;

		/// <summary>
		/// The Property Type
		/// </summary>
		private int m_nPropertyType;

		/// <summary>
		/// The PropertyName needs to match the configuration service definitions
		/// </summary>
		private String m_szPropertyName;
		
		/// <summary>
		/// The expected property value
		/// </summary>
		private String m_szPropertyValue;

		/// <summary>
		/// The Property Value Type - for reading and other artifacts
		/// </summary>
		private int m_nPropertyValueType;
		
		/// <summary>
		/// The comparation operation
		/// </summary>
		private int m_nCompareOperation;
		
		/// <summary>
		/// This is for int->int comparation. Start of intervall
		/// </summary>
		private int m_nRangeStart;
		
		/// <summary>
		/// This is for int->int comparation. End of intervall
		/// </summary>
		private int m_nRangeEnd;
		
		/// <summary>
		/// Future use
		/// </summary>
		private int m_nOptionalValue;

		/// <summary>
		/// After evaluting this filter, save the success into a property for later use
		/// </summary>
		private int m_nSaveIntoProperty;

		/// <summary>
		/// Do it only if explicit set
		/// </summary>
		private String m_szSaveIntoPropertyName;

		public int GetChildFilterCount() 
		{
			return m_ChildFilterList.Count;
		}

		public ArrayList GetChildFilterList() 
		{
			return m_ChildFilterList;
		}

		public CConfigFilter GetParentFilter() 
		{
			return m_ParentFilter;
		}

		public void SetParentFilter( CConfigFilter filterParent ) 
		{
			m_ParentFilter = filterParent;
		}

		public String GetComments() 
		{
			return m_szComments;
		}

		public void SetComments(Object szNew) 
		{
			if( szNew != null )
				m_szComments = (String) szNew;
		}

		public int GetTabSelection() 
		{
			return m_nTabSelection;
		}

		public void SetTabSelection(Object nNew) 
		{
			if( nNew != null )
				m_nTabSelection = (int) nNew;
		}

		public int GetOperationType() 
		{
			return m_nOperationType;
		}

		public void SetOperationType(Object nNew) 
		{
			if( nNew != null )
				m_nOperationType = (int) nNew;
		}

		public int GetPropertyType() 
		{
			return m_nPropertyType;
		}

		public void SetPropertyType(Object nNew) 
		{
			if( nNew != null )
				m_nPropertyType = (int) nNew;
		}

		public String GetPropertyName() 
		{
			return m_szPropertyName;
		}

		public void SetPropertyName(Object szNew) 
		{
			if( szNew != null )
				m_szPropertyName = (String) szNew;
		}

		public String GetPropertyValue() 
		{
			return m_szPropertyValue;
		}

		public void SetPropertyValue(Object szNew) 
		{
			if( szNew != null )
				m_szPropertyValue = (String) szNew;
		}

		public int GetPropertyValueType() 
		{
			return m_nPropertyValueType;
		}

		public void SetPropertyValueType(Object nNew) 
		{
			if( nNew != null )
				m_nPropertyValueType = (int) nNew;
		}

		public int GetCompareOperation() 
		{
			return m_nCompareOperation;
		}

		public void SetCompareOperation(Object nNew) 
		{
			if( nNew != null )
				m_nCompareOperation = (int) nNew;
		}

		public int GetRangeStart() 
		{
			return m_nRangeStart;
		}

		public void SetRangeStart(Object nNew) 
		{
			if( nNew != null )
				m_nRangeStart = (int) nNew;
		}

		public int GetRangeEnd() 
		{
			return m_nRangeEnd;
		}

		public void SetRangeEnd(Object nNew) 
		{
			if( nNew != null )
				m_nRangeEnd = (int) nNew;
		}

		public int GetOptionalValue() 
		{
			return m_nOptionalValue;
		}

		public void SetOptionalValue(Object nNew) 
		{
			if( nNew != null )
				m_nOptionalValue = (int) nNew;
		}

		public int GetSaveIntoProperty() 
		{
			return m_nSaveIntoProperty;
		}

		public void SetSaveIntoProperty(Object nNew) 
		{
			if( nNew != null )
				m_nSaveIntoProperty = (int) nNew;
		}

		public String GetSaveIntoPropertyName() 
		{
			return m_szSaveIntoPropertyName;
		}

		public void SetSaveIntoPropertyName(Object szNew) 
		{
			if( szNew != null )
				m_szSaveIntoPropertyName = (String) szNew;
		}

		public String GetOperationTypeAsText() 
		{
			return CConfigFilter.OPERATIONSText[m_nOperationType];
		}

		public String GetPropertyTypeAsText() 
		{
			// Property types are stored one lower than their text index, so NOTNEEDED (-1) reads
			// entry 0 and INT (0) reads entry 1; a value below -1 or past the table throws.
			return CConfigFilter.PROPERTYTYPEStext[m_nPropertyType + 1];
		}

		public String GetPropertyValueTypeAsText() 
		{
			// The same one-off shift applies here: the default value type -1 maps to "NOTNEEDED"
			// at index 0.
			return CConfigFilter.VALUETYPESText[m_nPropertyValueType + 1];
		}

		public String GetCompareOperationAsText() 
		{
			return CConfigFilter.COMPARETYPESText[m_nCompareOperation];
		}


		public void SetOperationTypeAsText(Object szNew) 
		{
			for (int i = 0; i < CConfigFilter.OPERATIONSText.Length; i ++ ) {
				// The cast compares strings by value, so the match is exact and case sensitive;
				// unknown text leaves the operation unchanged.
				if ((String)szNew == CConfigFilter.OPERATIONSText[i]) {
					m_nOperationType = i;
					return;
				}
			}
		}

		public void SetPropertyTypeAsText(Object szNew) 
		{
			for (int i = 0; i < CConfigFilter.PROPERTYTYPEStext.Length; i ++ ) {
				if ((String)szNew == CConfigFilter.PROPERTYTYPEStext[i]) {
					// Undoes the one-off shift used by GetPropertyTypeAsText, so "INT" at index 1
					// is stored as 0 and "NOTNEEDED" as -1. Text that matches no entry leaves the
					// type unchanged.
					m_nPropertyType = i - 1;
					return;
				}
			}
		}

		public void SetPropertyValueTypeAsText(Object szNew) 
		{
			for (int i = 0; i < CConfigFilter.VALUETYPESText.Length; i ++ ) {
				if ((String)szNew == CConfigFilter.VALUETYPESText[i]) {
					// Same shift as for property types: "NOTNEEDED" is stored as -1 and "CUSTOMCB"
					// at index 7 as 6.
					m_nPropertyValueType = i - 1;
					return;
				}
			}
		}

		public void SetCompareOperationAsText(Object szNew) 
		{
			for (int i = 0; i < CConfigFilter.COMPARETYPESText.Length; i ++ ) {
				if ((String)szNew == CConfigFilter.COMPARETYPESText[i]) {
					m_nCompareOperation = i;
					return;
				}
			}		
		}

		public CConfigFilter() 
		{
			m_ParentFilter		= null; // no parent filter specified
			m_ChildFilterList	= new ArrayList();
			m_szComments		= "";
			m_nTabSelection		= 0; // Start with Operation Tab
			m_nOperationType	= 0; // Operation = AND
			m_nPropertyType		= 0; // Property Type = INT
			m_szPropertyName	= "";
			m_szPropertyValue	= "";
			// -1 is "NOTNEEDED" under the one-off shift used by the value type text table.
			m_nPropertyValueType = -1; // Only need in conjunction with DISKSPACE
			m_nCompareOperation	= 0; // Equal
			m_nRangeStart		= 0;
			m_nRangeEnd			= 0;
			m_nOptionalValue	= 0;
			m_nSaveIntoProperty = 0; // Don't save by default
			m_szSaveIntoPropertyName = "FilterMatch"; // We need a unified name
		}

		/// <summary>
		/// Get (partialy) the display value, some filters need special handling
		/// </summary>
		/// <returns></returns>
		private String GetFilterDisplayValue() 
		{
			String szDisplayValue = GetPropertyValue();
			try {

				// Syslog facility and priority values are indexes into the form's name tables; a
				// value that is not a number or is out of range falls back to the raw value
				// through the catch below.
				if (GetPropertyName() == "syslogfacility")
					szDisplayValue = frmFilters.SyslogFacilities[int.Parse(GetPropertyValue())];

				else if (GetPropertyName() == "syslogpriority")
					szDisplayValue = frmFilters.SyslogPriorities[int.Parse(GetPropertyValue())];

			} catch(Exception ex)
			{
				CDebugHelper.DebugOutput(ex); // SYSLOG Enums are not set for "%ligenericonly%" in Syslog Converter
			}

			return szDisplayValue;
		}

		/// <summary>
		/// This method translates the internal property name to a real resource entry,
		/// as we want to display the Property Name to the user
		/// </summary>
		public String GetPropertyDisplayName(ComponentResourceManager myResources, String szPropertyName) 
		{
			String szRessourceProperty = null;

			// The second argument is the fallback, so a name missing from the resources is shown
			// as %name%.
			szRessourceProperty = CLanguage.GetStringFromRessource(szPropertyName, "%" + szPropertyName + "%", myResources);
			
			// Fallback to %PropertyName% if no language file entry is found
			return szRessourceProperty;
		}

		/// <summary>
		/// Add a new child filter to the list of child filters
		/// </summary>
		/// <param name="newFilter"></param>
		public void AddChildFilter( CConfigFilter newFilter) 
		{
			m_ChildFilterList.Add(newFilter);
			newFilter.SetParentFilter(this);
		}

		/// <summary>
		/// Add a new child filter at the position of a selected child filter
		/// </summary>
		/// <param name="newFilter"></param>
		public void AddChildFilterAfter( CConfigFilter newFilter, CConfigFilter beforeFilter) 
		{
			// Inserts at the index of the given filter, which places the new one before it, not
			// after. If that filter is not a child, IndexOf gives -1 and Insert throws.
			m_ChildFilterList.Insert(m_ChildFilterList.IndexOf(beforeFilter), newFilter);
			newFilter.SetParentFilter(this);
		}


		/// <summary>
		/// Remove child filter from the list of child filters
		/// </summary>
		/// <param name="remFilter"></param>
		public void RemoveChildFilter(CConfigFilter remFilter) 
		{
			// The removed child keeps its parent reference; an unknown filter is ignored.
			m_ChildFilterList.Remove(remFilter);
		}


		/// <summary>
		/// Moves an Filter in this configuration list up one entry (if possible)
		/// </summary>
		/// <param name="myFilter"></param>
		public bool MoveFilterUp(CConfigFilter myFilter) 
		{
			bool bResult = false;
			int nIndex = m_ChildFilterList.IndexOf(myFilter);
			// Index 0 (already first) and -1 (not a child) both leave the list unchanged and
			// return false.
			if (nIndex > 0)
			{
				m_ChildFilterList.RemoveAt(nIndex);
				m_ChildFilterList.Insert(nIndex-1 ,myFilter);
				bResult = true;
			}
			return bResult;
		}

		/// <summary>
		/// Moves an Item in this configuration list down one entry (if possible)
		/// </summary>
		/// <param name="myFilter"></param>
		public bool MoveFilterDown(CConfigFilter myFilter) 
		{
			bool bResult = false;
			int nIndex = m_ChildFilterList.IndexOf(myFilter);
			// Already last leaves the list unchanged. A filter that is not a child has index -1,
			// which passes this test, so RemoveAt(-1) throws.
			if (nIndex < m_ChildFilterList.Count-1)
			{
				m_ChildFilterList.RemoveAt(nIndex);
				m_ChildFilterList.Insert(nIndex+1 ,myFilter);
				bResult = true;
			}
			return bResult;
		}

		/// <summary>
		/// Make a copy of this config filter - needed for cancel actions
		/// </summary>
		/// <returns></returns>
		public Object Clone() 
		{
			// Copies every field through the setters, so the copy has no parent until a caller
			// attaches it; a null comment or name is skipped and keeps the constructor default.
			CConfigFilter myNewCopy = new CConfigFilter();
			myNewCopy.SetComments(GetComments());
			myNewCopy.SetTabSelection(GetTabSelection());
			myNewCopy.SetOperationType(GetOperationType());
			myNewCopy.SetPropertyType(GetPropertyType());
			myNewCopy.SetPropertyName(GetPropertyName());
			myNewCopy.SetPropertyValue(GetPropertyValue());		
			myNewCopy.SetPropertyValueType(GetPropertyValueType());
			myNewCopy.SetCompareOperation(GetCompareOperation());
			myNewCopy.SetRangeStart(GetRangeStart());
			myNewCopy.SetRangeEnd(GetRangeEnd());
			myNewCopy.SetOptionalValue(GetOptionalValue());
			myNewCopy.SetSaveIntoProperty(GetSaveIntoProperty());
			myNewCopy.SetSaveIntoPropertyName(GetSaveIntoPropertyName());

			// Child filters must be cloned as well
			foreach(CConfigFilter myChild in m_ChildFilterList) 
			{
				// Deep copy: each child is cloned in turn and re-parented to the copy through
				// AddChildFilter, so editing the copy never touches the original tree.
				myNewCopy.AddChildFilter((CConfigFilter)myChild.Clone());
			}

			return myNewCopy;

		}

		/// <summary>
		/// Get Filter Display Title string
		/// </summary>
		/// <returns></returns>
		public String GetFilterTitle(ComponentResourceManager myResources) 
		{
			String szFilterTitle = "";
			// Only EVAL filters get a title; logical operators return an empty string.
			if (GetOperationType() == (int)CConfigDefs.OPERATIONS.EVAL)
			{
				// Eval based filter title will differ depending on which filter property
				// type is currently selected
				switch (GetPropertyType())
				{
					case (int) CConfigDefs.PROPERTYTYPES.STATUS:
						szFilterTitle += "Status: " + GetPropertyDisplayName(myResources, GetPropertyName())
							+ " ";
						break;
					case (int) CConfigDefs.PROPERTYTYPES.EXTENDEDPROPERTY:
					case (int) CConfigDefs.PROPERTYTYPES.EXTENDEDPROPERTYINT:
						szFilterTitle += "Extended Property: " + GetPropertyDisplayName(myResources, GetPropertyName())
							+ " ";
						break;
					case (int) CConfigDefs.PROPERTYTYPES.EXTENDEDPROPERTYIP:
						szFilterTitle += "Extended IP: " + GetPropertyDisplayName(myResources, GetPropertyName())
							+ " ";
						break;
					case (int) CConfigDefs.PROPERTYTYPES.FILEEXISTS:
						szFilterTitle += "File Exists: " + GetPropertyDisplayName(myResources, GetPropertyName())
							+ " ";
						break;
					case (int) CConfigDefs.PROPERTYTYPES.TIME:
						szFilterTitle += "Time: "
							+ " ";
						break;
					default:
						szFilterTitle += "Property: " + GetPropertyDisplayName(myResources, GetPropertyName())
							+ " ";
						break;
				}

				// Each of the eight compare codes has a case; the range match is IS_FULL_EQUAL.
				switch (GetCompareOperation())
				{
					case (int) CConfigDefs.COMPARETYPES.EQUAL:
					case (int) CConfigDefs.COMPARETYPES.IS_FULL_EQUAL:
						{
							if (GetPropertyType() == (int) CConfigDefs.PROPERTYTYPES.STRING_TYPE)
								szFilterTitle += "contains ";
							else
								szFilterTitle += "= ";
							break;
						}
					case (int) CConfigDefs.COMPARETYPES.NOT_EQUAL:
						{
							if (GetPropertyType() == (int) CConfigDefs.PROPERTYTYPES.STRING_TYPE)
								szFilterTitle += "does not contains ";
							else
								szFilterTitle += "!= ";
							break;
						}
					case (int) CConfigDefs.COMPARETYPES.IS_EQUAL: 
						{
							szFilterTitle += "is equal ";
							break;
						}
					case (int) CConfigDefs.COMPARETYPES.IS_NOT_EQUAL: 
						{
							szFilterTitle += "is not equal ";
							break;
						}
					case (int) CConfigDefs.COMPARETYPES.REGEX: 
						{
							szFilterTitle += "matches regex ";
							break;
						}

					case (int) CConfigDefs.COMPARETYPES.GREATER: 
						{
							szFilterTitle += ">  ";
							break;
						}

					case (int) CConfigDefs.COMPARETYPES.LOWER: 
						{
							szFilterTitle += "< ";
							break;
						}
				}

				switch (GetPropertyType())
				{
						// Different types for the title too
					case (int) CConfigDefs.PROPERTYTYPES.STRING_TYPE:  // prop contains foo
					case (int) CConfigDefs.PROPERTYTYPES.STATUS:
					case (int) CConfigDefs.PROPERTYTYPES.EXTENDEDPROPERTY:
					case (int) CConfigDefs.PROPERTYTYPES.FILEEXISTS:
					case (int) CConfigDefs.PROPERTYTYPES.EXTENDEDPROPERTYINT:
					case (int) CConfigDefs.PROPERTYTYPES.EXTENDEDPROPERTYIP:
						szFilterTitle += "\"" + GetPropertyValue() + "\" ";
						// IS_FULL_EQUAL adds the range after the value, matching the range line in
						// the description.
						if (GetCompareOperation() == (int) CConfigDefs.COMPARETYPES.IS_FULL_EQUAL)
							szFilterTitle += "from range " + GetRangeStart().ToString() + " to " + GetRangeEnd().ToString();
						break;
						// title for time type do not have the "" optics around it
					case (int) CConfigDefs.PROPERTYTYPES.TIME:
					{
						// The value is seconds since midnight, e.g. 3725 gives 01:02:05. A value
						// that is not a number throws FormatException out of this method.
						int nConverted = int.Parse(GetPropertyValue());
						int nH = nConverted / 3600;
						int nM = (nConverted % 3600) / 60;
						int nS = ((nConverted % 3600) % 60);
						szFilterTitle += nH.ToString("00") + ":" + nM.ToString("00") + ":" + nS.ToString("00");
						break;
					}

						// Special type for enumerations, so title can show us
					case (int) CConfigDefs.PROPERTYTYPES.INT_TYPE: // prop = blah
					case (int) CConfigDefs.PROPERTYTYPES.ENUM_IUT:
					{
						// Custom combo box values are shown through their display name where
						// GetFilterDisplayValue has one.
						if (GetPropertyValueType() == (int) CConfigDefs.PROPERTYVALUETYPES.CUSTOMCB)
							szFilterTitle += GetFilterDisplayValue() + " ";
						else
							szFilterTitle += GetPropertyValue() + " ";
					}
						break;

					default: 
						szFilterTitle += "\"" + GetPropertyValue() + "\" ";
						break;
				}

			} // if EVAL check
			return szFilterTitle;
		}


		/// <summary>
		/// Get Filter Description - Brief statement on details of this filter
		/// </summary>
		/// <returns></returns>
		public String GetFilterDescription(ComponentResourceManager myResources) 
		{
			String retValue = "";
			// Filter Evaluation Text per OPERATION
			switch (GetOperationType()) 
			{
				case (int) CConfigDefs.OPERATIONS.EVAL:
				{
					retValue = CLanguage.GetStringFromRessource("szToolTipInfoEval", "This is a property based evaluation Filter.", myResources);

					retValue += "\r\nPropertyType is: " + GetPropertyTypeAsText();

					switch (GetPropertyType())
					{
							// different types for the display
						case (int) CConfigDefs.PROPERTYTYPES.STRING_TYPE: // prop contains foo
						case (int) CConfigDefs.PROPERTYTYPES.STATUS:
						case (int) CConfigDefs.PROPERTYTYPES.EXTENDEDPROPERTY:
						case (int) CConfigDefs.PROPERTYTYPES.FILEEXISTS:
						case (int) CConfigDefs.PROPERTYTYPES.EXTENDEDPROPERTYINT:
						case (int) CConfigDefs.PROPERTYTYPES.EXTENDEDPROPERTYIP:
							// The compare operation indexes the readable text table, so it must
							// stay in the range 0 to 7.
							retValue += "\r\nProperty evaluates TRUE if value " 
									+ CConfigFilter.COMPARETYPESReadText[GetCompareOperation()]
									+ " " + "\"" + GetPropertyValue() + "\"";
							if (GetCompareOperation() == (int) CConfigDefs.COMPARETYPES.IS_FULL_EQUAL)
								retValue += "\r\nProperty Range is: " + GetRangeStart().ToString() + " to " + GetRangeEnd().ToString();
							break;
						case (int) CConfigDefs.PROPERTYTYPES.TIME:
						{
							// Same seconds-to-hh:mm:ss split as in the title; a value that is not
							// a number throws here too.
							int nConverted = int.Parse(GetPropertyValue());
							int nH = nConverted / 3600;
							int nM = (nConverted % 3600) / 60;
							int nS = ((nConverted % 3600) % 60);
							retValue += "\r\nProperty evaluates TRUE if time is: " 
								+ nH.ToString("00") + ":" + nM.ToString("00") + ":" + nS.ToString("00");
							break;
						}
						case (int) CConfigDefs.PROPERTYTYPES.INT_TYPE: // prop = blah
						case (int) CConfigDefs.PROPERTYTYPES.ENUM_IUT:
						{
							if (GetPropertyValueType() == (int) CConfigDefs.PROPERTYVALUETYPES.CUSTOMCB)
								retValue += "\r\nProperty evaluates TRUE if value " 
										+ CConfigFilter.COMPARETYPESReadText[GetCompareOperation()]
										+ " " + GetFilterDisplayValue() + " ";
							else
								retValue += "\r\nProperty evaluates TRUE if value " 
									+ CConfigFilter.COMPARETYPESReadText[GetCompareOperation()]
									+ " " + GetPropertyValue() + " ";
						}
							break;

						default: 
							retValue += "\r\nProperty evaluates TRUE if value is: " + "\"" + GetPropertyValue() + "\" ";
							break;
					}
					break;
				}
				case (int) CConfigDefs.OPERATIONS.AND:
				{
					retValue = CLanguage.GetStringFromRessource("szToolTipInfoAnd", "All filters placed below must be true. Only then AND returns true.", myResources);
					break;
				}
				case (int) CConfigDefs.OPERATIONS.OR:
				{
					retValue = CLanguage.GetStringFromRessource("szToolTipInfoOr", "Even if one of the filter placed below OR is true, OR returns true.", myResources);
					break;
				}
				case (int) CConfigDefs.OPERATIONS.NOT:
				{
					retValue = CLanguage.GetStringFromRessource("szToolTipInfoNot", "Only one Filter can be placed below NOT operator, and if the filter evaluation is true, NOT returns false.", myResources);
					break;
				}
				case (int) CConfigDefs.OPERATIONS.XOR:
				{
					retValue = CLanguage.GetStringFromRessource("szToolTipInfoXor", "Only one of the two filters are possible in the XOR Operator.", myResources);
					break;
				}
				case (int) CConfigDefs.OPERATIONS.TRUE:
				{
					retValue = CLanguage.GetStringFromRessource("szToolTipInfoTrue", "Useful for debugging, just returns TRUE.", myResources);
					break;
				}
				case (int) CConfigDefs.OPERATIONS.FALSE:
				{
					retValue = CLanguage.GetStringFromRessource("szToolTipInfoFalse", "Useful for debugging as well, returns FALSE.", myResources);
					break;
				}
			}
			// An operation type with no case here returns an empty string.
			return retValue;
		}

	}
}
