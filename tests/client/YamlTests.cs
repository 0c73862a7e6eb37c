// Tests of the YAML reader's own library (CMinimalYaml*): what the emitter writes parses back to
// the same tree (quoting included), hand-written YAML (BOM, comments, flow and block forms), the
// nesting limit and the line/column of errors.
using System.Collections.Generic;
using System.Linq;
using System.Text;
using telvizo.configuration.client;
using Xunit;

namespace tests
{
    public class YamlTests
    {
        /// <summary>
        /// Scalar and Seq build one node of each kind, so tests can write expected trees inline
        /// without parsing anything.
        /// </summary>
        private static CMinimalYamlNode Scalar(string s) { CMinimalYamlNode n = new CMinimalYamlNode(CMinimalYamlKind.Scalar); n.SetScalar(s); return n; }
        private static CMinimalYamlNode Seq(params CMinimalYamlNode[] a) { CMinimalYamlNode n = new CMinimalYamlNode(CMinimalYamlKind.Sequence); n.SetSequence(a); return n; }
        /// <summary>
        /// Takes alternating key and node arguments, so Map("a", x, "b", y) gives {a: x, b: y}; a
        /// repeated key keeps the later node, and an odd argument count throws
        /// IndexOutOfRangeException on the missing value.
        /// </summary>
        private static CMinimalYamlNode Map(params object[] kv)
        {
            Dictionary<string, CMinimalYamlNode> d = new Dictionary<string, CMinimalYamlNode>();
            for (int i = 0; i < kv.Length; i += 2) d[(string)kv[i]] = (CMinimalYamlNode)kv[i + 1];
            CMinimalYamlNode n = new CMinimalYamlNode(CMinimalYamlKind.Mapping);
            n.SetMapping(d);
            return n;
        }

        /// <summary>A canonical text of a tree: kinds, keys in order, scalars escaped.</summary>
        private static string Dump(CMinimalYamlNode n)
        {
            // Backslashes are doubled before newlines and quotes are escaped, so the added escapes
            // are not doubled again; It's becomes 'It\'s'.
            if (n.IsScalar) return "'" + n.GetScalar().Replace("\\", "\\\\").Replace("\n", "\\n").Replace("'", "\\'") + "'";
            if (n.IsSequence) return "[" + string.Join(",", n.EnumerateSequence().Select(Dump)) + "]";
            // Keys are dumped as scalars in MappingProperties order, so equal dumps also prove
            // keys kept their order and their quoting.
            return "{" + string.Join(",", n.MappingProperties.Select(kv => Dump(Scalar(kv.Key)) + ":" + Dump(kv.Value))) + "}";
        }

        private static CMinimalYamlNode Parse(string szText, int nMaxDepth = 64)
        {
            // The bytes carry no byte order mark, and "test.yaml" is the name that error messages
            // are expected to start with.
            return CMinimalYamlParser.Parse(Encoding.UTF8.GetBytes(szText), "test.yaml", nMaxDepth);
        }

        [Fact]
        public void EmittedDocumentParsesBackToTheSameTreeWithSpecialStringsQuoted()
        {
            // Leading or trailing spaces, indicator characters, reserved words, document markers,
            // CRLF and a control character each have special meaning in plain YAML, so the emitter
            // must quote them to round trip.
            string[] aTricky = { "", " lead", "trail ", "a: b", "#x", "x #y", "multi\nline\n", "tab\there", "quote\"d", "back\\slash",
                "-", "- item", "-1", "~", "null", "true", "[x]", "{y}", "'s'", "|", ">", "%p", "@a", "*r", "&a", "!t", "?", ":", "ünï €",
                "key:with:colons", "trailing:", "C:\\temp\\x.log", "---", "...", "a,b", "x\r\ny", "\u0001ctl" };
            Dictionary<string, CMinimalYamlNode> d = new Dictionary<string, CMinimalYamlNode>();
            for (int i = 0; i < aTricky.Length; i++) d[aTricky[i]] = Scalar(aTricky[aTricky.Length - 1 - i]);
            CMinimalYamlNode tricky = new CMinimalYamlNode(CMinimalYamlKind.Mapping);
            tricky.SetMapping(d);

            // The tree mixes sequences of mappings, empty collections, a sequence inside a
            // sequence and "-5", which looks like a block sequence item.
            CMinimalYamlNode root = Map(
                "general", Seq(Map("name", Scalar("License"), "settings", Map("szLicensee", Scalar("A: B # C"), "nLicenseKey1", Scalar("0")))),
                "empties", Map("map", Map(), "seq", Seq(), "str", Scalar("")),
                "nested", Seq(Seq(Scalar("a"), Seq()), Map("k", Seq(Map("x", Map("y", Scalar("z"))))), Map(), Scalar("-5")),
                "tricky", tricky,
                "rulesets", Seq(aTricky.Select(Scalar).ToArray()));

            StringBuilder sb = new StringBuilder();
            // The header lines become "# " comment lines ahead of the document, as the next
            // assertion checks.
            CMinimalYamlEmitter.AppendCommentHeader(sb, new[] { "Telvizo Client configuration", "Version: 1.0" });
            sb.Append(CMinimalYamlEmitter.EmitDocument(root));
            string szText = sb.ToString();

            Assert.StartsWith("# Telvizo Client configuration\n# Version: 1.0\n", szText);
            Assert.Contains("map: {}", szText);
            Assert.Contains("seq: []", szText);
            // "0" is written unquoted, yet the round trip below still reads it back as the string
            // '0', because scalars stay untyped.
            Assert.Contains("nLicenseKey1: 0", szText);
            Assert.Equal(Dump(root), Dump(Parse(szText)));
            // Saved files start with a byte order mark.
            byte[] aBom = new UTF8Encoding(true).GetPreamble().Concat(Encoding.UTF8.GetBytes(szText)).ToArray();
            // With the byte order mark in front and the default nesting limit, the parser must
            // still return the same tree.
            Assert.Equal(Dump(root), Dump(CMinimalYamlParser.Parse(aBom, "bom.yaml")));
        }

        [Fact]
        public void HandWrittenYamlWithCommentsFlowAndBlockForms()
        {
            // The text begins with a byte order mark, a %YAML directive and a --- marker. Block
            // sequences sit at their parent key's indentation, and the "..." marker ends the
            // document before the last line.
            string szText = "\uFEFF%YAML 1.2\n---\n# comment\ninputs: {}   # none yet\nrulesets: []\n"
                + "general:\n  Server: { Port: 514, Hosts: [a, 'b c', \"d\\x41e\"], Empty: {} }\n"
                + "  License:\n    szLicensee: 'It''s me'   # quoted\n    nKey: ~\n"
                + "list:\n- name: one\n  items:\n    - x\n    -\n      deep: true\n- - inner\n  - inner2\n"
                + "literal: |\n  line 1\n\n  line 2\nfolded: >-\n  a\n  b\nafter: done\n...\nignored: after end\n";
            CMinimalYamlNode root = Parse(szText);

            // Keys come back in file order, and nothing after "..." is read.
            Assert.Equal(new[] { "inputs", "rulesets", "general", "list", "literal", "folded", "after" }, root.MappingProperties.Keys.ToArray());
            Assert.Equal("{}", Dump(root.MappingProperties["inputs"]));
            Assert.Equal("[]", Dump(root.MappingProperties["rulesets"]));
            // Flow forms nest inside block ones. ~ reads as an empty string, '' inside single
            // quotes is one quote, and \x41 in double quotes is A. Numbers stay strings.
            Assert.Equal("{'Server':{'Port':'514','Hosts':['a','b c','dAe'],'Empty':{}},'License':{'szLicensee':'It\\'s me','nKey':''}}",
                Dump(root.MappingProperties["general"]));
            // A bare "-" followed by deeper lines holds a mapping, and "- - inner" opens a
            // sequence inside a sequence.
            Assert.Equal("[{'name':'one','items':['x',{'deep':'true'}]},['inner','inner2']]", Dump(root.MappingProperties["list"]));
            // The literal block keeps its blank line and one trailing newline.
            Assert.Equal("line 1\n\nline 2\n", root.MappingProperties["literal"].GetScalar());
            // The >- folded block joins lines with a space and strips the final newline.
            Assert.Equal("a b", root.MappingProperties["folded"].GetScalar());
            Assert.Equal("done", root.MappingProperties["after"].GetScalar());
            CMinimalYamlNode found;
            Assert.True(root.TryGetProperty("after", out found));
            Assert.False(root.TryGetProperty("ignored", out found));
        }

        [Fact]
        public void NestingDeeperThanTheLimitThrowsWithItsLine()
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < 5; i++) sb.Append(new string(' ', i * 2)).Append("k").Append(i).Append(":\n");
            sb.Append(new string(' ', 10)).Append("leaf: x\n");
            // Six nested mappings: a limit of 6 reads them, 5 does not.
            Assert.Equal("x", Parse(sb.ToString(), 6).MappingProperties["k0"].MappingProperties["k1"].MappingProperties["k2"]
                .MappingProperties["k3"].MappingProperties["k4"].MappingProperties["leaf"].GetScalar());
            CMinimalYamlException ex = Assert.Throws<CMinimalYamlException>(() => Parse(sb.ToString(), 5));
            Assert.Equal(6, ex.Line);
            Assert.Equal(11, ex.Column);
            // Seventy nested flow sequences exceed the default limit of 64 on the line where they
            // start.
            ex = Assert.Throws<CMinimalYamlException>(() => Parse("a: " + new string('[', 70) + new string(']', 70)));
            Assert.Equal(1, ex.Line);
        }

        /// <summary>
        /// Each row gives the text and the 1-based line and column where the error must be
        /// reported.
        /// </summary>
        [Theory]
        [InlineData("a: 1\n\tb: 2\n", 2, 1)]                 // tab indentation
        [InlineData("a:\n  b: 1\n c: 2\n", 3, 2)]              // indentation of no open block
        [InlineData("a: 1\nb: \"open\nc: 2\n", 2, 4)]          // unterminated quote
        [InlineData("a: 1\nb: 2\na: 3\n", 3, 1)]               // duplicate key
        [InlineData("a: [1, 2\n", 1, 4)]                       // unterminated flow collection
        [InlineData("a: \"bad \\q escape\"\n", 1, 10)]         // unknown escape
        [InlineData("- a\nb: 1\n", 2, 1)]                      // mapping after a top level sequence
        public void SyntaxErrorsCarryFileLineAndColumn(string szText, int nLine, int nColumn)
        {
            CMinimalYamlException ex = Assert.Throws<CMinimalYamlException>(() => Parse(szText));
            Assert.Equal(nLine, ex.Line);
            Assert.Equal(nColumn, ex.Column);
            // The message starts with file(line,column): so that editors and build tools can jump
            // to the error.
            Assert.StartsWith("test.yaml(" + nLine + "," + nColumn + "): ", ex.Message);
        }
    }
}
