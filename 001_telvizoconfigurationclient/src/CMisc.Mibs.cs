using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using System.Xml;

namespace telvizo.configuration.client
{
    /// <summary>
    /// The MIB members of CMisc: load the MIB tree shipped with the client (xml/mibs.xml, embedded)
    /// into Globals.szXmlMibs, look an OID up in it, and name the SNMP variable types.
    /// </summary>
    public static partial class CMisc
    {
        public const string szMibsResource = "telvizo.configuration.client.xml.mibs.xml";

        /// <summary>
        /// Loads the MIB tree into Globals.szXmlMibs. Descriptions (the nodes' text) are kept only
        /// when the client setting nLoadMibsDescription is not 0. Shows an error and returns false
        /// when the data cannot be read.
        /// </summary>
        public static bool LoadMibs(Form myParentForm, ComponentResourceManager myResources)
        {
            try
            {
                XmlDocument myMibDoc = new XmlDocument();
                using (Stream myStream = typeof(CMisc).Assembly.GetManifestResourceStream(szMibsResource))
                {
                    if (myStream == null)
                        throw new FileNotFoundException(szMibsResource);
                    myMibDoc.Load(myStream);
                }

                if (Properties.Settings.Default.nLoadMibsDescription == 0)
                {
                    List<XmlNode> aTextNodes = new List<XmlNode>();
                    foreach (XmlNode myTextNode in myMibDoc.SelectNodes("//text()"))
                        aTextNodes.Add(myTextNode);
                    foreach (XmlNode myTextNode in aTextNodes)
                        myTextNode.ParentNode.RemoveChild(myTextNode);
                }

                Globals.szXmlMibs = myMibDoc.OuterXml;
                Globals.bMibsLoaded = true;
                return true;
            }
            catch (Exception ex)
            {
                ShowErrorDialog(
                    CLanguage.GetStringFromRessource("szErrorLoadMibs", "Unable to load the MIBs", myResources),
                    CLanguage.GetStringFromRessource("szErrorLoadMibsText", "The MIB data could not be read: ", myResources) + ex.Message,
                    myParentForm);
                return false;
            }
        }

        /// <summary>
        /// Searches myXmlNode and its children for the numeric OID szOid, building the OIDs the way
        /// the MIB browser does (parent OID + "." + subid). Returns null when nothing matches.
        /// </summary>
        public static CSNMPMibsHelper SearchForMib(string szBaseOid, string szBaseOidAsString, string szOid, XmlNode myXmlNode)
        {
            if (myXmlNode.NodeType != XmlNodeType.Element)
                return null;

            CSNMPMibsHelper myMibsHelper = new CSNMPMibsHelper();
            XmlElement myElement = (XmlElement)myXmlNode;
            myMibsHelper.szMibName = myElement.GetAttribute("lable");
            if (myElement.HasAttribute("subid"))
                myMibsHelper.nSubID = int.Parse(myElement.GetAttribute("subid"));
            if (myElement.HasAttribute("type"))
                myMibsHelper.nVariableType = int.Parse(myElement.GetAttribute("type"));
            myMibsHelper.szDefaultValue = myElement.GetAttribute("defaultvalue");
            myMibsHelper.szDescription = myElement.InnerText;
            myMibsHelper.szPreRenderedOID = szBaseOid + "." + myMibsHelper.nSubID.ToString();
            myMibsHelper.szPreRenderedOIDAsString = szBaseOidAsString + "." + myMibsHelper.szMibName;

            if (szOid == myMibsHelper.szPreRenderedOID)
                return myMibsHelper;

            // Only a branch whose OID starts the searched one can hold it
            if (!szOid.StartsWith(myMibsHelper.szPreRenderedOID + "."))
                return null;

            foreach (XmlNode myChildNode in myXmlNode.ChildNodes)
            {
                CSNMPMibsHelper myFound = SearchForMib(myMibsHelper.szPreRenderedOID, myMibsHelper.szPreRenderedOIDAsString, szOid, myChildNode);
                if (myFound != null)
                    return myFound;
            }
            return null;
        }

        /// <summary>
        /// The SNMPTYPES name of a variable type without its TYPE_ prefix, e.g. 2 gives "OCTETSTR";
        /// an unknown number gives "OTHER".
        /// </summary>
        public static string GetSnmpVarTypeText(int nVariableType)
        {
            if (!Enum.IsDefined(typeof(SNMPTYPES), nVariableType))
                nVariableType = (int)SNMPTYPES.TYPE_OTHER;
            return ((SNMPTYPES)nVariableType).ToString().Substring(5);
        }
    }
}
