/*
 * Stores settings as a tree of XML elements addressed by dot-separated paths, so "Window.Top"
 * means <Window><Top> under the root element. Readers walk the path with GetNodeByPath and return
 * the caller's default when a step is missing or the text will not convert. Writers call
 * CreatePath, which reuses or appends each element, and then replace that node's text. Every
 * member shares one XmlDocument and a root pointer, which LoadFromFile or CreateRootNode must set
 * first; until then getters return defaults and setters return false.
 */
using System.Xml;
using System.Drawing;
using System.ComponentModel;
using System.Collections.Generic;

namespace ReportStyler
{

    public class XmlAppSettings
    {
        /// <summary>
        /// Base of every path lookup; it stays null until LoadFromFile finds a node or
        /// CreateRootNode runs.
        /// </summary>
        private XmlNode privRootNode;
        /// <summary>
        /// Used by GetChildNodeByName, GetAttribValueByName and CreateChildNodeByName.
        /// </summary>
        private bool privCaseSensitiveTags = false;
        /// <summary>
        /// Written for true by SetValue(bool), and also accepted as true by GetValueBool after
        /// lower-casing.
        /// </summary>
        public string privTrueValue = "1";
        /// <summary>
        /// Written for false; reading never checks it, because any text that is not a true value
        /// reads as false.
        /// </summary>
        public string privFalseValue = "0";

        private XmlDocument privXML = new XmlDocument();

        #region Constructor - Destructor

        /// <summary>
        /// Adds only the XML declaration, so CreateRootNode or LoadFromFile must follow before
        /// values can be set or read.
        /// </summary>
        public XmlAppSettings()
        {
            CreateXmlDeclaration("utf-8");
        }

        /// <summary>
        /// If the file cannot be loaded, falls back to an empty document with root element
        /// gAppSettings, so setters work and getters return defaults.
        /// </summary>
        public XmlAppSettings(string sFileName)
        {
            if (!LoadFromFile(sFileName))
            {
                try
                {
                    CreateXmlDeclaration("utf-8");
                    CreateRootNode("gAppSettings");
                }
                catch
                {
                }
            }
        }

        #endregion

        #region Öffentliche Methoden u. Eigenschaften

        /// <summary>
        /// Öffnet eine XML-Datei
        /// </summary>
        /// <param name="sFileName">Dateiname inkl Pfad der XML-Datei</param>
        /// <returns>True, wenn die XML-Datei geladen wurde</returns>
        public bool LoadFromFile(string sFileName)
        {
            try
            {
                // A null resolver stops the loader from resolving external resources the file
                // refers to.
                privXML.XmlResolver = null;
                privXML.Load(sFileName);
                // The first child is often the XML declaration, which has no children, so the next
                // sibling is used. For example, with <?xml ...?><Settings>...</Settings> the root
                // becomes <Settings>, while an element that comes first stays the root even when it
                // is empty, as in <Settings/>.
                privRootNode = privXML.FirstChild;

                if (!privRootNode.HasChildNodes && privRootNode.NodeType != XmlNodeType.Element)
                {
                    privRootNode = privRootNode.NextSibling;
                }

                return true;
            }
            catch
            {
                // On any load error this returns false; on a new instance the root stays null, so
                // every read yields its default.
                CreateXmlDeclaration("utf-8");
                return false;
            }
        }

        /// <summary>
        /// Speichert die XML-Struktur in eine Datei
        /// </summary>
        /// <param name="sFileName">Dateiname inkl Pfad, wo die XML-Datei gespeichert werden soll</param>
        /// <returns>True, wenn gespeichert werden konnte</returns>
        public bool SaveToFile(string sFileName)
        {
            try
            {
                // Writes the whole document, replacing an existing file; an IO or permission error
                // becomes false.
                privXML.Save(sFileName);
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Unterscheidung zwischen Groß- und Kleinschreibung der Knotennamen
        /// </summary>
        public bool CaseSesitiveTags
        {
            get { return privCaseSensitiveTags; }
            set { privCaseSensitiveTags = value; }
        }
        /// <summary>
        /// Benutzerdefinierte 'true' 'false' Werte für Inhalte von booleanen Werten
        /// </summary>
        /// <param name="sTrueValue">z.B. 'true' 'on' 'yes' '1'</param>
        /// <param name="sFalseValue">z.B. 'false' 'off' 'no' '0'</param>
        public void SetTrueFalseValues(string sTrueValue, string sFalseValue)
        {
            // Affects later SetValue(bool) calls and the extra true check in GetValueBool.
            privTrueValue = sTrueValue;
            privFalseValue = sFalseValue;
        }
        /// <summary>
        /// Erstellt einen Steuerungsabschnitt
        /// </summary>
        /// <param name="sEncoding">Text-Codierung</param>
        public void CreateXmlDeclaration(string sEncoding)
        {
            try
            {
                // Always declares version 1.0 with the given encoding; any failure from creating
                // or appending is swallowed.
                XmlDeclaration xmldecl = privXML.CreateXmlDeclaration("1.0", sEncoding, null);
                privXML.AppendChild(xmldecl);
            }
            catch
            {
            }
        }
        /// <summary>
        /// Erstellt Root-Node als Rootelement
        /// </summary>
        /// <param name="sRootNodeName">Name des Root-Nodes</param>
        public void CreateRootNode(string sRootNodeName)
        {
            // The new element becomes the base for all paths. XmlDocument allows only one document
            // element, so a second call on the same document throws to the caller.
            XmlElement root = privXML.CreateElement(sRootNodeName);
            privRootNode = privXML.AppendChild(root);
        }
        /// <summary>
        /// Entfernt alle Nodes aus der XML-Struktur
        /// </summary>
        public void Clear()
        {
            // Removes every node, the declaration included, so setters return false until
            // CreateRootNode or LoadFromFile sets a new root.
            privXML.RemoveAll();
            privRootNode = null;
        }

        #endregion

        #region Privat u. Interne Methoden

        /// <summary>
        /// Returns the first child whose name matches, using the case rule set by
        /// CaseSesitiveTags; otherwise it appends a new element at the end. For example, under
        /// &lt;Window&gt; the name "top" returns an existing &lt;Top&gt; unless case counts, while
        /// an absent "Width" adds &lt;Width&gt;. Returns null for a null parent or an empty name.
        /// </summary>
        private XmlNode CreateChildNodeByName(XmlNode Node, string sNodeName)
        {
            if (Node == null)
            {
                return null;
            }

            // An empty segment, as in "Window..Top", returns null here, which stops CreatePath.
            if (string.IsNullOrEmpty(sNodeName))
            {
                return null;
            }

            XmlNode existingNode = GetChildNodeByName(Node, sNodeName);
            if (existingNode != null)
            {
                return existingNode;
            }

            // CreateElement throws for names that are not valid XML names, such as names with
            // spaces; the exception reaches the caller.
            XmlElement childNode = privXML.CreateElement(sNodeName);
            return Node.AppendChild(childNode);
        }

        #endregion

        #region Createmethoden

        /// <summary>
        /// Erstellt einen Node-Pfad
        /// </summary>
        /// <param name="sPath">Pfadangabe nach NodeName</param>
        /// <returns>XmlNode</returns>
        public XmlNode CreatePath(string sPath)
        {
            // Walks the path one segment at a time and creates each missing element. For example,
            // "Format.Report.PageBreaks" under <Settings> creates <Format>, then <Report>, then
            // <PageBreaks>, and returns the last one; a second call reuses all three.
            XmlNode ParentNode = privRootNode;
            XmlNode TargetNode = null;

            if (privRootNode == null)
            {
                return null;
            }

            // A blank path returns null; a null path throws at Trim.
            if (sPath.Trim() == "")
            {
                return null;
            }

            // Splitting on '.' means a key segment can never contain a dot.
            string[] arrPath = sPath.Split('.');

            for (int i = 0; i < arrPath.Length; i++)
            {
                TargetNode = CreateChildNodeByName(ParentNode, arrPath[i]);
                if (TargetNode == null)
                {
                    return null;
                }
                ParentNode = TargetNode;
            }
            return TargetNode;
        }

        #endregion

        #region Getmethoden

        /// <summary>
        /// Returns the first child in document order that matches, using the case rule set by
        /// CaseSesitiveTags; later duplicates are never reached. Returns null for a null node or a
        /// node without children.
        /// </summary>
        public XmlNode GetChildNodeByName(XmlNode Node, string sNodeName)
        {
            if (Node == null)
            {
                return null;
            }

            if (!Node.HasChildNodes)
            {
                return null;
            }

            for (int i = 0; i < Node.ChildNodes.Count; i++)
            {
                if (privCaseSensitiveTags)
                {
                    // Mit Unterscheidung Groß- u. Kleinschreibung
                    if (Node.ChildNodes[i].Name == sNodeName)
                    {
                        return Node.ChildNodes[i];
                    }
                }
                else
                {
                    if (Node.ChildNodes[i].Name.Equals(sNodeName, System.StringComparison.OrdinalIgnoreCase))
                    {
                        return Node.ChildNodes[i];
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Gibt die Root-Node der XML-Struktur
        /// </summary>
        /// <returns>XmlNode</returns>
        public XmlNode GetRootNode()
        {
            return privRootNode;
        }

        public string GetAttribValueByName(XmlNode Node, string sAttribName)
        {
            if (Node == null)
            {
                return null;
            }

            // Attributes is null for nodes other than elements, such as text nodes, so those
            // return null.
            if (Node.Attributes == null)
            {
                return null;
            }

            if (Node.Attributes.Count < 1)
            {
                return null;
            }

            // Returns the first attribute that matches, using the same case rule as child lookups.
            for (int i = 0; i < Node.Attributes.Count; i++)
            {
                if (privCaseSensitiveTags)
                {
                    // Mit Unterscheidung Groß- u. Kleinschreibung
                    if (Node.Attributes[i].Name == sAttribName)
                    {
                        return Node.Attributes[i].Value;
                    }
                }
                else
                {
                    if (Node.Attributes[i].Name.Equals(sAttribName, System.StringComparison.OrdinalIgnoreCase))
                    {
                        return Node.Attributes[i].Value;
                    }
                }

            }

            return null;
        }

        public string GetAttribValueByName(XmlNode Node, string sAttribName, string sDefaultValue)
        {
            string sValue = GetAttribValueByName(Node, sAttribName);

            // Only a missing attribute gives the default; an attribute with an empty value returns
            // "".
            if (sValue == null)
            {
                return sDefaultValue;
            }

            return sValue;
        }

        /// <summary>
        /// Sucht einen XML-Node aus der XML-Datei mit einem bestimmten Pfad heraus
        /// </summary>
        /// <param name="sPath">Pfad zum gesuchten XML-Node</param>
        /// <returns>XmlNode</returns>
        public XmlNode GetNodeByPath(string sPath)
        {
            // Like CreatePath but read-only: it returns null at the first missing segment. For
            // example, "Window.Top" with <Window> present but no <Top> gives null, and the value
            // getters then return the caller's default.
            XmlNode ParentNode = privRootNode;
            XmlNode TargetNode = null;

            if (privRootNode == null)
            {
                return null;
            }

            if (sPath.Trim() == "")
            {
                return null;
            }

            string[] arrPath = sPath.Split('.');

            for (int i = 0; i < arrPath.Length; i++)
            {
                TargetNode = GetChildNodeByName(ParentNode, arrPath[i]);
                if (TargetNode == null)
                {
                    return null;
                }
                ParentNode = TargetNode;
            }
            return TargetNode;
        }

        #endregion

        #region Setmethoden

        /// <summary>
        /// Eine Node umbenennen inkl Childs
        /// </summary>
        /// <param name="node">zu ändernde Node</param>
        /// <param name="sNewName">neuer Name</param>
        /// <returns>True wenn erfolgreich</returns>
        public bool RenameNode(XmlNode node, string sNewName)
        {

            // Fails for a null node, for a node without a parent, or when the parent already has a
            // child with the new name.
            if (node == null)
            {
                return false;
            }

            if (node.ParentNode == null)
            {
                return false;
            }

            if (GetChildNodeByName(node.ParentNode, sNewName) != null)
            {
                // Node mit diesem Namen exisitiert bereits
                return false;
            }

            // The replacement is appended as the parent's last child, so the node's position among
            // its siblings changes.
            XmlNode newNode = CreateChildNodeByName(node.ParentNode, sNewName);

            if (newNode == null)
            {
                return false;
            }

            // Only the inner XML is copied onto the new element before the old node is removed.
            newNode.InnerXml = node.InnerXml;
            node.ParentNode.RemoveChild(node);
            return true;
        }

        #endregion

        #region Getmethoden für Werte

        public string GetValueString(string sPath, string sDefaultValue)
        {
            XmlNode Node = GetNodeByPath(sPath);

            if (Node != null)
            {
                // InnerText joins the text of all descendants; an existing empty element returns
                // "", not the default.
                return Node.InnerText;
            }
            else
            {
                return sDefaultValue;
            }
        }

        public string GetValueString(string sPath)
        {
            return GetValueString(sPath, null);
        }

        /// <summary>
        /// Convert.ToInt32 follows the current culture. Empty, non-numeric or out-of-range text
        /// gives the default; for example "abc" and "2147483648" both do.
        /// </summary>
        public int GetValueInt(string sPath, int iDefaultValue)
        {
            XmlNode Node = GetNodeByPath(sPath);

            if (Node != null)
            {
                int iValue;
                try
                {
                    iValue = System.Convert.ToInt32(Node.InnerText);
                }
                catch
                {
                    iValue = iDefaultValue;
                }
                return iValue;
            }
            else
            {
                return iDefaultValue;
            }
        }

        /// <summary>
        /// Same rules as GetValueInt, over the 64-bit range.
        /// </summary>
        public long GetValueLong(string sPath, long iDefaultValue)
        {
            XmlNode Node = GetNodeByPath(sPath);

            if (Node != null)
            {
                long iValue;
                try
                {
                    iValue = System.Convert.ToInt64(Node.InnerText);
                }
                catch
                {
                    iValue = iDefaultValue;
                }
                return iValue;
            }
            else
            {
                return iDefaultValue;
            }
        }

        /// <summary>
        /// Negative text such as "-1" overflows the unsigned conversion and returns the default.
        /// </summary>
        public uint GetValueUInt(string sPath, uint iDefaultValue)
        {
            XmlNode Node = GetNodeByPath(sPath);

            if (Node != null)
            {
                uint iValue;
                try
                {
                    iValue = System.Convert.ToUInt32(Node.InnerText);
                }
                catch
                {
                    iValue = iDefaultValue;
                }
                return iValue;
            }
            else
            {
                return iDefaultValue;
            }
        }

        /// <summary>
        /// Same rules as GetValueUInt, over the unsigned 64-bit range.
        /// </summary>
        public ulong GetValueULong(string sPath, ulong iDefaultValue)
        {
            XmlNode Node = GetNodeByPath(sPath);

            if (Node != null)
            {
                ulong iValue;
                try
                {
                    iValue = System.Convert.ToUInt64(Node.InnerText);
                }
                catch
                {
                    iValue = iDefaultValue;
                }
                return iValue;
            }
            else
            {
                return iDefaultValue;
            }
        }

        /// <summary>
        /// Trims and lower-cases the text, then accepts "1", "true", "yes", "y" or the custom true
        /// value. For example " Yes " reads as true, while "no" or "" read as false. The default
        /// applies only when the node is missing, or when a null true value makes the comparison
        /// throw.
        /// </summary>
        public bool GetValueBool(string sPath, bool bDefaultValue)
        {
            XmlNode Node = GetNodeByPath(sPath);

            if (Node != null)
            {
                bool bValue;
                try
                {
                    string sValue = Node.InnerText.Trim().ToLower();
                    bValue = (sValue == "1" || sValue == "true" || sValue == "yes" || sValue == "y" || sValue == privTrueValue.ToLower());
                }
                catch
                {
                    bValue = bDefaultValue;
                }
                return bValue;
            }
            else
            {
                return bDefaultValue;
            }
        }

        /// <summary>
        /// Reads the ARGB integer that SetValue(Color) writes; a named color comes back as an
        /// unnamed color with the same ARGB value. Text that does not convert gives the default.
        /// </summary>
        public Color GetValueColor(string sPath, Color clDefaultValue)
        {
            XmlNode Node = GetNodeByPath(sPath);

            if (Node != null)
            {
                Color clValue;

                try
                {
                    clValue = Color.FromArgb(System.Convert.ToInt32(Node.InnerText));
                }
                catch
                {
                    clValue = clDefaultValue;
                }
                return clValue;
            }
            else
            {
                return clDefaultValue;
            }
        }

        /// <summary>
        /// Parses the string that the Font type converter wrote in SetValue(Font). Unparseable text
        /// returns the same default instance the caller passed.
        /// </summary>
        public Font GetValueFont(string sPath, Font fontDefaultFont)
        {
            XmlNode Node = GetNodeByPath(sPath);

            if (Node != null)
            {
                TypeConverter converter = TypeDescriptor.GetConverter(typeof(Font));
                Font fontValue;

                try
                {
                    fontValue = (Font)converter.ConvertFromString(Node.InnerText);
                }
                catch
                {
                    fontValue = fontDefaultFont;
                }
                return fontValue;
            }
            else
            {
                return fontDefaultFont;
            }
        }

        /// <summary>
        /// Takes the text of each direct child whatever its name, including text nodes. A missing
        /// node gives an empty list, never null.
        /// </summary>
        public List<string> GetValueListOfStrings(string sPath)
        {
            XmlNode Node = GetNodeByPath(sPath);
            List<string> lsValue = new List<string>();

            if (Node != null)
            {
                for (int i = 0; i < Node.ChildNodes.Count; i++)
                {
                    lsValue.Add(Node.ChildNodes[i].InnerText);
                }

                return lsValue;
            }
            else
            {
                return lsValue;
            }
        }

        public int[] GetValueArrayOfInt(string sPath, int[] iaDefaultValue)
        {
            XmlNode Node = GetNodeByPath(sPath);

            if (Node != null)
            {
                // Entries are split on '|' with empty ones dropped, so "1||2|" gives {1, 2} and
                // empty text gives an empty array.
                string[] sValues = Node.InnerText.Split(new string[] { "|" }, System.StringSplitOptions.RemoveEmptyEntries);
                int[] iaValues = new int[sValues.Length];

                for (int i = 0; i < sValues.Length; i++)
                {
                    // A non-numeric entry throws FormatException to the caller; unlike the
                    // single-value getters, no default is used.
                    iaValues[i] = System.Convert.ToInt32(sValues[i]);
                }

                return iaValues;
            }
            else
            {
                return iaDefaultValue;
            }
        }

        #endregion

        #region Setmethoden für Werte

        public bool SetValue(string sPath, string sValue)
        {
            XmlNode Node = CreatePath(sPath);
            if (Node != null)
            {
                // Setting InnerText replaces every child of the node with this text. The method
                // returns false when there is no root or the path is blank.
                Node.InnerText = sValue;
                return true;
            }
            else
            {
                return false;
            }
        }

        public bool SetValue(string sPath, int iValue)
        {
            XmlNode Node = CreatePath(sPath);
            if (Node != null)
            {
                // Written as decimal text that GetValueInt reads back.
                Node.InnerText = iValue.ToString();
                return true;
            }
            else
            {
                return false;
            }
        }

        public bool SetValue(string sPath, long iValue)
        {
            XmlNode Node = CreatePath(sPath);
            if (Node != null)
            {
                Node.InnerText = iValue.ToString();
                return true;
            }
            else
            {
                return false;
            }
        }

        public bool SetValue(string sPath, uint iValue)
        {
            XmlNode Node = CreatePath(sPath);
            if (Node != null)
            {
                Node.InnerText = iValue.ToString();
                return true;
            }
            else
            {
                return false;
            }
        }

        public bool SetValue(string sPath, ulong iValue)
        {
            XmlNode Node = CreatePath(sPath);
            if (Node != null)
            {
                Node.InnerText = iValue.ToString();
                return true;
            }
            else
            {
                return false;
            }
        }

        public bool SetValue(string sPath, Color clValue)
        {
            XmlNode Node = CreatePath(sPath);
            if (Node != null)
            {
                // Stored as one signed ARGB integer, the form GetValueColor expects.
                Node.InnerText = clValue.ToArgb().ToString();
                return true;
            }
            else
            {
                return false;
            }
        }

        public bool SetValue(string sPath, Font fontValue)
        {
            XmlNode Node = CreatePath(sPath);
            if (Node != null)
            {
                TypeConverter converter = TypeDescriptor.GetConverter(typeof(Font));
                // Stored as the Font converter's string form, the form GetValueFont parses.
                Node.InnerText = converter.ConvertToString(fontValue);
                return true;
            }
            else
            {
                return false;
            }
        }

        public bool SetValue(string sPath, bool bValue)
        {
            XmlNode Node = CreatePath(sPath);
            if (Node != null)
            {
                // Writes "1" or "0" unless SetTrueFalseValues changed them; GetValueBool reads "1"
                // as true and, because any other text reads as false, "0" as false.
                if (bValue)
                {
                    Node.InnerText = privTrueValue;
                }
                else
                {
                    Node.InnerText = privFalseValue;
                }
                return true;
            }
            else
            {
                return false;
            }
        }

        public bool SetValue(string sPath, List<string> lsValue)
        {
            XmlNode Node = CreatePath(sPath);
            if (Node != null)
            {

                // Replaces the children already there with one <Item> element per string.
                while (Node.HasChildNodes)
                {
                    Node.RemoveChild(Node.FirstChild);
                }
                foreach (string item in lsValue)
                {
                    XmlElement element = privXML.CreateElement("Item");
                    XmlNode addedNode = Node.AppendChild(element);
                    addedNode.InnerText = item;
                    Node.AppendChild(addedNode);
                }               

                return true;
            }
            else
            {
                return false;
            }
        }

        public bool SetValue(string sPath, int[] iaValue)
        {
            XmlNode Node = CreatePath(sPath);

            // A null array throws here, before the path result is checked.
            string[] sValues = new string[iaValue.Length];

            if (Node != null)
            {

                for (int i = 0; i < iaValue.Length; i++)
                {
                    sValues[i] = iaValue[i].ToString();
                }

                // Joins with '|', so {3, -1, 7} is stored as "3|-1|7" and an empty array as "",
                // which GetValueArrayOfInt reads back as an empty array.
                Node.InnerText = string.Join("|", sValues);
                return true;
            }
            else
            {
                return false;
            }
        }

        #endregion

    }

} // namespace ReportStyler
