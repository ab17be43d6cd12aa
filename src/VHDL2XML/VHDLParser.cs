using System.Collections.Generic;
using System.Globalization;
using System.Text;
using Antlr.Runtime;

namespace VHDL2XML
{
    /// <summary>
    /// Hand-written recursive-descent parser for the structural subset of VHDL: entities with their
    /// ports, architectures with their signals, instances and concurrent signal assignments.
    /// Packages, configurations, generics and behaviour (processes, blocks, generates,
    /// subprograms) are skipped with correct nesting. Names and keywords are lower case;
    /// expressions are kept in the value format (tokens joined by single spaces, one space before
    /// and after). Syntax errors throw RecognitionException at the offending token.
    /// </summary>
    class VHDLParser
    {
        private enum TokenKind { Identifier, Keyword, Number, Character, String, BitString, Delimiter, End }

        /// <summary>
        /// A token at its 1-based line and 0-based column; identifiers and keywords are lower case.
        /// </summary>
        private class Token
        {
            public TokenKind Kind;
            public string Text = "";
            public int Line, Column;
        }

        private static readonly string[] LongDelimiters = { "=>", "<=", ":=", "/=", ">=", "**", "<>" };
        private const string SingleDelimiters = "&'()*+,-./:;<=>|";

        /// <summary>
        /// The reserved words of VHDL-93 and "protected"; none of them is accepted as a name.
        /// </summary>
        private static readonly HashSet<string> Keywords = new HashSet<string>((
            "abs access after alias all and architecture array assert attribute begin block body buffer bus " +
            "case component configuration constant disconnect downto else elsif end entity exit file for " +
            "function generate generic group guarded if impure in inertial inout is label library linkage " +
            "literal loop map mod nand new next nor not null of on open or others out package port postponed " +
            "procedure process protected pure range record register reject rem report return rol ror select " +
            "severity signal shared sla sll sra srl subtype then to transport type unaffected units until use " +
            "variable wait when while with xnor xor").Split(' '));

        /// <summary>
        /// Reserved words that may occur in an expression, waveform or range; any other one ends it.
        /// </summary>
        private static readonly HashSet<string> ExpressionKeywords = new HashSet<string>((
            "abs and or nand nor xor xnor not mod rem sll srl sla sra rol ror others open null new all " +
            "after when else transport inertial reject guarded unaffected to downto range").Split(' '));

        /// <summary>
        /// Binary operators; an expression neither begins nor ends with one. "not", "abs", "+" and
        /// "-" may begin it but not end it either.
        /// </summary>
        private static readonly HashSet<string> BinaryOperators = new HashSet<string>((
            "and or nand nor xor xnor mod rem sll srl sla sra rol ror = /= < <= > >= & * / **").Split(' '));

        /// <summary>
        /// Reserved words that start a declaration, to find the declarative part of a generate.
        /// </summary>
        private static readonly HashSet<string> DeclarationKeywords = new HashSet<string>((
            "signal constant variable shared file type subtype component function procedure pure impure " +
            "attribute alias use for disconnect group").Split(' '));

        private readonly string _text;
        private readonly string _library;
        private List<Token> _tokens;
        private int _pos;

        public VHDLParser(string text, string library)
        {
            _text = text ?? "";
            _library = library;
        }

        /// <summary>
        /// Appends the entities and architectures of the text, in source order.
        /// </summary>
        public void Parse(List<EntityUnit> entities, List<ArchitectureUnit> architectures)
        {
            Tokenize();
            _pos = 0;
            while (!AtEnd())
            {
                if (Accept("library") || Accept("use"))
                    ParseContextClause();
                else if (Is("entity"))
                    entities.Add(ParseEntity());
                else if (Is("architecture"))
                    architectures.Add(ParseArchitecture());
                else if (Is("package", "configuration"))
                    SkipPackageOrConfiguration();
                else
                    throw Expected("'entity', 'architecture', 'package', 'configuration', 'library' or 'use'");
            }
        }

        /// <summary>
        /// Splits the text into tokens, skipping white space and comments; the last token is End.
        /// </summary>
        private void Tokenize()
        {
            _tokens = new List<Token>();
            int i = 0, line = 1, lineStart = 0;
            while (true)
            {
                while (i < _text.Length && (char.IsWhiteSpace(_text[i]) || _text[i] == '-' && i + 1 < _text.Length && _text[i + 1] == '-'))
                {
                    if (_text[i] == '\n')
                    {
                        line++;
                        lineStart = i + 1;
                    }
                    if (_text[i] == '-')
                    {
                        // A comment runs up to the newline, which is counted next.
                        int end = _text.IndexOf('\n', i);
                        i = end < 0 ? _text.Length : end;
                    }
                    else
                        i++;
                }
                Token last = _tokens.Count > 0 ? _tokens[_tokens.Count - 1] : new Token { Kind = TokenKind.End };
                var token = new Token { Kind = TokenKind.Delimiter, Line = line, Column = i - lineStart };
                _tokens.Add(token);
                if (i >= _text.Length)
                {
                    token.Kind = TokenKind.End;
                    return;
                }
                char c = _text[i];
                int start = i;
                if (char.IsLetter(c))
                {
                    i = SkipWhile(i, ch => char.IsLetterOrDigit(ch) || ch == '_');
                    token.Text = _text.Substring(start, i - start).ToLowerInvariant();
                    token.Kind = Keywords.Contains(token.Text) ? TokenKind.Keyword : TokenKind.Identifier;
                    // A bit-string literal: the base letter directly followed by a string.
                    if ((token.Text == "b" || token.Text == "o" || token.Text == "x") && i < _text.Length && _text[i] == '"')
                    {
                        i = ScanString(i, token);
                        token.Kind = TokenKind.BitString;
                        token.Text += _text.Substring(start + 1, i - start - 1);
                    }
                }
                else if (char.IsDigit(c))
                {
                    token.Kind = TokenKind.Number;
                    i = ScanNumber(i, token);
                }
                else if (c == '"')
                {
                    token.Kind = TokenKind.String;
                    i = ScanString(i, token);
                }
                // A tick after a name or ')' is an attribute tick ("clk'event"), not a character literal.
                else if (c == '\'' && i + 2 < _text.Length && _text[i + 2] == '\'' && last.Kind != TokenKind.Identifier && last.Text != ")")
                {
                    token.Kind = TokenKind.Character;
                    i += 3;
                }
                else if (i + 1 < _text.Length && System.Array.IndexOf(LongDelimiters, _text.Substring(i, 2)) >= 0)
                    i += 2;
                else if (SingleDelimiters.IndexOf(c) >= 0)
                    i++;
                else
                    throw Error(token, "unexpected character '" + c + "'");
                if (token.Text == "")
                    token.Text = _text.Substring(start, i - start);
            }
        }

        // Returns the end of the string literal starting at start; "" inside it is a quote.
        private int ScanString(int start, Token token)
        {
            int i = start + 1;
            while (true)
            {
                if (i >= _text.Length || _text[i] == '\n')
                    throw Error(token, "unterminated string");
                if (_text[i] == '"' && (i + 1 >= _text.Length || _text[i + 1] != '"'))
                    return i + 1;
                i += _text[i] == '"' ? 2 : 1;
            }
        }

        /// <summary>
        /// Returns the end of the number starting at start: "10", "1_000", "1.5", "1e3", "16#FF#".
        /// </summary>
        private int ScanNumber(int start, Token token)
        {
            System.Func<char, bool> digit = ch => char.IsDigit(ch) || ch == '_';
            int i = SkipWhile(start, digit);
            if (i < _text.Length && _text[i] == '#')
            {
                i = SkipWhile(i + 1, ch => char.IsLetterOrDigit(ch) || ch == '_' || ch == '.');
                if (i >= _text.Length || _text[i] != '#')
                    throw Error(token, "unterminated based literal");
                i++;
            }
            else if (i + 1 < _text.Length && _text[i] == '.' && char.IsDigit(_text[i + 1]))
                i = SkipWhile(i + 1, digit);
            // An exponent only when digits, after an optional sign, follow the 'e'.
            if (i + 1 < _text.Length && (_text[i] == 'e' || _text[i] == 'E'))
            {
                int j = _text[i + 1] == '+' || _text[i + 1] == '-' ? i + 2 : i + 1;
                if (j < _text.Length && char.IsDigit(_text[j]))
                    i = SkipWhile(j, digit);
            }
            return i;
        }

        private int SkipWhile(int i, System.Func<char, bool> accept)
        {
            while (i < _text.Length && accept(_text[i]))
                i++;
            return i;
        }

        private Token Peek(int ahead = 0)
        {
            return _tokens[System.Math.Min(_pos + ahead, _tokens.Count - 1)];
        }

        /// <summary>
        /// Consumes the current token; the end-of-file token is never passed.
        /// </summary>
        private Token Next()
        {
            return _tokens[_pos < _tokens.Count - 1 ? _pos++ : _pos];
        }

        private bool Is(params string[] texts)
        {
            return System.Array.IndexOf(texts, Peek().Text) >= 0;
        }

        private bool AtEnd()
        {
            return Peek().Kind == TokenKind.End;
        }

        private bool Accept(string text)
        {
            if (!Is(text))
                return false;
            Next();
            return true;
        }

        private Token Expect(string text)
        {
            if (!Is(text))
                throw Expected("'" + text + "'");
            return Next();
        }

        private Token ExpectIdentifier()
        {
            if (Peek().Kind != TokenKind.Identifier)
                throw Expected("identifier");
            return Next();
        }

        /// <summary>
        /// Error at the current token: "expected ';' but found 'end'".
        /// </summary>
        private RecognitionException Expected(string what)
        {
            Token t = Peek();
            return Error(t, "expected " + what + " but found " + (t.Kind == TokenKind.End ? "end of file" : "'" + t.Text + "'"));
        }

        private static RecognitionException Error(Token token, string message)
        {
            return new RecognitionException(message) { Line = token.Line, CharPositionInLine = token.Column };
        }

        /// <summary>
        /// The rest of "library ieee, work;" or "use ieee.std_logic_1164.all, work.pkg."+";".
        /// </summary>
        private void ParseContextClause()
        {
            do
            {
                ExpectIdentifier();
                while (Accept("."))
                {
                    if (Is("all") || Peek().Kind == TokenKind.String)
                        Next();
                    else
                        ExpectIdentifier();
                }
            }
            while (Accept(","));
            Expect(";");
        }

        /// <summary>
        /// "entity NAME is [generic (...);] [port (...);] {declarations} [begin {statements}] end
        /// [entity] [NAME];"
        /// </summary>
        private EntityUnit ParseEntity()
        {
            Expect("entity");
            var entity = new EntityUnit { Name = ExpectIdentifier().Text, Library = _library };
            Expect("is");
            if (Is("generic"))
                SkipToSemicolon();
            if (Accept("port"))
            {
                ParseInterfaceList(entity.Ports);
                Expect(";");
            }
            ParseDeclarations(null);
            if (Accept("begin"))
                ParseConcurrentStatements(null);
            ParseEnd("entity", false);
            return entity;
        }

        /// <summary>
        /// "architecture NAME of ENTITY is {declarations} begin {statements} end [architecture] [NAME];"
        /// </summary>
        private ArchitectureUnit ParseArchitecture()
        {
            Expect("architecture");
            var arch = new ArchitectureUnit { Name = ExpectIdentifier().Text, Library = _library };
            Expect("of");
            arch.EntityName = ExpectIdentifier().Text;
            Expect("is");
            ParseDeclarations(arch);
            Expect("begin");
            ParseConcurrentStatements(arch);
            ParseEnd("architecture", false);
            return arch;
        }

        /// <summary>
        /// Skips "package [body] NAME is {declarations} end ...;", "package NAME is new ...;" or
        /// "configuration NAME of ENTITY is ... end ...;", whose inner parts close with "end for".
        /// </summary>
        private void SkipPackageOrConfiguration()
        {
            bool configuration = Is("configuration");
            SkipUntil("is");
            Next();
            if (!Accept("new"))
            {
                if (configuration)
                    SkipNested("for");
                else
                    ParseDeclarations(null);
                Expect("end");
            }
            SkipToSemicolon();
        }

        /// <summary>
        /// "end [keyword] [NAME];"; required for a process, block, generate or component.
        /// </summary>
        private void ParseEnd(string keyword, bool required)
        {
            Expect("end");
            Accept("postponed"); // end postponed process
            if (!Accept(keyword) && required)
                throw Expected("'" + keyword + "'");
            if (Peek().Kind == TokenKind.Identifier)
                Next();
            Expect(";");
        }

        /// <summary>
        /// Port list "( [signal] a, b : [mode] subtype [:= expression]; ... )".
        /// </summary>
        private void ParseInterfaceList(List<PortItem> ports)
        {
            Expect("(");
            while (true)
            {
                Accept("signal");
                List<string> names = ParseIdentifierList();
                Expect(":");
                string mode = Is("in", "out", "inout", "buffer", "linkage") ? Next().Text : "in";
                string type = ParseSubtype();
                if (Accept(":="))
                    CollectExpression();
                foreach (string name in names)
                    ports.Add(new PortItem { Name = name, Mode = mode, Type = type });
                if (Accept(")"))
                    return;
                if (!Accept(";"))
                    throw Expected("';' or ')'");
            }
        }

        private List<string> ParseIdentifierList()
        {
            var names = new List<string>();
            do
                names.Add(ExpectIdentifier().Text);
            while (Accept(","));
            return names;
        }

        /// <summary>
        /// Declarations up to "begin" or "end" (not consumed). Signals are added to arch unless it
        /// is null; components, subprograms and every other declaration are skipped.
        /// </summary>
        private void ParseDeclarations(ArchitectureUnit arch)
        {
            while (!Is("begin", "end") && !AtEnd())
            {
                if (Is("signal"))
                    ParseSignal(arch);
                else if (Is("component"))
                {
                    // component NAME [is] [generic (...);] [port (...);] end component [NAME];
                    Next();
                    ExpectIdentifier();
                    Accept("is");
                    ParseDeclarations(null);
                    ParseEnd("component", true);
                }
                else if (Is("function", "procedure", "pure", "impure"))
                    SkipSubprogram();
                else
                    SkipToSemicolon();
            }
        }

        private void ParseSignal(ArchitectureUnit arch)
        {
            Expect("signal");
            List<string> names = ParseIdentifierList();
            Expect(":");
            string type = ParseSubtype();
            string init = Accept(":=") ? FormatValue(CollectExpression()) : "";
            Expect(";");
            if (arch != null)
                foreach (string name in names)
                    arch.Signals.Add(new SignalItem { Name = name, Type = type, Init = init });
        }

        /// <summary>
        /// "std_logic", "std_logic_vector(3 downto 0)", "integer range 0 to 7".
        /// </summary>
        private string ParseSubtype()
        {
            string type = ParseConstrainedName();
            if (Accept("range"))
                type += " range " + Join(CollectExpression());
            return type;
        }

        /// <summary>
        /// A selected name followed by any parenthesised groups, each written as "(" + its tokens
        /// joined by single spaces + ")": "std_logic_vector(3 downto 0)", "a(0)".
        /// </summary>
        private string ParseConstrainedName()
        {
            var text = new StringBuilder(ParseName());
            while (Accept("("))
            {
                text.Append('(').Append(Join(CollectExpression())).Append(')');
                Expect(")");
            }
            return text.ToString();
        }

        // A simple or selected name with its dots: "a", "ieee.std_logic_1164.std_logic".
        private string ParseName()
        {
            string name = ExpectIdentifier().Text;
            while (Accept("."))
                name += "." + ExpectIdentifier().Text;
            return name;
        }

        /// <summary>
        /// Skips a function or procedure declaration, or a body up to its matching "end ...;".
        /// </summary>
        private void SkipSubprogram()
        {
            if (!Accept("pure"))
                Accept("impure");
            Next();
            SkipUntil(";", "is"); // the designator, the parameters and the return type
            if (Accept(";"))
                return;
            Next();
            if (!Accept("new"))
            {
                ParseDeclarations(null);
                Expect("begin");
                SkipNested("if", "case", "loop");
                Expect("end");
            }
            SkipToSemicolon();
        }

        /// <summary>
        /// Skips up to one of stops (not consumed) outside parentheses. Record elements, physical
        /// units and protected type bodies are skipped as nested declarations up to their "end".
        /// </summary>
        private void SkipUntil(params string[] stops)
        {
            int depth = 0;
            while (depth > 0 || !Is(stops))
            {
                if (AtEnd() || Is("begin", "end"))
                    throw Expected(depth > 0 ? "')'" : "'" + string.Join("' or '", stops) + "'");
                if (Is("record", "units", "protected"))
                {
                    string kind = Next().Text;
                    Accept("body");
                    ParseDeclarations(null);
                    Expect("end");
                    Expect(kind);
                    continue;
                }
                depth += Is("(") ? 1 : Is(")") ? -1 : 0;
                Next();
            }
        }

        private void SkipToSemicolon()
        {
            SkipUntil(";");
            Next();
        }

        private void SkipParens()
        {
            Expect("(");
            SkipUntil(")");
            Next();
        }

        /// <summary>
        /// Skips up to the "end" (not consumed) that closes the enclosing region; each opener
        /// inside ("if", "case", "loop" of sequential statements) waits for its own "end opener".
        /// </summary>
        private void SkipNested(params string[] openers)
        {
            var open = new Stack<string>();
            while (open.Count > 0 || !Is("end"))
            {
                if (AtEnd())
                    throw Expected("'end'");
                if (Accept("end"))
                    Expect(open.Pop());
                else if (Is(openers))
                    open.Push(Next().Text);
                else
                    Next();
            }
        }

        /// <summary>
        /// Concurrent statements up to "end" (not consumed). Instances and assignments are added
        /// to arch unless it is null (the statements of an entity, block or generate).
        /// </summary>
        private void ParseConcurrentStatements(ArchitectureUnit arch)
        {
            while (!Is("end"))
            {
                if (AtEnd())
                    throw Expected("'end'");
                ParseConcurrentStatement(arch);
            }
        }

        private void ParseConcurrentStatement(ArchitectureUnit arch)
        {
            Token label = null;
            if (Peek().Kind == TokenKind.Identifier && Peek(1).Text == ":")
            {
                label = Next();
                Next();
            }
            Accept("postponed");
            if (Is("process", "block") || label != null && Is("for", "if"))
                SkipCompoundStatement();
            else if (label != null && Is("component", "entity"))
                ParseInstance(arch, label);
            else if (Accept("with"))
            {
                // with expression select target <= w1 when c1, w2 when others;
                CollectExpression();
                Expect("select");
                ParseAssignment(arch);
            }
            else if (Peek().Kind == TokenKind.Identifier)
                ParseNameStatement(arch, label);
            else
                SkipToSemicolon(); // assert, configuration instantiation, ...
        }

        /// <summary>
        /// Skips a process, block or generate ("for ... generate", "if ... generate") with its
        /// header, declarations, "begin", statements and "end process|block|generate [label];".
        /// </summary>
        private void SkipCompoundStatement()
        {
            string kind = Is("process", "block") ? Next().Text : "generate";
            if (kind == "generate")
            {
                SkipUntil("generate");
                Next();
            }
            else if (Is("("))
                SkipParens(); // sensitivity list or guard condition
            Accept("is");
            // A block header (generic, port and their maps) ends with ';' like a declaration.
            if (kind != "generate" || DeclarationKeywords.Contains(Peek().Text))
            {
                ParseDeclarations(null);
                Expect("begin");
            }
            else
                Accept("begin");
            if (kind == "process")
                SkipNested("if", "case", "loop");
            else
                ParseConcurrentStatements(null);
            ParseEnd(kind, true);
        }

        /// <summary>
        /// After a label, a component instantiation "u1 : and2 port map (...);"; else a signal
        /// assignment ("y &lt;= ...", "y(2) &lt;= ...") or a procedure call, which is skipped.
        /// </summary>
        private void ParseNameStatement(ArchitectureUnit arch, Token label)
        {
            int start = _pos;
            ParseName();
            if (label != null && Is("generic", "port", ";"))
            {
                _pos = start;
                ParseInstance(arch, label);
                return;
            }
            if (Is("("))
                SkipParens();
            bool assignment = Is("<=");
            _pos = start;
            if (assignment)
                ParseAssignment(arch);
            else
                SkipToSemicolon();
        }

        /// <summary>
        /// "target &lt;= value;" with the target a name, optionally indexed by an integer ("y(2)"
        /// gives Index 2; another index or a slice keeps -1). The value is every token up to ';'.
        /// </summary>
        private void ParseAssignment(ArchitectureUnit arch)
        {
            var item = new AssignmentItem { Target = ParseName() };
            if (Accept("("))
            {
                List<Token> index = CollectExpression();
                item.Index = index.Count == 1 ? IntegerValue(index[0]) : -1;
                Expect(")");
            }
            Expect("<=");
            item.Value = FormatValue(CollectExpression());
            Expect(";");
            if (arch != null)
                arch.Assignments.Add(item);
        }

        /// <summary>
        /// "label : [component] NAME" or "label : entity [lib.]NAME[(arch)]" followed by
        /// "[generic map (...)] [port map (...)];". The generic map is skipped.
        /// </summary>
        private void ParseInstance(ArchitectureUnit arch, Token label)
        {
            var instance = new InstanceItem { Name = label.Text, Line = label.Line };
            bool entity = Accept("entity");
            if (!entity)
                Accept("component");
            string[] parts = ParseName().Split('.');
            instance.EntityName = parts[parts.Length - 1];
            if (entity)
            {
                instance.Library = parts.Length > 1 ? parts[0] : "";
                if (Accept("("))
                {
                    instance.ArchitectureName = ExpectIdentifier().Text;
                    Expect(")");
                }
            }
            if (Accept("generic"))
            {
                Expect("map");
                SkipParens();
            }
            if (Accept("port"))
            {
                Expect("map");
                Expect("(");
                do
                    instance.PortMap.Add(ParseAssociation());
                while (Accept(","));
                Expect(")");
            }
            Expect(";");
            if (arch != null)
                arch.Instances.Add(instance);
        }

        /// <summary>
        /// Named "formal => actual" (formal "a" or "a(0)") or positional "actual" association.
        /// </summary>
        private PortMapItem ParseAssociation()
        {
            var item = new PortMapItem();
            int start = _pos;
            if (Peek().Kind == TokenKind.Identifier)
            {
                string formal = ParseConstrainedName();
                if (Accept("=>"))
                    item.Formal = formal;
                else
                    _pos = start;
            }
            item.Actual = FormatValue(CollectExpression(","));
            return item;
        }

        /// <summary>
        /// The tokens of an expression or waveform up to a ')' or one of stops at depth 0, or up to
        /// ';', ':', ':=', a reserved word no expression has or a name right after an operand (a
        /// missing ';'), so that the caller's Expect reports an error at the right token. Parentheses
        /// left open, a binary operator first or an operator last are errors.
        /// </summary>
        private List<Token> CollectExpression(params string[] stops)
        {
            var tokens = new List<Token>();
            int depth = 0;
            while (!AtEnd() && !Is(";", ":", ":=") && !(depth == 0 && (Is(")") || Is(stops))))
            {
                Token t = Peek();
                Token last = tokens.Count > 0 ? tokens[tokens.Count - 1] : new Token { Kind = TokenKind.End };
                // A reserved word right after a tick is an attribute name ("a'range").
                if (t.Kind == TokenKind.Keyword && !ExpressionKeywords.Contains(t.Text) && last.Text != "'")
                    break;
                if (t.Kind == TokenKind.Identifier && (last.Kind == TokenKind.Identifier || last.Kind == TokenKind.Character ||
                    last.Kind == TokenKind.String || last.Kind == TokenKind.BitString || last.Text == ")"))
                    break;
                depth += Is("(") ? 1 : Is(")") ? -1 : 0;
                tokens.Add(Next());
            }
            if (tokens.Count == 0)
                throw Expected("expression");
            if (BinaryOperators.Contains(tokens[0].Text))
                throw Error(tokens[0], "expected expression but found '" + tokens[0].Text + "'");
            if (depth > 0)
                throw Expected("')'");
            string end = tokens[tokens.Count - 1].Text;
            if (BinaryOperators.Contains(end) || end == "not" || end == "abs" || end == "+" || end == "-")
                throw Expected("operand");
            return tokens;
        }

        /// <summary>
        /// The value of a decimal integer literal ("2", "1_0"); -1 for any other token.
        /// </summary>
        private static int IntegerValue(Token token)
        {
            int value;
            return token.Kind == TokenKind.Number && int.TryParse(token.Text.Replace("_", ""), NumberStyles.None, CultureInfo.InvariantCulture, out value) ? value : -1;
        }

        private static string Join(List<Token> tokens)
        {
            return string.Join(" ", tokens.ConvertAll(t => t.Text));
        }

        /// <summary>
        /// Tokens in the value format: " a and ( b or c ) ". A selected name ("u1.y",
        /// "work.pkg.c") and a name indexed by an integer literal ("a(2)") stay one word.
        /// </summary>
        private static string FormatValue(List<Token> tokens)
        {
            var value = new StringBuilder(" ");
            for (int i = 0; i < tokens.Count; i++)
            {
                value.Append(tokens[i].Text);
                if (tokens[i].Kind == TokenKind.Identifier)
                {
                    while (i + 2 < tokens.Count && tokens[i + 1].Text == "." && (tokens[i + 2].Kind == TokenKind.Identifier || tokens[i + 2].Text == "all"))
                    {
                        value.Append('.').Append(tokens[i + 2].Text);
                        i += 2;
                    }
                    if (i + 3 < tokens.Count && tokens[i + 1].Text == "(" && IntegerValue(tokens[i + 2]) >= 0 && tokens[i + 3].Text == ")")
                    {
                        value.Append('(').Append(tokens[i + 2].Text).Append(')');
                        i += 3;
                    }
                }
                value.Append(' ');
            }
            return value.ToString();
        }
    }
}
