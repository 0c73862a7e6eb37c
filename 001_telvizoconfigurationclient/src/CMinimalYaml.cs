// CMinimalYaml*: the small YAML library of the YAML configuration reader. It knows the block
// mappings and sequences, plain, quoted and block (| >) scalars, flow collections ({}, [],
// {a: 1}, [a, b]) and comments; every scalar stays text. What CMinimalYamlEmitter writes,
// CMinimalYamlParser reads back to the same tree.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace telvizo.configuration.client
{
    /// <summary>
    /// A mapping (keys in document order), a sequence or a scalar.
    /// </summary>
    public class CMinimalYamlNode
    {
        /// <summary>
        /// Only the store that matches the kind is created in the constructor, and the other two
        /// stay null, which is how MappingProperties and TryGetProperty tell a non-mapping apart.
        /// </summary>
        private IDictionary<string, CMinimalYamlNode> m_mapping;
        private List<CMinimalYamlNode> m_sequence;
        private string m_szScalar;
        private CMinimalYamlKind m_kind;

        /// <summary>
        /// Each kind starts as a valid empty value: a mapping gets an ordinal (case-sensitive)
        /// dictionary, a sequence gets an empty list and a scalar gets the empty string.
        /// </summary>
        public CMinimalYamlNode(CMinimalYamlKind kind)
        {
            m_kind = kind;
            if (kind == CMinimalYamlKind.Mapping)
                m_mapping = new Dictionary<string, CMinimalYamlNode>(StringComparer.Ordinal);
            else if (kind == CMinimalYamlKind.Sequence)
                m_sequence = new List<CMinimalYamlNode>();
            else
                m_szScalar = string.Empty;
        }

        public bool IsMapping { get { return m_kind == CMinimalYamlKind.Mapping; } }
        public bool IsSequence { get { return m_kind == CMinimalYamlKind.Sequence; } }
        public bool IsScalar { get { return m_kind == CMinimalYamlKind.Scalar; } }

        /// <summary>
        /// The mapping's entries; null for a sequence or scalar. A Dictionary that is only added to
        /// enumerates in insertion order, which keeps the document order.
        /// </summary>
        public IDictionary<string, CMinimalYamlNode> MappingProperties { get { return m_mapping; } }

        /// <summary>
        /// The given dictionary is stored as it is, not copied, so later changes the caller makes
        /// to it show in this node. Null becomes a new empty ordinal dictionary. Only the kind and
        /// the mapping store change.
        /// </summary>
        public void SetMapping(IDictionary<string, CMinimalYamlNode> mapping)
        {
            m_kind = CMinimalYamlKind.Mapping;
            m_mapping = mapping ?? new Dictionary<string, CMinimalYamlNode>(StringComparer.Ordinal);
        }

        /// <summary>
        /// Unlike SetMapping, the items are copied into a new list, so the caller's collection can
        /// change afterwards without affecting the node. Null gives an empty sequence.
        /// </summary>
        public void SetSequence(IEnumerable<CMinimalYamlNode> items)
        {
            m_kind = CMinimalYamlKind.Sequence;
            m_sequence = items == null ? new List<CMinimalYamlNode>() : new List<CMinimalYamlNode>(items);
        }

        /// <summary>
        /// Never returns null. A node without a sequence store yields a new empty list, so callers
        /// can enumerate without checking the kind first.
        /// </summary>
        public IEnumerable<CMinimalYamlNode> EnumerateSequence()
        {
            return m_sequence ?? new List<CMinimalYamlNode>();
        }

        /// <summary>
        /// Null for a node constructed as a mapping or sequence on which SetScalar was never
        /// called, because only the scalar constructor path and SetScalar assign this field.
        /// </summary>
        public string GetScalar()
        {
            return m_szScalar;
        }

        /// <summary>
        /// Null is stored as the empty string, which is also what the parser makes of ~ and null,
        /// so after this call the scalar never reads back as null.
        /// </summary>
        public void SetScalar(string szValue)
        {
            m_kind = CMinimalYamlKind.Scalar;
            m_szScalar = szValue ?? string.Empty;
        }

        /// <summary>
        /// Returns false, with value null, when the node has no mapping store. The lookup is
        /// ordinal, so "Key" and "key" are different properties.
        /// </summary>
        public bool TryGetProperty(string szKey, out CMinimalYamlNode value)
        {
            value = null;
            return m_mapping != null && m_mapping.TryGetValue(szKey, out value);
        }
    }

    /// <summary>
    /// A syntax or structure error in a YAML file; line and column count from 1 (0 = unknown).
    /// </summary>
    public class CMinimalYamlException : Exception
    {
        /// <summary>
        /// Line and column are kept as properties as well as being folded into the message, so
        /// callers can point at the position without parsing the text.
        /// </summary>
        public CMinimalYamlException(string szMessage, string szFileName, int iLine, int iColumn)
            : base(FormatMessage(szMessage, szFileName, iLine, iColumn))
        {
            Line = iLine;
            Column = iColumn;
        }

        public int Line { get; private set; }
        public int Column { get; private set; }

        private static string FormatMessage(string szMessage, string szFileName, int iLine, int iColumn)
        {
            string szWhere = szFileName ?? "";
            if (iLine > 0)
                szWhere += "(" + iLine.ToString() + "," + iColumn.ToString() + ")";
            return szWhere.Length > 0 ? szWhere + ": " + szMessage : szMessage;
        }
    }

    /// <summary>
    /// Reads a UTF-8 YAML document (a leading byte order mark is skipped) into CMinimalYamlNodes.
    /// </summary>
    public class CMinimalYamlParser
    {
        /// <summary>
        /// One entry per physical input line. ParseSequence rewrites Indent and Content in place
        /// for "- " entries, so a Line can describe only the part after the dash.
        /// </summary>
        private class Line
        {
            public int Number;      // 1-based
            public int Indent;      // columns before the content
            public string Content;  // without indentation and without a trailing comment only line
        }

        /// <summary>
        /// Lines kept after ParseDocument's first pass. Every parse method advances the shared
        /// cursor m_pos past what it consumed, so the methods must run in document order.
        /// </summary>
        private readonly List<Line> m_lines = new List<Line>();
        /// <summary>
        /// The unmodified text of every line, indexed by Line.Number - 1. Block scalars read from
        /// here because blank and comment-looking lines have null Content in m_lines.
        /// </summary>
        private readonly string[] m_rawLines;
        private readonly string m_szFileName;
        /// <summary>
        /// Deepest nesting allowed. The root collection is depth 1, and each block or flow level
        /// adds one.
        /// </summary>
        private readonly int m_maxDepth;
        /// <summary>
        /// Index of the next unread entry in m_lines, not a raw line number.
        /// </summary>
        private int m_pos;

        private CMinimalYamlParser(string szText, string szFileName, int maxDepth)
        {
            m_szFileName = szFileName;
            m_maxDepth = maxDepth;
            // CRLF is replaced first so that a Windows line end becomes one break and not two when
            // lone CRs are replaced.
            m_rawLines = szText.Replace("\r\n", "\n").Replace('\r', '\n').Split('\n');
        }

        /// <summary>
        /// The decoder is created with throwOnInvalidBytes, so malformed UTF-8 raises a decoder
        /// exception instead of being replaced silently. A byte order mark is only recognised at
        /// offset 0.
        /// </summary>
        public static CMinimalYamlNode Parse(byte[] data, string szFileName, int maxDepth = 64)
        {
            int iStart = (data.Length >= 3 && data[0] == 0xEF && data[1] == 0xBB && data[2] == 0xBF) ? 3 : 0;
            string szText = new UTF8Encoding(false, true).GetString(data, iStart, data.Length - iStart);
            CMinimalYamlParser parser = new CMinimalYamlParser(szText, szFileName, maxDepth);
            return parser.ParseDocument();
        }

        /// <summary>
        /// Works in two passes. The first sorts raw lines into m_lines; the second parses one root
        /// node from the first content line. Input with no content lines yields an empty mapping,
        /// so callers always get a node.
        /// </summary>
        private CMinimalYamlNode ParseDocument()
        {
            for (int i = 0; i < m_rawLines.Length; i++)
            {
                string szRaw = m_rawLines[i];
                // Only spaces count as indentation. A tab that starts the content of a non-blank,
                // non-comment line is rejected below, so tab indentation is an error and not a
                // silent change of level.
                int iIndent = 0;
                while (iIndent < szRaw.Length && szRaw[iIndent] == ' ')
                    iIndent++;
                string szContent = szRaw.Substring(iIndent);
                Line line = new Line { Number = i + 1, Indent = iIndent, Content = szContent };
                // Blank and comment lines are kept as null content, block scalars need their text.
                if (szContent.Trim().Length == 0 || szContent.TrimStart().StartsWith("#"))
                    line.Content = null;
                else if (szContent[0] == '\t')
                    throw Error("Tabs are not allowed for indentation.", i + 1, iIndent + 1);
                else if (iIndent == 0 && (szContent.StartsWith("%") || IsDocumentMarker(szContent, "---")))
                    line.Content = null;
                else if (iIndent == 0 && IsDocumentMarker(szContent, "..."))
                    break;
                // A "%" directive or "---" marker at column 0 is dropped whole, including any text
                // after "--- ". A "..." at column 0 ends the input. Nulled lines are still added,
                // so m_lines stays aligned with m_rawLines.
                m_lines.Add(line);
            }

            SkipEmpty();
            if (m_pos >= m_lines.Count)
                return new CMinimalYamlNode(CMinimalYamlKind.Mapping);

            Line first = m_lines[m_pos];
            // The root's indentation is whatever its first line has, so a document that is
            // indented as a whole still parses. Depth starts at 1.
            CMinimalYamlNode root = ParseBlock(first.Indent, 1);
            SkipEmpty();
            // A line the root did not consume is reported instead of being dropped. Examples are a
            // less indented line, or a second value after a scalar root.
            if (m_pos < m_lines.Count)
                throw Error("Unexpected content after the document's top level node.", m_lines[m_pos].Number, m_lines[m_pos].Indent + 1);
            return root;
        }

        /// <summary>
        /// True for the marker alone or followed by a space. "---" and "--- x" match, but "----"
        /// and "---x" do not. Callers check for column 0 themselves.
        /// </summary>
        private static bool IsDocumentMarker(string szContent, string szMarker)
        {
            return szContent.StartsWith(szMarker) && (szContent.Length == 3 || szContent[3] == ' ');
        }

        /// <summary>
        /// Moves past blank, comment, directive and marker lines, all of which carry null Content.
        /// </summary>
        private void SkipEmpty()
        {
            while (m_pos < m_lines.Count && m_lines[m_pos].Content == null)
                m_pos++;
        }

        /// <summary>
        /// Returns the exception rather than throwing it, so each call site reads "throw
        /// Error(...)" and the end of the branch stays visible.
        /// </summary>
        private CMinimalYamlException Error(string szMessage, int iLine, int iColumn)
        {
            return new CMinimalYamlException(szMessage, m_szFileName, iLine, iColumn);
        }

        /// <summary>
        /// With the default limit of 64, a block opened at depth 65 throws, and the error points at
        /// the first line of that block.
        /// </summary>
        private void CheckDepth(int iDepth, Line line)
        {
            if (iDepth > m_maxDepth)
                throw Error("Nesting depth exceeds the maximum of " + m_maxDepth.ToString() + ".", line.Number, line.Indent + 1);
        }

        /// <summary>
        /// Parses the node that starts at the current line, whose indentation is iIndent.
        /// </summary>
        private CMinimalYamlNode ParseBlock(int iIndent, int iDepth)
        {
            Line line = m_lines[m_pos];
            // The sequence test comes before the colon test, so "- a: 1" starts a sequence whose
            // first item is a mapping.
            if (IsSequenceEntry(line.Content))
                return ParseSequence(iIndent, iDepth);
            if (FindMappingColon(line.Content, line) >= 0)
                return ParseMapping(iIndent, iDepth);

            // A lone scalar or flow collection on its own line(s).
            m_pos++;
            // m_pos already points past this line, so a flow collection or quoted scalar can pull
            // continuation lines from there.
            return ParseInlineValue(line.Content, line, line.Indent, iDepth);
        }

        /// <summary>
        /// Matches "-" alone or "- " followed by text. "-1" and "--" are plain text, which matches
        /// how the emitter leaves "-1" unquoted.
        /// </summary>
        private static bool IsSequenceEntry(string szContent)
        {
            return szContent == "-" || szContent.StartsWith("- ");
        }

        /// <summary>
        /// Reads entries at exactly iIndent. It stops at a shallower line, at the end, or at a
        /// non-entry line at the same indentation, which lets an enclosing mapping read its next
        /// key.
        /// </summary>
        private CMinimalYamlNode ParseSequence(int iIndent, int iDepth)
        {
            CheckDepth(iDepth, m_lines[m_pos]);
            List<CMinimalYamlNode> items = new List<CMinimalYamlNode>();

            while (true)
            {
                SkipEmpty();
                if (m_pos >= m_lines.Count)
                    break;
                Line line = m_lines[m_pos];
                if (line.Indent < iIndent)
                    break;
                // A deeper line here was not consumed by the previous entry's value, so it is
                // reported rather than ignored.
                if (line.Indent > iIndent)
                    throw Error("Bad indentation of a sequence entry.", line.Number, line.Indent + 1);
                if (!IsSequenceEntry(line.Content))
                    break;

                // Example: for "-   x", Substring(2) gives "  x". The loop strips those two spaces
                // and iRestOffset becomes 4, the column of "x" relative to the dash.
                string szRest = line.Content.Length > 1 ? line.Content.Substring(2) : "";
                int iRestOffset = 2;
                while (szRest.StartsWith(" "))
                {
                    szRest = szRest.Substring(1);
                    iRestOffset++;
                }

                // For "-" alone or "- # note", the item is the following more indented block, or
                // else an empty scalar. bInSequence makes a "- " line at the same indentation the
                // next sibling instead of a nested value.
                if (szRest.Length == 0 || szRest.StartsWith("#"))
                {
                    m_pos++;
                    items.Add(ParseNestedOrEmpty(iIndent, iDepth + 1, true));
                }
                else
                {
                    // "- key: value" or "- - x": the rest of the line is read as a line of its own,
                    // indented to the column where it starts.
                    line.Indent += iRestOffset;
                    line.Content = szRest;
                    // The rewritten Line is still m_lines[m_pos], so ParseBlock reads it again.
                    // Example: "  - a: 1" becomes indent 4 with "a: 1", and a following "    b: 2"
                    // at indent 4 joins the same mapping.
                    items.Add(ParseBlock(line.Indent, iDepth + 1));
                }
            }

            CMinimalYamlNode node = new CMinimalYamlNode(CMinimalYamlKind.Sequence);
            node.SetSequence(items);
            return node;
        }

        /// <summary>
        /// Reads "key: value" lines at exactly iIndent. A "- " line at that indentation ends the
        /// mapping, so a parent sequence can continue with its next entry.
        /// </summary>
        private CMinimalYamlNode ParseMapping(int iIndent, int iDepth)
        {
            CheckDepth(iDepth, m_lines[m_pos]);
            Dictionary<string, CMinimalYamlNode> map = new Dictionary<string, CMinimalYamlNode>(StringComparer.Ordinal);

            while (true)
            {
                SkipEmpty();
                if (m_pos >= m_lines.Count)
                    break;
                Line line = m_lines[m_pos];
                if (line.Indent < iIndent)
                    break;
                if (line.Indent > iIndent)
                    throw Error("Bad indentation of a mapping entry.", line.Number, line.Indent + 1);
                if (IsSequenceEntry(line.Content))
                    break;

                int iColon = FindMappingColon(line.Content, line);
                if (iColon < 0)
                    throw Error("Expected a 'key: value' mapping entry.", line.Number, line.Indent + 1);

                // ParseKey receives the text before the colon with trailing spaces removed. A
                // quoted key is decoded, so "\"a b\": 1" and "a b: 1" give the same key.
                string szKey = ParseKey(line.Content.Substring(0, iColon).TrimEnd(), line);
                // Keys compare ordinally, so "a" and "A" are distinct and only exact repeats fail.
                if (map.ContainsKey(szKey))
                    throw Error("Duplicate mapping key '" + szKey + "'.", line.Number, line.Indent + 1);

                string szValue = line.Content.Substring(iColon + 1);
                // The 0-based column of the value's first character, used for error positions.
                // Example: at indent 2, "key: [1" has its colon at 3, which gives 6 here and 7
                // after the space, where "[" sits.
                int iValueColumn = line.Indent + iColon + 1;
                while (szValue.StartsWith(" "))
                {
                    szValue = szValue.Substring(1);
                    iValueColumn++;
                }
                // The key line is consumed before the value is read, so a nested block, block
                // scalar or continued flow text starts on the next line.
                m_pos++;

                // Nothing or only a comment after the colon means the value comes from the
                // following lines. Block scalars get the key's indentation as the column their
                // text must go past.
                if (szValue.Length == 0 || szValue.StartsWith("#"))
                    map[szKey] = ParseNestedOrEmpty(iIndent, iDepth + 1, false);
                else if (szValue.StartsWith("|") || szValue.StartsWith(">"))
                    map[szKey] = ParseBlockScalar(szValue, iIndent, line);
                else
                    map[szKey] = ParseInlineValue(szValue, line, iValueColumn, iDepth + 1);
            }

            CMinimalYamlNode node = new CMinimalYamlNode(CMinimalYamlKind.Mapping);
            node.SetMapping(map);
            return node;
        }

        /// <summary>
        /// The value of a key or sequence entry with nothing after it: the more indented block that
        /// follows (for a key also a sequence at the key's own indentation), else an empty scalar.
        /// </summary>
        private CMinimalYamlNode ParseNestedOrEmpty(int iParentIndent, int iDepth, bool bInSequence)
        {
            SkipEmpty();
            if (m_pos < m_lines.Count)
            {
                Line next = m_lines[m_pos];
                if (next.Indent > iParentIndent)
                    return ParseBlock(next.Indent, iDepth);
                if (!bInSequence && next.Indent == iParentIndent && IsSequenceEntry(next.Content))
                    return ParseSequence(next.Indent, iDepth);
            }
            // Reached when the next content line is not deeper, or when input ends. The caller's
            // loop then handles that line itself.
            return new CMinimalYamlNode(CMinimalYamlKind.Scalar);
        }

        /// <summary>
        /// Reads the text of a "|" or "&gt;" scalar from the raw lines below its header. The header
        /// allows only an optional "-" or "+" sign and a comment, so an indentation digit such as
        /// "|2" is rejected.
        /// </summary>
        private CMinimalYamlNode ParseBlockScalar(string szHeader, int iParentIndent, Line headerLine)
        {
            bool bFolded = szHeader[0] == '>';
            string szChomp = szHeader.Length > 1 && (szHeader[1] == '-' || szHeader[1] == '+') ? szHeader.Substring(1, 1) : "";
            string szRestOfHeader = szHeader.Substring(1 + szChomp.Length).Trim();
            if (szRestOfHeader.Length > 0 && !szRestOfHeader.StartsWith("#"))
                throw Error("Unsupported block scalar header '" + szHeader + "'.", headerLine.Number, headerLine.Indent + 1);

            List<string> aLines = new List<string>();
            int iBlockIndent = -1;
            while (m_pos < m_lines.Count)
            {
                Line line = m_lines[m_pos];
                string szRaw = m_rawLines[line.Number - 1];
                // Whitespace-only lines become empty lines, even before the block's indentation is
                // known and even when the block ends after them. They are cut off as trailing
                // lines below and matter only for "+".
                if (szRaw.Trim().Length == 0)
                {
                    aLines.Add("");
                    m_pos++;
                    continue;
                }
                // The first non-blank line fixes the block's indentation. A line at or left of the
                // parent's column, or less indented than that first line, ends the text. Deeper
                // lines keep their extra spaces.
                if (line.Indent <= iParentIndent)
                    break;
                if (iBlockIndent < 0)
                    iBlockIndent = line.Indent;
                if (line.Indent < iBlockIndent)
                    break;
                // Taken from the raw text, so a line such as "  # not a comment" inside the block
                // stays part of the value.
                aLines.Add(szRaw.Substring(iBlockIndent));
                m_pos++;
            }

            // Trailing empty lines belong to the chomping, not to the text.
            int iTrailing = 0;
            while (aLines.Count > 0 && aLines[aLines.Count - 1].Length == 0)
            {
                aLines.RemoveAt(aLines.Count - 1);
                iTrailing++;
            }

            // Literal text joins lines with "\n". Folded text joins two adjacent non-empty lines
            // that do not start with a space with one space, and every other pair keeps "\n".
            // Example: folded lines "a", "b", "", "c" give "a b\n\nc".
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < aLines.Count; i++)
            {
                if (i > 0)
                {
                    bool bJoin = bFolded && aLines[i].Length > 0 && aLines[i - 1].Length > 0 && !aLines[i].StartsWith(" ") && !aLines[i - 1].StartsWith(" ");
                    sb.Append(bJoin ? " " : "\n");
                }
                sb.Append(aLines[i]);
            }
            // With no sign, one final "\n" is added when there is text. "-" adds none. "+" also
            // restores the counted trailing empty lines, so "|+" over "x" and two blank lines
            // gives "x\n\n\n".
            if (aLines.Count > 0 && szChomp != "-")
                sb.Append('\n');
            if (szChomp == "+")
                sb.Append(new string('\n', iTrailing));

            CMinimalYamlNode node = new CMinimalYamlNode(CMinimalYamlKind.Scalar);
            node.SetScalar(sb.ToString());
            return node;
        }

        /// <summary>
        /// Index of the colon that ends a mapping key (followed by a space or the line's end),
        /// outside quotes and flow brackets; -1 if the line is no mapping entry.
        /// </summary>
        private int FindMappingColon(string szContent, Line line)
        {
            // A line that starts with "[" or "{" is a flow collection and never a mapping key.
            if (szContent.Length == 0 || szContent[0] == '[' || szContent[0] == '{')
                return -1;

            int i = 0;
            // A quoted key is skipped as a whole, so a colon inside the quotes does not count. An
            // unterminated quote throws from ReadQuoted.
            if (szContent[0] == '"' || szContent[0] == '\'')
            {
                i = SkipQuoted(szContent, 0, line, line.Indent);
                while (i < szContent.Length && szContent[i] == ' ')
                    i++;
                return (i < szContent.Length && szContent[i] == ':' && (i + 1 == szContent.Length || szContent[i + 1] == ' ')) ? i : -1;
            }

            for (; i < szContent.Length; i++)
            {
                char c = szContent[i];
                if (c == '#' && i > 0 && szContent[i - 1] == ' ')
                    return -1;
                if (c == ':' && (i + 1 == szContent.Length || szContent[i + 1] == ' '))
                    return i;
            }
            return -1;
        }

        /// <summary>
        /// Content carries no indentation and the caller trims the end, so a plain key is returned
        /// exactly as written. For a quoted key only the quoted part is read.
        /// </summary>
        private string ParseKey(string szKey, Line line)
        {
            if (szKey.Length == 0)
                throw Error("Empty mapping key.", line.Number, line.Indent + 1);
            if (szKey[0] == '"' || szKey[0] == '\'')
            {
                int iPos = 0;
                return ReadQuoted(szKey, ref iPos, line, line.Indent);
            }
            return szKey;
        }

        /// <summary>
        /// A scalar (plain or quoted) or a flow collection that starts at column iColumn (0-based).
        /// A flow collection may go on over the next lines until its brackets close.
        /// </summary>
        private CMinimalYamlNode ParseInlineValue(string szValue, Line line, int iColumn, int iDepth)
        {
            // The flow text grows by whole following lines, joined with one space, until
            // FlowIsClosed sees the outer bracket close. SkipEmpty skips blank and comment lines.
            // Error columns stay relative to the first line.
            if (szValue[0] == '[' || szValue[0] == '{')
            {
                string szText = szValue;
                while (!FlowIsClosed(szText, line, iColumn))
                {
                    SkipEmpty();
                    if (m_pos >= m_lines.Count)
                        throw Error("Unterminated flow collection.", line.Number, iColumn + 1);
                    szText += " " + m_lines[m_pos].Content;
                    m_pos++;
                }
                int iPos = 0;
                CMinimalYamlNode node = ParseFlowNode(szText, ref iPos, line, iColumn, iDepth);
                SkipSpaces(szText, ref iPos);
                // After the collection, the joined text may only contain spaces and a comment.
                if (iPos < szText.Length && szText[iPos] != '#')
                    throw Error("Unexpected text after a flow collection.", line.Number, iColumn + iPos + 1);
                return node;
            }

            CMinimalYamlNode scalar = new CMinimalYamlNode(CMinimalYamlKind.Scalar);
            if (szValue[0] == '"' || szValue[0] == '\'')
            {
                int iPos = 0;
                string szText = szValue;
                // A quoted scalar may go on over several lines; line breaks fold to spaces.
                while (true)
                {
                    // Each attempt rereads the whole accumulated text from its start. A failure is
                    // retried only while the quote is still open and the next line has content, so
                    // a bad escape or a blank line rethrows the original error.
                    try
                    {
                        iPos = 0;
                        scalar.SetScalar(ReadQuoted(szText, ref iPos, line, iColumn));
                        break;
                    }
                    catch (CMinimalYamlException)
                    {
                        if (m_pos >= m_lines.Count || m_lines[m_pos].Content == null || !QuoteIsOpen(szText))
                            throw;
                        // The continuation line loses its indentation, so "\"first" followed by "
                        // second\"" reads as "first second".
                        szText += " " + m_lines[m_pos].Content.Trim();
                        m_pos++;
                    }
                }
                SkipSpaces(szText, ref iPos);
                if (iPos < szText.Length && szText[iPos] != '#')
                    throw Error("Unexpected text after a quoted scalar.", line.Number, iColumn + iPos + 1);
                return scalar;
            }

            // A " #" comment is cut off, then PlainScalar trims the text and maps the null words
            // to the empty value.
            scalar.SetScalar(PlainScalar(StripComment(szValue)));
            return scalar;
        }

        /// <summary>
        /// szText starts with a quote character. Returns true when no matching close follows: in
        /// double quotes a backslash skips the next character, and in single quotes a doubled '' is
        /// not a close. "'it''s" is open; "'it''s'" is closed.
        /// </summary>
        private static bool QuoteIsOpen(string szText)
        {
            char q = szText[0];
            for (int i = 1; i < szText.Length; i++)
            {
                if (q == '"' && szText[i] == '\\') { i++; continue; }
                if (szText[i] == q)
                {
                    if (q == '\'' && i + 1 < szText.Length && szText[i + 1] == '\'') { i++; continue; }
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// The scan starts at index 1 because callers never pass text that begins with "#". A "#"
        /// counts only after a space or tab, so "a#b" is kept whole.
        /// </summary>
        private static string StripComment(string szValue)
        {
            for (int i = 1; i < szValue.Length; i++)
            {
                if (szValue[i] == '#' && (szValue[i - 1] == ' ' || szValue[i - 1] == '\t'))
                    return szValue.Substring(0, i);
            }
            return szValue;
        }

        /// <summary>
        /// A plain scalar is its trimmed text; "~" and "null" are the empty value.
        /// </summary>
        private static string PlainScalar(string szValue)
        {
            szValue = szValue.Trim();
            if (szValue == "~" || szValue == "null" || szValue == "Null" || szValue == "NULL")
                return string.Empty;
            return szValue;
        }

        /// <summary>
        /// Tracks bracket depth and ignores brackets inside quotes. Returns false while a quote or
        /// the outer bracket is still open, so the caller appends another line. Text after the
        /// closing bracket is left for the caller to check.
        /// </summary>
        private bool FlowIsClosed(string szText, Line line, int iColumn)
        {
            int iLevel = 0;
            for (int i = 0; i < szText.Length; i++)
            {
                char c = szText[i];
                if (c == '"' || c == '\'')
                {
                    if (QuoteIsOpen(szText.Substring(i)))
                        return false;
                    // SkipQuoted returns the index after the closing quote; one is subtracted
                    // because the for loop adds it back.
                    i = SkipQuoted(szText, i, line, iColumn) - 1;
                }
                else if (c == '[' || c == '{')
                    iLevel++;
                else if (c == ']' || c == '}')
                {
                    iLevel--;
                    if (iLevel == 0)
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Parses one flow value at iPos and leaves iPos just after it. A bracket opens a
        /// collection whose items are parsed recursively at iDepth + 1; anything else is a scalar.
        /// </summary>
        private CMinimalYamlNode ParseFlowNode(string szText, ref int iPos, Line line, int iColumn, int iDepth)
        {
            SkipSpaces(szText, ref iPos);
            if (iPos >= szText.Length)
                throw Error("Missing value in a flow collection.", line.Number, iColumn + iPos + 1);

            char c = szText[iPos];
            if (c == '[' || c == '{')
            {
                // Same limit as CheckDepth, applied here because flow levels never pass through
                // ParseSequence or ParseMapping.
                if (iDepth > m_maxDepth)
                    throw Error("Nesting depth exceeds the maximum of " + m_maxDepth.ToString() + ".", line.Number, iColumn + iPos + 1);

                bool bMapping = c == '{';
                char cClose = bMapping ? '}' : ']';
                iPos++;
                Dictionary<string, CMinimalYamlNode> map = new Dictionary<string, CMinimalYamlNode>(StringComparer.Ordinal);
                List<CMinimalYamlNode> items = new List<CMinimalYamlNode>();

                SkipSpaces(szText, ref iPos);
                while (iPos < szText.Length && szText[iPos] != cClose)
                {
                    if (bMapping)
                    {
                        int iKeyColumn = iColumn + iPos + 1;
                        string szKey = ReadFlowScalar(szText, ref iPos, line, iColumn, true);
                        SkipSpaces(szText, ref iPos);
                        CMinimalYamlNode value;
                        // In "{a}" or "{a, b: 1}", a gets the empty scalar. So does "{a: }",
                        // because a "," or "}" right after the colon means there is no value.
                        if (iPos < szText.Length && szText[iPos] == ':')
                        {
                            iPos++;
                            SkipSpaces(szText, ref iPos);
                            if (iPos < szText.Length && (szText[iPos] == ',' || szText[iPos] == '}'))
                                value = new CMinimalYamlNode(CMinimalYamlKind.Scalar);
                            else
                                value = ParseFlowNode(szText, ref iPos, line, iColumn, iDepth + 1);
                        }
                        else
                            value = new CMinimalYamlNode(CMinimalYamlKind.Scalar);
                        if (map.ContainsKey(szKey))
                            throw Error("Duplicate mapping key '" + szKey + "'.", line.Number, iKeyColumn);
                        map[szKey] = value;
                    }
                    else
                        items.Add(ParseFlowNode(szText, ref iPos, line, iColumn, iDepth + 1));

                    SkipSpaces(szText, ref iPos);
                    // A comma may be followed by the closing bracket, so "[a, b,]" has two items.
                    // "[a,,b]" has three, with an empty middle one, because the scalar reader
                    // stops at once on the second comma.
                    if (iPos < szText.Length && szText[iPos] == ',')
                    {
                        iPos++;
                        SkipSpaces(szText, ref iPos);
                    }
                    else if (iPos < szText.Length && szText[iPos] != cClose)
                        throw Error("Expected ',' or '" + cClose + "' in a flow collection.", line.Number, iColumn + iPos + 1);
                }
                if (iPos >= szText.Length)
                    throw Error("Unterminated flow collection.", line.Number, iColumn + 1);
                iPos++;

                CMinimalYamlNode node = new CMinimalYamlNode(bMapping ? CMinimalYamlKind.Mapping : CMinimalYamlKind.Sequence);
                if (bMapping)
                    node.SetMapping(map);
                else
                    node.SetSequence(items);
                return node;
            }

            CMinimalYamlNode scalar = new CMinimalYamlNode(CMinimalYamlKind.Scalar);
            scalar.SetScalar(ReadFlowScalar(szText, ref iPos, line, iColumn, false));
            return scalar;
        }

        private string ReadFlowScalar(string szText, ref int iPos, Line line, int iColumn, bool bKey)
        {
            if (szText[iPos] == '"' || szText[iPos] == '\'')
                return ReadQuoted(szText, ref iPos, line, iColumn);

            int iStart = iPos;
            while (iPos < szText.Length)
            {
                char c = szText[iPos];
                if (c == ',' || c == ']' || c == '}' || c == '[' || c == '{')
                    break;
                if (bKey && c == ':' && (iPos + 1 == szText.Length || szText[iPos + 1] == ' ' || szText[iPos + 1] == ',' || szText[iPos + 1] == '}'))
                    break;
                iPos++;
            }
            return PlainScalar(szText.Substring(iStart, iPos - iStart));
        }

        /// <summary>
        /// Only the space character is skipped; tabs are not.
        /// </summary>
        private static void SkipSpaces(string szText, ref int iPos)
        {
            while (iPos < szText.Length && szText[iPos] == ' ')
                iPos++;
        }

        /// <summary>
        /// Decodes and discards the quoted text just to learn where it ends, so it throws in the
        /// same cases as ReadQuoted.
        /// </summary>
        private int SkipQuoted(string szText, int iPos, Line line, int iColumn)
        {
            ReadQuoted(szText, ref iPos, line, iColumn);
            return iPos;
        }

        /// <summary>
        /// Reads a single or double quoted scalar starting at iPos; iPos ends after the closing quote.
        /// </summary>
        private string ReadQuoted(string szText, ref int iPos, Line line, int iColumn)
        {
            // In single quotes only '' is special and gives one quote; in double quotes a
            // backslash starts an escape. iStart is kept so that an unterminated string is
            // reported at its opening quote.
            int iStart = iPos;
            char q = szText[iPos++];
            StringBuilder sb = new StringBuilder();
            while (iPos < szText.Length)
            {
                char c = szText[iPos++];
                if (c == q)
                {
                    if (q == '\'' && iPos < szText.Length && szText[iPos] == '\'')
                    {
                        sb.Append('\'');
                        iPos++;
                        continue;
                    }
                    return sb.ToString();
                }
                if (q == '"' && c == '\\')
                {
                    // A backslash as the last character ends the loop as an unterminated string,
                    // which also lets ParseInlineValue join the next line.
                    if (iPos >= szText.Length)
                        break;
                    char e = szText[iPos++];
                    switch (e)
                    {
                        case 'n': sb.Append('\n'); break;
                        case 'r': sb.Append('\r'); break;
                        case 't': sb.Append('\t'); break;
                        case '0': sb.Append('\0'); break;
                        case 'a': sb.Append('\a'); break;
                        case 'b': sb.Append('\b'); break;
                        case 'e': sb.Append('\x1b'); break;
                        case 'f': sb.Append('\f'); break;
                        case 'v': sb.Append('\v'); break;
                        case ' ': sb.Append(' '); break;
                        case '/': sb.Append('/'); break;
                        case '"': sb.Append('"'); break;
                        case '\\': sb.Append('\\'); break;
                        case 'x':
                        case 'u':
                            int iLen = e == 'x' ? 2 : 4;
                            int iCode;
                            if (iPos + iLen > szText.Length || !int.TryParse(szText.Substring(iPos, iLen), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out iCode))
                                throw Error("Invalid escape sequence in a quoted scalar.", line.Number, iColumn + iPos + 1);
                            sb.Append((char)iCode);
                            iPos += iLen;
                            break;
                        // Any other escape, such as \U or \q, is an error and is not kept as text.
                        default:
                            throw Error("Invalid escape sequence '\\" + e + "' in a quoted scalar.", line.Number, iColumn + iPos);
                    }
                    continue;
                }
                sb.Append(c);
            }
            throw Error("Unterminated quoted scalar.", line.Number, iColumn + iStart + 1);
        }
    }

    /// <summary>
    /// Writes CMinimalYamlNodes as block YAML with two spaces per level; empty collections as {}
    /// and [], scalars quoted where plain text would read back differently.
    /// </summary>
    public static class CMinimalYamlEmitter
    {
        /// <summary>
        /// Appends the header lines as "# " comments.
        /// </summary>
        public static void AppendCommentHeader(StringBuilder sb, IEnumerable<string> aHeaderLines)
        {
            // A null header list writes nothing, and a null entry writes a bare "# " line. Each
            // entry is split at "\n" into separate lines, and parts that already start with "#"
            // are written unchanged.
            if (aHeaderLines == null)
                return;
            foreach (string szLine in aHeaderLines)
            {
                foreach (string szPart in (szLine ?? "").Replace("\r\n", "\n").Split('\n'))
                    sb.Append(szPart.StartsWith("#") ? szPart : "# " + szPart).Append('\n');
            }
        }

        /// <summary>
        /// A scalar root becomes one line, an empty collection becomes "{}" or "[]", and anything
        /// else becomes block text from column 0. Each form ends with "\n". An empty scalar root is
        /// written as "\"\"", because an empty document reads back as an empty mapping.
        /// </summary>
        public static string EmitDocument(CMinimalYamlNode root)
        {
            StringBuilder sb = new StringBuilder();
            if (root.IsScalar)
                sb.Append(FormatScalar(root.GetScalar())).Append('\n');
            else if (IsEmptyCollection(root))
                sb.Append(root.IsMapping ? "{}" : "[]").Append('\n');
            else
                EmitCollection(sb, root, 0);
            return sb.ToString();
        }

        /// <summary>
        /// Scalars are never empty collections. A sequence is tested by starting to enumerate it,
        /// since the node exposes no count.
        /// </summary>
        private static bool IsEmptyCollection(CMinimalYamlNode node)
        {
            if (node.IsMapping)
                return node.MappingProperties == null || node.MappingProperties.Count == 0;
            if (node.IsSequence)
            {
                foreach (CMinimalYamlNode item in node.EnumerateSequence())
                    return false;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Writes a non-empty mapping or sequence whose lines start at iIndent. The first line's
        /// indentation is already written when bFirstLineIndented (after "- ").
        /// </summary>
        private static void EmitCollection(StringBuilder sb, CMinimalYamlNode node, int iIndent, bool bFirstLineIndented = false)
        {
            bool bFirst = true;
            if (node.IsMapping)
            {
                foreach (KeyValuePair<string, CMinimalYamlNode> entry in node.MappingProperties)
                {
                    if (!(bFirst && bFirstLineIndented))
                        sb.Append(' ', iIndent);
                    bFirst = false;
                    // Keys go through FormatScalar too, so a key such as "a: b" or "" is double
                    // quoted, and FindMappingColon and ParseKey read it back.
                    sb.Append(FormatScalar(entry.Key)).Append(':');
                    EmitValue(sb, entry.Value, iIndent + 2);
                }
            }
            else
            {
                foreach (CMinimalYamlNode item in node.EnumerateSequence())
                {
                    if (!(bFirst && bFirstLineIndented))
                        sb.Append(' ', iIndent);
                    bFirst = false;
                    sb.Append('-');
                    // Scalars and empty collections follow the dash on the same line. A non-empty
                    // collection starts after "- " and continues at iIndent + 2, where
                    // ParseSequence places the rewritten entry line; {a: 1, b: 2} as an item gives
                    // "- a: 1" and "  b: 2".
                    if (item.IsScalar || IsEmptyCollection(item))
                        EmitValue(sb, item, iIndent + 2);
                    else
                    {
                        sb.Append(' ');
                        EmitCollection(sb, item, iIndent + 2, true);
                    }
                }
            }
        }

        /// <summary>
        /// Writes what follows "key:" or "-": " scalar", " {}", " []" or a new line and the nested block.
        /// </summary>
        private static void EmitValue(StringBuilder sb, CMinimalYamlNode value, int iChildIndent)
        {
            // A null value is written as "\"\"". A non-empty collection starts on the next line,
            // two columns deeper, which ParseNestedOrEmpty reads as the value of the key or dash.
            if (value == null || value.IsScalar)
                sb.Append(' ').Append(FormatScalar(value == null ? "" : value.GetScalar())).Append('\n');
            else if (IsEmptyCollection(value))
                sb.Append(value.IsMapping ? " {}" : " []").Append('\n');
            else
            {
                sb.Append('\n');
                EmitCollection(sb, value, iChildIndent);
            }
        }

        /// <summary>
        /// Plain when the text reads back unchanged, else double quoted with escapes.
        /// </summary>
        private static string FormatScalar(string szValue)
        {
            if (szValue == null)
                szValue = "";
            if (NeedsQuotes(szValue))
            {
                StringBuilder sb = new StringBuilder("\"");
                foreach (char c in szValue)
                {
                    switch (c)
                    {
                        case '"': sb.Append("\\\""); break;
                        case '\\': sb.Append("\\\\"); break;
                        case '\n': sb.Append("\\n"); break;
                        case '\r': sb.Append("\\r"); break;
                        case '\t': sb.Append("\\t"); break;
                        default:
                            if (c < 0x20 || c == 0x7f || c == '\u2028' || c == '\u2029' || c == '\uFEFF')
                                sb.Append("\\u").Append(((int)c).ToString("X4"));
                            else
                                sb.Append(c);
                            break;
                    }
                }
                return sb.Append('"').ToString();
            }
            return szValue;
        }

        /// <summary>
        /// Quotes text that could read back differently: PlainScalar trims surrounding whitespace,
        /// ~ and null words become "", a leading bracket or quote starts a flow collection or
        /// quoted scalar, and ": ", a final ":" or " #" could make a key or a comment.
        /// </summary>
        private static bool NeedsQuotes(string szValue)
        {
            if (szValue.Length == 0 || szValue.Trim() != szValue)
                return true;
            if (szValue == "~" || string.Equals(szValue, "null", StringComparison.OrdinalIgnoreCase))
                return true;
            // "-", "?" and ":" start a plain scalar only when a non-space follows ("-1").
            if ("-?:".IndexOf(szValue[0]) >= 0 && (szValue.Length == 1 || szValue[1] == ' ' || szValue.StartsWith("---")))
                return true;
            // Other YAML indicator characters at the start are quoted as well, as is a leading
            // "..." that would end the input at column 0.
            if (",[]{}#&*!|>'\"%@`".IndexOf(szValue[0]) >= 0 || szValue.StartsWith("..."))
                return true;
            if (szValue.EndsWith(":") || szValue.Contains(": ") || szValue.Contains(" #"))
                return true;
            // Control characters, DEL and U+2028, U+2029 and U+FEFF force quoting, so they come
            // out as escapes rather than raw characters.
            foreach (char c in szValue)
            {
                if (c < 0x20 || c == 0x7f || c == '\u2028' || c == '\u2029' || c == '\uFEFF')
                    return true;
            }
            return false;
        }
    }
}
