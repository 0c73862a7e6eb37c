/*
 * Holds one configuration instance: a table of values keyed by setting name, seeded with the
 * defaults of the settings a CConfigClass describes. Typed getters and setters read and replace
 * those values, converting stored boxes with Convert.ChangeType and logging failures through
 * CDebugHelper instead of letting them escape, unless a caller asks for a rethrow. Clone and
 * CopyInto walk the class's non-data settings and hand each one to CloneSetting, which recurses
 * into groups (indexed keys) and multi/enum lists (child entries keyed "name:display"). Two flags
 * record whether configuration or data values changed; the Int, Int64 and String setters raise the
 * data flag only for data settings.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Collections;
using System.Runtime.Serialization.Formatters.Binary;
using System.Resources;

namespace telvizo.configuration.client
{
    /// <summary>
    /// Marked serializable so BinaryFormatter can write the whole entry, including the value table,
    /// the parent object and any child entries stored in the table.
    /// </summary>
    [Serializable()]
    public class CConfigEntry
    {
        /// <summary>
        /// The schema this entry was built from; its settings decide which keys exist and how
        /// Clone, CopyInto and the recursive change flag walk the values.
        /// </summary>
        CConfigClass myConfigClass;
        /// <summary>
        /// Maps a key to a boxed value. Plain settings use their own name, group members use name
        /// plus a 1-based index, and multi/enum children are whole CConfigEntry objects under
        /// "name:display".
        /// </summary>
        Hashtable m_lConfigValues;
        /// <summary>
        /// Opaque owner reference; it is only stored and handed on, and Clone and CopyInto pass the
        /// same reference to the copy.
        /// </summary>
        object m_configParent;
        string szDisplayName;
        /// <summary>
        /// Set by callers and by CloneSetting on newly built child entries; no setter in this class
        /// raises it by itself.
        /// </summary>
        bool m_bConfigValuesChanged;
        /// <summary>
        /// Raised by the Int, Int64 and String setters when a data setting's value actually
        /// changes; nothing here ever lowers it except an explicit SetDataValuesChanged(false).
        /// </summary>
        bool m_bDataValuesChanged;

        /// <summary>
        /// Tests serializability by running a real BinaryFormatter pass into a memory stream. On
        /// any exception it shows the exception text in a message box and returns false, so it
        /// needs a UI context.
        /// </summary>
        public static bool IsSerializable(object obj)
        {
            MemoryStream stream = new MemoryStream();
            BinaryFormatter formatter = new BinaryFormatter();
            try
            {
                formatter.Serialize(stream, obj);
                return true;
            }
            catch (System.Exception exp)
            {
                MessageBox.Show("Your object cannot be serialized. The reason is: " + exp.ToString());
                return false;
            }
        }

        /// <summary>
        /// Seeds the table with one entry per setting in the given table, using each setting's
        /// default value. Any exception is logged and swallowed, so a failed construction leaves a
        /// partly filled object rather than throwing.
        /// </summary>
        public CConfigEntry(CConfigClass initConfigClass, Hashtable myConfigSettings)
        {
            try
            {
                // A null table means the class's top-level settings; multi and enum cloning pass
                // their own sub-setting tables here to build child entries.
                if (myConfigSettings == null) myConfigSettings = initConfigClass.GetConfigSettings();
                myConfigClass = initConfigClass;
                m_lConfigValues = new Hashtable();

                // Hashtable.Add throws on a duplicate key, so two settings with the same name make
                // the loop stop at the second and the rest stay unseeded.
                foreach (DictionaryEntry cSetting in myConfigSettings)
                {
                    CConfigSetting mySetting = (CConfigSetting)cSetting.Value;
                    string szID = mySetting.GetConfigSettingName();

                    switch (mySetting.GetConfigSettingType())
                    {
                        case CConfigSetting.CONFIGSETTINGTYPE_STRING:
                            m_lConfigValues.Add(szID, ((CConfigSettingString)mySetting).GetConfigSettingDefaultValue());
                            break;
                        case CConfigSetting.CONFIGSETTINGTYPE_INT:
                            m_lConfigValues.Add(szID, ((CConfigSettingInt)mySetting).GetConfigSettingDefaultValue());
                            break;
                        case CConfigSetting.CONFIGSETTINGTYPE_INT64:
                            m_lConfigValues.Add(szID, ((CConfigSettingInt64)mySetting).GetConfigSettingDefaultValue());
                            break;
                        case CConfigSetting.CONFIGSETTINGTYPE_BOOL:
                            m_lConfigValues.Add(szID, ((CConfigSettingBool)mySetting).GetConfigSettingDefaultValue());
                            break;
                        case CConfigSetting.CONFIGSETTINGTYPE_PORT:
                            m_lConfigValues.Add(szID, ((CConfigSettingPort)mySetting).GetConfigSettingDefaultValue());
                            break;
                        case CConfigSetting.CONFIGSETTINGTYPE_COMMENT:
                            {
                                m_lConfigValues.Add(szID, ((CConfigSettingComment)mySetting).GetConfigSettingDefaultValue());
                                break;
                            }
                        // Group, button, multi and enum settings get no key here. Group members
                        // and multi/enum children are added later under derived keys, for example
                        // by CloneSetting.
                        case CConfigSetting.CONFIGSETTINGTYPE_GROUP:
                            break;
                        case CConfigSetting.CONFIGSETTINGTYPE_BUTTON:
                            break;
                        case CConfigSetting.CONFIGSETTINGTYPE_MULTI:
                            break;
                        case CConfigSetting.CONFIGSETTINGTYPE_ENUM:
                            break;
                    }

                }

                // The display name is looked up through CLanguage using the class's config name,
                // so every fresh entry of one class starts with the same name until SetDisplayName
                // changes it.
                szDisplayName = CLanguage.GetStringFromRessource(myConfigClass.GetConfigName(), myConfigClass.GetConfigName(), Globals.myMainFormRessources);

                // A freshly built entry reports no changes; Clone and CopyInto overwrite these
                // flags with the source's values afterwards.
                m_bConfigValuesChanged = false;
                m_bDataValuesChanged = false;
            }
            catch (System.Exception exp)
            {
                CDebugHelper.DebugOutput(exp);
            }
        }

        /// <summary>
        /// Copies one setting from sourceConfig into clonedConfig, with create-if-missing on every
        /// write so keys absent in the target are added. The type of the setting picks how the
        /// value is read and whether the method recurses. Exceptions are logged and end only the
        /// current setting, so a failed setting leaves a partial copy.
        /// </summary>
        private void CloneSetting(CConfigEntry sourceConfig, CConfigEntry clonedConfig, CConfigSetting mySetting, string szID)
        {
            object objVal = null;

            try
            {
                switch (mySetting.GetConfigSettingType())
                {
                    // String and comment values are stored as strings, so both go through the
                    // string getter. With its default arguments, that getter returns null for a
                    // missing key.
                    case CConfigSetting.CONFIGSETTINGTYPE_STRING:
                    case CConfigSetting.CONFIGSETTINGTYPE_COMMENT:
                        objVal = sourceConfig.GetConfigurationValueString(szID);
                        clonedConfig.SetConfigurationValue(szID, (string)objVal, true);
                        break;
                    case CConfigSetting.CONFIGSETTINGTYPE_INT:
                    case CConfigSetting.CONFIGSETTINGTYPE_PORT:
                        // The int getter returns 0 for a missing key or a failed conversion, so
                        // the copy then holds 0 instead of failing.
                        objVal = sourceConfig.GetConfigurationValueInt(szID);
                        if (objVal.GetType().Name == "Int32")
                            clonedConfig.SetConfigurationValue(szID, (int)objVal, true);
                        else if (objVal.GetType().Name == "Int64")
                            clonedConfig.SetConfigurationValue(szID, (Int64)objVal, true);
                        else
                            throw new System.Exception("Error: Unknown INT Type: " + objVal.GetType().ToString());
                        break;
                    case CConfigSetting.CONFIGSETTINGTYPE_INT64:
                        objVal = sourceConfig.GetConfigurationValueInt(szID);
                        clonedConfig.SetConfigurationValue(szID, (Int64)objVal, true);
                        break;
                    case CConfigSetting.CONFIGSETTINGTYPE_BOOL:
                        objVal = sourceConfig.GetConfigurationValueBool(szID);
                        clonedConfig.SetConfigurationValue(szID, (bool)objVal, true);
                        break;
                    // A group stores its repeat count under a counter setting, and each member is
                    // stored once per repeat. For example, count 2 and a member "Host" give the
                    // keys "Host1" and "Host2".
                    case CConfigSetting.CONFIGSETTINGTYPE_GROUP:
                        {
                            CConfigSetting mySubSetting;
                            int iCount;
                            mySubSetting = ((CConfigSettingGroup)mySetting).GetCounterSetting();
                            // The counter is copied before the members so the target holds the
                            // count even if a member copy fails.
                            iCount = sourceConfig.GetConfigurationValueInt(mySubSetting.GetConfigSettingName());
                            clonedConfig.SetConfigurationValue(mySubSetting.GetConfigSettingName(), iCount, true);
                            for (int iX = 1; iX <= iCount; iX++)
                            {
                                foreach (DictionaryEntry cSubSetting in ((CConfigSettingGroup)mySetting).GetConfigSettings())
                                {
                                    mySubSetting = (CConfigSetting)cSubSetting.Value;
                                    string szNewID;
                                    szNewID = mySubSetting.GetConfigSettingName() + iX.ToString();
                                    // Each indexed member is cloned by a recursive call, so nested
                                    // groups and lists inside a group are handled the same way.
                                    CloneSetting(this, clonedConfig, mySubSetting, szNewID);
                                }
                            }
                        }
                        break;
                    // A multi setting owns a list of child entries. Each one is rebuilt from the
                    // multi's own sub-settings and stored in the target under
                    // "settingName:displayName".
                    case CConfigSetting.CONFIGSETTINGTYPE_MULTI:
                        {
                            CConfigSettingMulti multiSetting;
                            ArrayList mySubConfigEntries;
                            multiSetting = (CConfigSettingMulti)mySetting;
                            // Prefix match on the setting name; every matched value is cast to
                            // CConfigEntry by the foreach, and an InvalidCastException there ends
                            // this setting through the catch.
                            mySubConfigEntries = sourceConfig.GetConfigurationValuesStartingWith(multiSetting.GetConfigSettingName());
                            foreach (CConfigEntry cCurEntry in mySubConfigEntries)
                            {
                                // A new child, not a shared reference, so later edits to the copy
                                // do not reach the source's children.
                                CConfigEntry cSubCfgEntry = new CConfigEntry(GetConfigClass(), multiSetting.GetConfigSettings());
                                cSubCfgEntry.SetDisplayName(cCurEntry.GetDisplayName());
                                foreach (DictionaryEntry cSubSetting in multiSetting.GetConfigSettings())
                                {
                                    CConfigSetting mySubSetting = (CConfigSetting)cSubSetting.Value;
                                    // The copy runs on the source child itself, so that child's
                                    // own table is read for every sub-setting.
                                    cCurEntry.CloneSetting(cCurEntry, cSubCfgEntry, mySubSetting, mySubSetting.GetConfigSettingName());
                                }
                                string szNewID;
                                // The key is built from the copied display name. Two source
                                // children with the same display name map to the same key, and the
                                // second overwrites the first.
                                szNewID = multiSetting.GetConfigSettingName() + ":" + cSubCfgEntry.GetDisplayName();
                                clonedConfig.SetConfigurationValue(szNewID, cSubCfgEntry, true);
                                // The flag is set after storing; the table holds a reference to
                                // this same object, so the stored child reports it.
                                cSubCfgEntry.SetConfigValuesChanged(true);
                            }
                        }
                        break;
                    // Enum settings use the same child-entry scheme as multi settings: the same
                    // prefix search, the same rebuilt children and the same "name:display" keys.
                    case CConfigSetting.CONFIGSETTINGTYPE_ENUM:
                        {
                            CConfigSettingEnum multiSetting;
                            ArrayList mySubConfigEntries;
                            multiSetting = (CConfigSettingEnum)mySetting;
                            mySubConfigEntries = sourceConfig.GetConfigurationValuesStartingWith(multiSetting.GetConfigSettingName());
                            foreach (CConfigEntry cCurEntry in mySubConfigEntries)
                            {
                                CConfigEntry cSubCfgEntry = new CConfigEntry(GetConfigClass(), multiSetting.GetConfigSettings());
                                cSubCfgEntry.SetDisplayName(cCurEntry.GetDisplayName());
                                foreach (DictionaryEntry cSubSetting in multiSetting.GetConfigSettings())
                                {
                                    CConfigSetting mySubSetting = (CConfigSetting)cSubSetting.Value;
                                    cCurEntry.CloneSetting(cCurEntry, cSubCfgEntry, mySubSetting, mySubSetting.GetConfigSettingName());
                                }
                                string szNewID;
                                szNewID = multiSetting.GetConfigSettingName() + ":" + cSubCfgEntry.GetDisplayName();
                                clonedConfig.SetConfigurationValue(szNewID, cSubCfgEntry, true);
                                cSubCfgEntry.SetConfigValuesChanged(true);
                            }
                        }
                        break;
                }
            }
            catch (System.Exception exp)
            {
                CDebugHelper.DebugOutput(exp);
            }
        }

        /// <summary>
        /// Builds a new entry of the same class and copies only non-data settings. Data settings
        /// keep the defaults the constructor put in, so a copy starts with fresh data values.
        /// </summary>
        public object Clone()
        {
            CConfigEntry cCloned = new CConfigEntry(this.myConfigClass, this.myConfigClass.GetConfigSettings());
            // The suffix is appended with no space, for example "Server" becomes "Server(Copy)".
            cCloned.SetDisplayName(this.GetDisplayName() + "(Copy)");
            cCloned.SetConfigValuesChanged(this.GetConfigValuesChanged());
            cCloned.SetDataValuesChanged(this.GetDataValuesChanged());
            // The parent is passed as the same reference, so original and copy share one owner
            // object.
            cCloned.SetConfigParent(this.GetConfigParent());

            foreach (DictionaryEntry cSetting in myConfigClass.GetConfigSettings())
            {
                CConfigSetting mySetting = (CConfigSetting)cSetting.Value;
                string szID = mySetting.GetConfigSettingName();
                if (mySetting.GetIsDataSetting() == false)
                {
                    this.CloneSetting(this, cCloned, mySetting, szID);
                }
            }

            // If the entry has a "szMyGuid" value, the copy gets a new GUID in braces so the two
            // entries do not share an identifier. The null setting argument makes the string
            // setter look the setting up by ID.
            if (cCloned.m_lConfigValues["szMyGuid"] != null)
                cCloned.SetConfigurationValueString(null, "szMyGuid", "{" + Guid.NewGuid().ToString() + "}");

            return cCloned;
        }

        /// <summary>
        /// Overwrites an existing entry with this entry's non-data values, flags and parent. Unlike
        /// Clone, it keeps the target's display name, keeps its data values, and leaves in place
        /// keys that this entry's class does not visit.
        /// </summary>
        public void CopyInto(CConfigEntry copyIntoConfig)
        {
            copyIntoConfig.SetConfigValuesChanged(this.GetConfigValuesChanged());
            copyIntoConfig.SetDataValuesChanged(this.GetDataValuesChanged());
            copyIntoConfig.SetConfigParent(this.GetConfigParent());

            foreach (DictionaryEntry cSetting in myConfigClass.GetConfigSettings())
            {
                CConfigSetting mySetting = (CConfigSetting)cSetting.Value;
                string szID = mySetting.GetConfigSettingName();
                if (mySetting.GetIsDataSetting() == false)
                {
                    this.CloneSetting(this, copyIntoConfig, mySetting, szID);
                }
            }

            // The target gets a newly generated GUID on every call, even when it is copied into
            // again, so its identifier changes each time.
            if (copyIntoConfig.m_lConfigValues["szMyGuid"] != null)
                copyIntoConfig.SetConfigurationValueString(null, "szMyGuid", "{" + Guid.NewGuid().ToString() + "}");

            return;
        }

        public CConfigClass GetConfigClass()
        {
            return myConfigClass;
        }

        public string GetDisplayName()
        {
            return szDisplayName;
        }

        public void SetDisplayName(string newval)
        {
            szDisplayName = newval;
        }

        public bool GetConfigValuesChanged()
        {
            return m_bConfigValuesChanged;
        }

        /// <summary>
        /// With bRecursive, the flag is also pushed to the child entries of each multi setting, one
        /// level deep, because the children are set without recursion. Enum children and group
        /// members are not touched.
        /// </summary>
        public void SetConfigValuesChanged(bool newval, bool bRecursive = false)
        {
            m_bConfigValuesChanged = newval;

            if (bRecursive)
            {
                foreach (DictionaryEntry cSetting in myConfigClass.GetConfigSettings())
                {
                    CConfigSetting mySetting = (CConfigSetting)cSetting.Value;
                    string szID = mySetting.GetConfigSettingName();
                    if (mySetting.GetConfigSettingType() == CConfigSetting.CONFIGSETTINGTYPE_MULTI)
                    {
                        string szConfigSetting = ((CConfigSettingMulti)mySetting).GetConfigSettingName();

                        foreach (string szKey in m_lConfigValues.Keys)
                        {
                            // The ":" makes the match exact on the setting name, so children of a
                            // setting whose name merely begins the same way are not hit.
                            if (szKey.StartsWith(szConfigSetting + ":"))
                            {
                                CConfigEntry cConfigEntry = (CConfigEntry)m_lConfigValues[szKey];
                                cConfigEntry.SetConfigValuesChanged(newval);
                            }
                        }
                    }
                }
            }
        }

        public bool GetDataValuesChanged()
        {
            return m_bDataValuesChanged;
        }

        public void SetDataValuesChanged(bool newval)
        {
            m_bDataValuesChanged = newval;
        }

        public object GetConfigParent()
        {
            return m_configParent;
        }

        public void SetConfigParent(object newobj)
        {
            m_configParent = newobj;
        }

        /// <summary>
        /// A key stored with a null value counts as unset, the same as a missing key.
        /// </summary>
        public bool IsConfigurationValueSet(string szID)
        {
            if (m_lConfigValues[szID] == null)
                return false;
            else
                return true;
        }

        /// <summary>
        /// Defaults to no create, so an unknown ID is logged and ignored.
        /// </summary>
        public void SetConfigurationValue(string szID, string szValue)
        {
            SetConfigurationValue(szID, szValue, false);
        }

        /// <summary>
        /// Replaces an existing value, or adds one only when bCreateIfMissing is set; otherwise the
        /// error is thrown and logged right here, so the caller never sees it. The change flags are
        /// not touched.
        /// </summary>
        public void SetConfigurationValue(string szID, string szValue, bool bCreateIfMissing)
        {
            try
            {
                if (m_lConfigValues[szID] != null)
                    m_lConfigValues[szID] = szValue;
                else
                {
                    if (bCreateIfMissing)
                        m_lConfigValues.Add(szID, szValue);
                    else
                        throw new System.Exception("ERROR_INVALID_CONFIGSETTINGID: " + szID);
                }
            }
            catch (System.Exception exp)
            {
                CDebugHelper.DebugOutput(exp);
            }
        }

        /// <summary>
        /// Stores a boxed Int32; the int overloads below follow the same replace-or-create rule as
        /// the string overload.
        /// </summary>
        public void SetConfigurationValue(string szID, int iValue)
        {
            SetConfigurationValue(szID, iValue, false);
        }

        public void SetConfigurationValue(string szID, int iValue, bool bCreateIfMissing)
        {
            try
            {
                if (m_lConfigValues[szID] != null)
                    m_lConfigValues[szID] = iValue;
                else
                {
                    if (bCreateIfMissing)
                        m_lConfigValues.Add(szID, iValue);
                    else
                        throw new System.Exception("ERROR_INVALID_CONFIGSETTINGID: " + szID);
                }
            }
            catch (System.Exception exp)
            {
                CDebugHelper.DebugOutput(exp);
            }
        }
        /// <summary>
        /// Stores a boxed Int64, so a later exact-type read in GetConfigurationValueInt takes the
        /// conversion path.
        /// </summary>
        public void SetConfigurationValue(string szID, Int64 iValue)
        {
            SetConfigurationValue(szID, iValue, false);
        }

        public void SetConfigurationValue(string szID, Int64 iValue, bool bCreateIfMissing)
        {
            try
            {
                if (m_lConfigValues[szID] != null)
                    m_lConfigValues[szID] = iValue;
                else
                {
                    if (bCreateIfMissing)
                        m_lConfigValues.Add(szID, iValue);
                    else
                        throw new System.Exception("ERROR_INVALID_CONFIGSETTINGID: " + szID);
                }
            }
            catch (System.Exception exp)
            {
                CDebugHelper.DebugOutput(exp);
            }
        }

        public void SetConfigurationValue(string szID, bool bValue)
        {
            SetConfigurationValue(szID, bValue, false);
        }

        public void SetConfigurationValue(string szID, bool bValue, bool bCreateIfMissing)
        {
            try
            {
                if (m_lConfigValues[szID] != null)
                    m_lConfigValues[szID] = bValue;
                else
                {
                    if (bCreateIfMissing)
                        m_lConfigValues.Add(szID, bValue);
                    else
                        throw new System.Exception("ERROR_INVALID_CONFIGSETTINGID: " + szID);
                }
            }
            catch (System.Exception exp)
            {
                CDebugHelper.DebugOutput(exp);
            }
        }

        /// <summary>
        /// Stores the child entry by reference, so later changes to ccValue show in this table.
        /// </summary>
        public void SetConfigurationValue(string szID, CConfigEntry ccValue)
        {
            SetConfigurationValue(szID, ccValue, false);
        }

        public void SetConfigurationValue(string szID, CConfigEntry ccValue, bool bCreateIfMissing)
        {
            try
            {
                if (m_lConfigValues[szID] != null)
                    m_lConfigValues[szID] = ccValue;
                else
                {
                    if (bCreateIfMissing)
                        m_lConfigValues.Add(szID, ccValue);
                    else
                        throw new System.Exception("ERROR_INVALID_CONFIGSETTINGID: " + szID);
                }
            }
            catch (System.Exception exp)
            {
                CDebugHelper.DebugOutput(exp);
            }
        }

        /// <summary>
        /// Returns the stored value cast to Hashtable. A missing key or a value of another type is
        /// logged and gives null.
        /// </summary>
        public Hashtable GetConfigurationValue(string szID)
        {
            try
            {
                if (m_lConfigValues[szID] != null)
                    return (Hashtable)m_lConfigValues[szID];
                else
                    throw new System.Exception("ERROR_INVALID_CONFIGSETTINGID: " + szID);
            }
            catch (System.Exception exp)
            {
                CDebugHelper.DebugOutput(exp);
            }

            return null;
        }

        /// <summary>
        /// Returns the live table itself, so edits by the caller change this entry directly and
        /// bypass the change flags.
        /// </summary>
        public Hashtable GetConfigurationValues()
        {
            try
            {
                if (m_lConfigValues != null)
                    return m_lConfigValues;
                else
                    throw new System.Exception("ERROR_INVALID_CONFIGSETTINGID");
            }
            catch (System.Exception exp)
            {
                CDebugHelper.DebugOutput(exp);
            }

            return null;
        }

        public int GetConfigurationValueInt(string szID)
        {
            return GetConfigurationValueInt(szID, false);
        }

        /// <summary>
        /// Uses an Int32 value as stored and converts any other value with Convert.ChangeType. For
        /// example, a stored Int64 5 gives 5, and a string "42" gives 42. A missing key or a failed
        /// conversion returns 0, or rethrows when bThrow is true.
        /// </summary>
        public int GetConfigurationValueInt(string szID, bool bThrow)
        {
            try
            {
                if (m_lConfigValues[szID] != null)
                {
                    if (m_lConfigValues[szID].GetType().Name == "Int32")
                        return (int)m_lConfigValues[szID];
                    else
                        return (int)System.Convert.ChangeType(m_lConfigValues[szID], typeof(int));
                }
                else
                    throw new System.Exception("ERROR_INVALID_CONFIGSETTINGID: " + szID);
            }
            catch (System.Exception exp)
            {
                CDebugHelper.DebugOutput(exp);
                // The caught exception is rethrown only after it has been logged.
                if (bThrow == true)
                    throw exp;
            }

            return 0;
        }

        public Int64 GetConfigurationValueInt64(string szID)
        {
            return GetConfigurationValueInt64(szID, false);
        }

        /// <summary>
        /// Same scheme as the int getter, with Int64 as the exact type. A stored Int32 7 is widened
        /// to 7, and failures return 0 unless bThrow is set.
        /// </summary>
        public Int64 GetConfigurationValueInt64(string szID, bool bThrow)
        {
            try
            {
                if (m_lConfigValues[szID] != null)
                {
                    if (m_lConfigValues[szID].GetType().Name == "Int64")
                        return (Int64)m_lConfigValues[szID];
                    else
                        return (Int64)System.Convert.ChangeType(m_lConfigValues[szID], typeof(Int64));
                }
                else
                    throw new System.Exception("ERROR_INVALID_CONFIGSETTINGID: " + szID);
            }
            catch (System.Exception exp)
            {
                CDebugHelper.DebugOutput(exp);
                if (bThrow == true)
                    throw exp;
            }

            return 0;
        }

        /// <summary>
        /// Has no rethrow option: a missing key or a failed conversion is logged and returns false,
        /// so a false result cannot tell an unset value from a real false. A string "True" converts
        /// to true.
        /// </summary>
        public bool GetConfigurationValueBool(string szID)
        {
            try
            {
                if (m_lConfigValues[szID] != null)
                {
                    if (m_lConfigValues[szID].GetType().Name == "Boolean")
                        return (bool)m_lConfigValues[szID];
                    else
                        return (bool)System.Convert.ChangeType(m_lConfigValues[szID], typeof(bool));
                }
                else
                    throw new System.Exception("ERROR_INVALID_CONFIGSETTINGID: " + szID);
            }
            catch (System.Exception exp)
            {
                CDebugHelper.DebugOutput(exp);
            }

            return false;
        }

        /// <summary>
        /// Defaults to logging a missing key; the result is null either way.
        /// </summary>
        public string GetConfigurationValueString(string szID)
        {
            return GetConfigurationValueString(szID, true);
        }

        /// <summary>
        /// The exception is caught in this same method, so bThrow only decides whether a missing
        /// key is logged. A missing key and a non-string value both return null.
        /// </summary>
        public string GetConfigurationValueString(string szID, bool bThrow)
        {
            try
            {
                if (m_lConfigValues[szID] != null)
                    return (string)m_lConfigValues[szID];
                else
                    if (bThrow == true)
                        throw new System.Exception("ERROR_INVALID_CONFIGSETTINGID: " + szID);
            }
            catch (System.Exception exp)
            {
                CDebugHelper.DebugOutput(exp);
            }

            return null;
        }

        /// <summary>
        /// Collects the values, not the keys, of every entry whose key starts with szID, in the
        /// Hashtable's own unspecified order. It returns an empty list when nothing matches.
        /// </summary>
        public ArrayList GetConfigurationValuesStartingWith(string szID)
        {
            ArrayList alMatches = new ArrayList();
            try
            {
                foreach (string szHashExist in m_lConfigValues.Keys)
                {
                    if (szHashExist.StartsWith(szID))
                        alMatches.Add(m_lConfigValues[szHashExist]);
                }
                return alMatches;
            }
            catch (System.Exception exp)
            {
                CDebugHelper.DebugOutput(exp);
            }

            return null;
        }

        /// <summary>
        /// Replaces only an existing value and never raises a change flag; a missing ID is logged
        /// and ignored.
        /// </summary>
        public void SetConfigurationValueBool(CConfigSetting mySetting, string szID, bool bValue)
        {
            try
            {
                if (m_lConfigValues[szID] != null)
                    m_lConfigValues[szID] = bValue;
                else
                    throw new System.Exception("ERROR_INVALID_CONFIGSETTINGID: " + szID);
            }
            catch (System.Exception exp)
            {
                CDebugHelper.DebugOutput(exp);
            }
        }

        /// <summary>
        /// Replaces an existing int value. For a data setting it first compares with the current
        /// value (converted to int if needed) and raises the data flag on a difference; for
        /// example, a stored 7 replaced by 8 sets the flag, and 7 replaced by 7 does not.
        /// </summary>
        public void SetConfigurationValueInt(CConfigSetting mySetting, string szID, int iValue)
        {
            try
            {
                if (m_lConfigValues[szID] != null)
                {
                    // Without a passed setting it is looked up by ID; if the lookup yields null,
                    // the call is logged and the value is left unchanged.
                    if (mySetting == null) mySetting = GetConfigClass().GetConfigSettingByID(szID);
                    if (mySetting.GetIsDataSetting() == true)
                    {
                        int iCurrentValue = 0;
                        if (m_lConfigValues[szID].GetType().Name == "Int32")
                            iCurrentValue = (int)m_lConfigValues[szID];
                        else
                            iCurrentValue = (int)System.Convert.ChangeType(m_lConfigValues[szID], typeof(int));

                        if (iCurrentValue != iValue)
                            SetDataValuesChanged(true);
                    }
                    // Always stores a boxed Int32, whatever type was stored before.
                    m_lConfigValues[szID] = iValue;
                }
                else
                    throw new System.Exception("ERROR_INVALID_CONFIGSETTINGID: " + szID);
            }
            catch (System.Exception exp)
            {
                CDebugHelper.DebugOutput(exp);
            }
        }

        /// <summary>
        /// Int64 version of the int setter: the data flag is raised only for data settings whose
        /// converted current value differs, and the new value is stored as Int64.
        /// </summary>
        public void SetConfigurationValueInt64(CConfigSetting mySetting, string szID, Int64 iValue)
        {
            try
            {
                if (m_lConfigValues[szID] != null)
                {
                    if (mySetting == null) mySetting = GetConfigClass().GetConfigSettingByID(szID);
                    if (mySetting.GetIsDataSetting() == true)
                    {
                        Int64 iCurrentValue = 0;
                        if (m_lConfigValues[szID].GetType().Name == "Int64")
                            iCurrentValue = (Int64)m_lConfigValues[szID];
                        else
                            iCurrentValue = (Int64)System.Convert.ChangeType(m_lConfigValues[szID], typeof(Int64));

                        if (iCurrentValue != iValue)
                            SetDataValuesChanged(true);
                    }
                    m_lConfigValues[szID] = iValue;
                }
                else
                    throw new System.Exception("ERROR_INVALID_CONFIGSETTINGID: " + szID);
            }
            catch (System.Exception exp)
            {
                CDebugHelper.DebugOutput(exp);
            }
        }

        /// <summary>
        /// Port values are replaced without any data-change check, even when the setting is a data
        /// setting.
        /// </summary>
        public void SetConfigurationValuePort(CConfigSetting mySetting, string szID, int iValue)
        {
            try
            {
                if (m_lConfigValues[szID] != null)
                {
                    m_lConfigValues[szID] = iValue;
                }
                else
                    throw new System.Exception("ERROR_INVALID_CONFIGSETTINGID: " + szID);
            }
            catch (System.Exception exp)
            {
                CDebugHelper.DebugOutput(exp);
            }
        }

        /// <summary>
        /// For data settings, the data flag is raised when the stored string differs in value from
        /// szValue. A stored non-string value makes the cast fail, which is logged, and then the
        /// value is not replaced.
        /// </summary>
        public void SetConfigurationValueString(CConfigSetting mySetting, string szID, string szValue)
        {
            try
            {
                if (m_lConfigValues[szID] != null)
                {
                    if (mySetting == null) mySetting = GetConfigClass().GetConfigSettingByID(szID);
                    if (mySetting.GetIsDataSetting() && (string)m_lConfigValues[szID] != szValue)
                        SetDataValuesChanged(true);

                    m_lConfigValues[szID] = szValue;
                }
                else
                    throw new System.Exception("ERROR_INVALID_CONFIGSETTINGID: " + szID);
            }
            catch (System.Exception exp)
            {
                CDebugHelper.DebugOutput(exp);
            }
        }

        /// <summary>
        /// Resets only Int64 data settings to 0; data settings of other types keep their values,
        /// and neither change flag is touched.
        /// </summary>
        public void ClearDataValues(Hashtable myConfigSettings)
        {
            if (myConfigSettings == null) myConfigSettings = myConfigClass.GetConfigSettings();

            foreach (DictionaryEntry cSetting in myConfigSettings)
            {
                CConfigSetting mySetting = (CConfigSetting)cSetting.Value;
                string szID = mySetting.GetConfigSettingName();

                if (mySetting.GetIsDataSetting() && mySetting.GetConfigSettingType() == CConfigSetting.CONFIGSETTINGTYPE_INT64)
                {
                    Int64 llValue = 0;
                    // The indexer adds the key when it is missing, so after this call every Int64
                    // data setting in the table holds 0.
                    m_lConfigValues[szID] = llValue;
                }
            }
        }
    }
}
