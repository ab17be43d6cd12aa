using System.Collections.Generic;
using Antlr.Runtime;
using VHDL2XML;

namespace VerilogToXML
{
    /// <summary>
    /// Hand-written recursive-descent parser for the structural subset of Verilog: modules, ports,
    /// wire/reg declarations, continuous assignments and module instances. Behaviour (always,
    /// initial, functions, tasks, generate) is skipped with correct nesting. Each module becomes
    /// one EntityUnit and one ArchitectureUnit; expressions are kept in the value format
    /// (tokens joined by single spaces, one space before and after). Syntax errors throw
    /// RecognitionException at the offending token.
    /// </summary>
    class VerilogParser
    {
        private enum TokenKind { Identifier, Number, String, Operator, End }

        /// <summary>
        /// One token with the 1-based line and 0-based column of its first character.
        /// </summary>
        private class Token
        {
            public TokenKind Kind;
            public string Text = "";
            public int Line, Column;
        }

        // Multi-character operators, longest first so that "===" wins over "==".
        private static readonly string[] LongOperators =
            { "===", "!==", "==", "!=", "<=", ">=", "&&", "||", "<<", ">>", "**", "~&", "~|", "~^", "^~" };
        private const string SingleOperators = "()[]{},;:.#=+-*/%&|^~!<>?@";

        private static readonly HashSet<string> UnaryOperators = new HashSet<string>
            { "+", "-", "!", "~", "&", "|", "^", "~&", "~|", "~^", "^~" };
        private static readonly HashSet<string> BinaryOperators = new HashSet<string>
            { "+", "-", "*", "/", "%", "**", "==", "!=", "===", "!==", "<", "<=", ">", ">=", "&&", "||",
              "&", "|", "^", "~^", "^~", "<<", ">>" };

        /// <summary>
        /// Words that may appear inside a skipped declaration or statement before its ';'.
        /// </summary>
        private static readonly HashSet<string> DeclarationWords = new HashSet<string>
            { "wire", "reg", "logic", "tri", "signed", "parameter", "localparam", "integer", "genvar", "real", "time" };

        /// <summary>
        /// Every reserved word the parser knows; none of them is accepted as a name.
        /// </summary>
        private static readonly HashSet<string> Keywords = new HashSet<string>(DeclarationWords)
            { "module", "macromodule", "endmodule", "input", "output", "inout", "assign", "always", "initial",
              "begin", "end", "fork", "join", "if", "else", "case", "casez", "casex", "endcase", "for", "while",
              "repeat", "forever", "function", "endfunction", "task", "endtask", "generate", "endgenerate" };

        private readonly string _text;
        private List<Token> _tokens;
        private int _pos;
        // Lexer position: current line, the offset where it starts, the offset counted up to.
        private int _line, _lineStart, _located;

        public VerilogParser(string text)
        {
            _text = text ?? "";
        }

        /// <summary>
        /// Appends one EntityUnit and one ArchitectureUnit per module, in source order.
        /// </summary>
        public void Parse(List<EntityUnit> entities, List<ArchitectureUnit> architectures)
        {
            Tokenize();
            _pos = 0;
            while (Peek().Kind != TokenKind.End)
            {
                if (!Is("module") && !Is("macromodule"))
                    throw Expected("'module'");
                ParseModule(entities, architectures);
            }
        }

        /// <summary>
        /// Splits the text into tokens, skipping white space, comments and compiler directives.
        /// </summary>
        private void Tokenize()
        {
            _tokens = new List<Token>();
            _line = 1;
            _lineStart = _located = 0;
            int i = SkipTrivia(0);
            while (i < _text.Length)
            {
                char c = _text[i];
                TokenKind kind;
                int end = i + 1;
                if (char.IsLetter(c) || c == '_' || c == '$')
                {
                    kind = TokenKind.Identifier;
                    end = SkipWhile(i, ch => char.IsLetterOrDigit(ch) || ch == '_' || ch == '$');
                }
                else if (char.IsDigit(c) || c == '\'' && IsBase(i + 1))
                {
                    kind = TokenKind.Number;
                    end = ScanNumber(i);
                }
                else if (c == '"')
                {
                    kind = TokenKind.String;
                    while (end < _text.Length && _text[end] != '"' && _text[end] != '\n')
                        end += _text[end] == '\\' ? 2 : 1;
                    if (end >= _text.Length || _text[end] != '"')
                        throw Error(i, "unterminated string");
                    end++;
                }
                else
                {
                    kind = TokenKind.Operator;
                    string op = System.Array.Find(LongOperators, o => StartsWith(i, o));
                    if (op != null)
                        end = i + op.Length;
                    else if (SingleOperators.IndexOf(c) < 0)
                        throw Error(i, "unexpected character '" + c + "'");
                }
                AddToken(kind, i, end);
                i = SkipTrivia(end);
            }
            AddToken(TokenKind.End, i, i);
        }

        /// <summary>
        /// Returns the first index at or after i that is not white space, a comment or a
        /// compiler directive (a backquote skips to the end of the line).
        /// </summary>
        private int SkipTrivia(int i)
        {
            while (i < _text.Length)
            {
                if (char.IsWhiteSpace(_text[i]))
                    i++;
                else if (_text[i] == '`' || StartsWith(i, "//"))
                    i = SkipWhile(i, ch => ch != '\n');
                else if (StartsWith(i, "/*"))
                {
                    int close = _text.IndexOf("*/", i + 2, System.StringComparison.Ordinal);
                    if (close < 0)
                        throw Error(i, "unterminated comment");
                    i = close + 2;
                }
                else
                    break;
            }
            return i;
        }

        private bool StartsWith(int index, string s)
        {
            return string.CompareOrdinal(_text, index, s, 0, s.Length) == 0;
        }

        private void AddToken(TokenKind kind, int start, int end)
        {
            Locate(start);
            _tokens.Add(new Token { Kind = kind, Text = _text.Substring(start, end - start), Line = _line, Column = start - _lineStart });
        }

        /// <summary>
        /// Advances the line count up to offset; offsets only ever grow while tokenizing.
        /// </summary>
        private void Locate(int offset)
        {
            for (; _located < offset; _located++)
            {
                if (_text[_located] == '\n')
                {
                    _line++;
                    _lineStart = _located + 1;
                }
            }
        }

        private int SkipWhile(int i, System.Func<char, bool> accept)
        {
            while (i < _text.Length && accept(_text[i]))
                i++;
            return i;
        }

        /// <summary>
        /// Returns the end of a number starting at start: "12", "3.5", "4'b1010", "'h0F", "8'sd255".
        /// </summary>
        private int ScanNumber(int start)
        {
            int end = SkipWhile(start, ch => char.IsDigit(ch) || ch == '_');
            if (end + 1 < _text.Length && _text[end] == '.' && char.IsDigit(_text[end + 1]))
                end = SkipWhile(end + 1, char.IsDigit);
            // The base letter and the digits (x, z, ? included) after the quote.
            if (end < _text.Length && _text[end] == '\'' && IsBase(end + 1))
                end = SkipWhile(end + 1, ch => char.IsLetterOrDigit(ch) || ch == '_' || ch == '?');
            return end;
        }

        /// <summary>
        /// True when a base letter (b, o, d, h, optionally preceded by s) starts at index.
        /// </summary>
        private bool IsBase(int index)
        {
            if (index < _text.Length && (_text[index] == 's' || _text[index] == 'S'))
                index++;
            return index < _text.Length && "bBoOdDhH".IndexOf(_text[index]) >= 0;
        }

        private Token Peek()
        {
            return _tokens[_pos];
        }

        /// <summary>
        /// Consumes the current token; the end-of-file token is never passed.
        /// </summary>
        private Token Next()
        {
            return _tokens[_pos < _tokens.Count - 1 ? _pos++ : _pos];
        }

        private bool Is(string text)
        {
            return Peek().Text == text;
        }

        private bool Accept(string text)
        {
            if (!Is(text))
                return false;
            _pos++;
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
            Token t = Peek();
            if (t.Kind != TokenKind.Identifier || Keywords.Contains(t.Text))
                throw Expected("identifier");
            return Next();
        }

        /// <summary>
        /// True at the end of file or at a keyword that cannot occur inside a simple statement.
        /// </summary>
        private bool IsStructural(Token t)
        {
            return t.Kind == TokenKind.End || Keywords.Contains(t.Text) && !DeclarationWords.Contains(t.Text);
        }

        /// <summary>
        /// Error at the current token: "expected ';' but found 'endmodule'".
        /// </summary>
        private RecognitionException Expected(string what)
        {
            Token t = Peek();
            return new RecognitionException("expected " + what + " but found " + (t.Kind == TokenKind.End ? "end of file" : "'" + t.Text + "'")) { Line = t.Line, CharPositionInLine = t.Column };
        }

        private RecognitionException Error(int offset, string message)
        {
            Locate(offset);
            return new RecognitionException(message) { Line = _line, CharPositionInLine = offset - _lineStart };
        }

        private void ParseModule(List<EntityUnit> entities, List<ArchitectureUnit> architectures)
        {
            Next();
            string name = ExpectIdentifier().Text;
            var entity = new EntityUnit { Name = name, Library = "" };
            var arch = new ArchitectureUnit { Name = name, EntityName = name, Library = "" };
            entities.Add(entity);
            architectures.Add(arch);
            if (Accept("#"))
                SkipParens();
            if (Accept("(") && !Accept(")"))
            {
                ParsePorts(entity);
                Expect(")");
            }
            Expect(";");
            while (!Accept("endmodule"))
            {
                if (Peek().Kind == TokenKind.End || Is("module") || Is("macromodule"))
                    throw Expected("'endmodule'");
                ParseModuleItem(entity, arch);
            }
        }

        private void ParseModuleItem(EntityUnit entity, ArchitectureUnit arch)
        {
            Token t = Peek();
            if (Is("input") || Is("output") || Is("inout"))
            {
                ParsePorts(entity);
                Expect(";");
            }
            else if (Is("wire") || Is("reg") || Is("logic") || Is("tri"))
                ParseNetDeclaration(entity, arch);
            else if (Is("assign"))
                ParseAssign(arch);
            else if (Accept("always") || Accept("initial"))
                SkipStatement();
            else if (Is("function") || Is("task") || Is("generate"))
                SkipBlock("end" + t.Text);
            else if (DeclarationWords.Contains(t.Text))
            {
                // parameter, localparam, integer, genvar, real, time
                Next();
                SkipPastSemicolon();
            }
            else if (t.Kind == TokenKind.Identifier && !Keywords.Contains(t.Text))
                ParseInstances(arch);
            else
                throw Expected("module item");
        }

        /// <summary>
        /// Port declarations "input wire [3:0] a, b, output y": a direction applies to the names
        /// that follow it up to the next direction. Serves the ANSI header, the old-style header
        /// "(a, b, y)" (names without direction are "in" until the body declares them) and the
        /// old-style body declaration "input [3:0] a;", which completes a port already listed.
        /// </summary>
        private void ParsePorts(EntityUnit entity)
        {
            string mode = "in", type = "std_logic";
            do
            {
                if (Is("input") || Is("output") || Is("inout"))
                {
                    string word = Next().Text;
                    mode = word == "input" ? "in" : word == "output" ? "out" : "inout";
                    type = ParseDataType();
                }
                string name = ExpectIdentifier().Text;
                PortItem port = entity.Ports.Find(p => p.Name == name);
                if (port == null)
                    entity.Ports.Add(port = new PortItem { Name = name });
                port.Mode = mode;
                port.Type = type;
            }
            while (Accept(","));
        }

        /// <summary>
        /// "wire [3:0] s, t;", "reg r = 1'b0;", "wire w = a &amp; b;". Names that are ports only
        /// re-declare the port; a wire with a value also gives an assignment.
        /// </summary>
        private void ParseNetDeclaration(EntityUnit entity, ArchitectureUnit arch)
        {
            bool isNet = Is("wire") || Is("tri");
            string type = ParseDataType();
            do
            {
                string name = ExpectIdentifier().Text;
                string value = Accept("=") ? ParseValue() : "";
                if (!entity.Ports.Exists(p => p.Name == name))
                    arch.Signals.Add(new SignalItem { Name = name, Type = type, Init = isNet ? "" : value });
                if (isNet && value != "")
                    arch.Assignments.Add(new AssignmentItem { Target = name, Value = value });
            }
            while (Accept(","));
            Expect(";");
        }

        /// <summary>
        /// "assign y = a, z[2] = b;": one assignment per pair; a bit-select target sets Index.
        /// </summary>
        private void ParseAssign(ArchitectureUnit arch)
        {
            Next();
            do
            {
                var item = new AssignmentItem { Target = ExpectIdentifier().Text };
                if (Accept("["))
                {
                    int index;
                    if (!int.TryParse(Peek().Text, out index))
                        throw Expected("integer bit index");
                    Next();
                    item.Index = index;
                    Expect("]");
                }
                Expect("=");
                item.Value = ParseValue();
                arch.Assignments.Add(item);
            }
            while (Accept(","));
            Expect(";");
        }

        /// <summary>
        /// "gate #(...) u1 (.a(x), .c()), u2 (x, y);": one InstanceItem per instance.
        /// </summary>
        private void ParseInstances(ArchitectureUnit arch)
        {
            string entityName = Next().Text;
            if (Accept("#"))
                SkipParens();
            do
            {
                Token name = ExpectIdentifier();
                var instance = new InstanceItem
                    { Name = name.Text, EntityName = entityName, Library = "", ArchitectureName = "", Line = name.Line };
                Expect("(");
                if (!Accept(")"))
                {
                    do
                        instance.PortMap.Add(ParseConnection());
                    while (Accept(","));
                    Expect(")");
                }
                arch.Instances.Add(instance);
            }
            while (Accept(","));
            Expect(";");
        }

        /// <summary>
        /// Named ".a(x)" (".c()" is open) or positional "x" connection.
        /// </summary>
        private PortMapItem ParseConnection()
        {
            if (!Accept("."))
                return new PortMapItem { Formal = "", Actual = ParseValue() };
            var item = new PortMapItem { Formal = ExpectIdentifier().Text };
            Expect("(");
            item.Actual = Is(")") ? " open " : ParseValue();
            Expect(")");
            return item;
        }

        /// <summary>
        /// Optional net kind, "signed" and range; returns "std_logic" or the vector type.
        /// </summary>
        private string ParseDataType()
        {
            if (!Accept("wire") && !Accept("reg") && !Accept("logic"))
                Accept("tri");
            Accept("signed");
            return Is("[") ? ParseRange() : "std_logic";
        }

        /// <summary>
        /// "[7:0]" gives "std_logic_vector(7 downto 0)", "[0:7]" gives "(0 to 7)"; non-literal
        /// bounds such as "[WIDTH-1:0]" give "std_logic_vector(WIDTH - 1 downto 0)".
        /// </summary>
        private string ParseRange()
        {
            List<string> left = new List<string>(), right = new List<string>();
            Expect("[");
            ParseExpression(left);
            Expect(":");
            ParseExpression(right);
            Expect("]");
            int msb, lsb;
            if (left.Count == 1 && right.Count == 1 && int.TryParse(left[0], out msb) && int.TryParse(right[0], out lsb))
                return "std_logic_vector(" + msb + (msb >= lsb ? " downto " : " to ") + lsb + ")";
            return "std_logic_vector(" + string.Join(" ", left) + " downto " + string.Join(" ", right) + ")";
        }

        /// <summary>
        /// Parses one expression and returns it in the value format: " a &amp; ( b | c ) ".
        /// </summary>
        private string ParseValue()
        {
            var parts = new List<string>();
            ParseExpression(parts);
            return " " + string.Join(" ", parts) + " ";
        }

        private void ParseExpression(List<string> parts)
        {
            ParseOperand(parts);
            while (BinaryOperators.Contains(Peek().Text))
            {
                parts.Add(Next().Text);
                ParseOperand(parts);
            }
            if (Is("?"))
            {
                parts.Add(Next().Text);
                ParseExpression(parts);
                parts.Add(Expect(":").Text);
                ParseExpression(parts);
            }
        }

        private void ParseOperand(List<string> parts)
        {
            while (UnaryOperators.Contains(Peek().Text))
                parts.Add(Next().Text);
            Token t = Peek();
            if (t.Kind == TokenKind.Number || t.Kind == TokenKind.String)
                parts.Add(Next().Text);
            else if (Is("(") || Is("{"))
                ParseGroup(parts);
            else if (t.Kind == TokenKind.Identifier && !Keywords.Contains(t.Text))
            {
                parts.Add(ParseName());
                // Function call such as "$signed(a)".
                if (Is("("))
                    ParseGroup(parts);
            }
            else
                throw Expected("expression");
        }

        /// <summary>
        /// "( ... )" or "{ ... }": a parenthesised expression, call arguments, a concatenation
        /// "{a, b}" or a replication "{4{a}}", whose inner part is again a concatenation.
        /// </summary>
        private void ParseGroup(List<string> parts)
        {
            string close = Is("(") ? ")" : "}";
            parts.Add(Next().Text);
            ParseExpressionList(parts);
            if (close == "}" && Is("{"))
                ParseGroup(parts);
            parts.Add(Expect(close).Text);
        }

        private void ParseExpressionList(List<string> parts)
        {
            ParseExpression(parts);
            while (Accept(","))
            {
                parts.Add(",");
                ParseExpression(parts);
            }
        }

        /// <summary>
        /// A name with its selects as one token: "a" stays "a", the bit-select "a[2]" becomes
        /// "a(2)", anything else ("a[3:0]", "a[i]") is kept as written without spaces.
        /// </summary>
        private string ParseName()
        {
            string name = Next().Text;
            int start = _pos;
            var ignored = new List<string>();
            while (Accept("["))
            {
                ParseExpression(ignored);
                if (Accept(":"))
                    ParseExpression(ignored);
                Expect("]");
            }
            int index;
            if (_pos - start == 3 && _tokens[start + 1].Kind == TokenKind.Number && int.TryParse(_tokens[start + 1].Text, out index))
                return name + "(" + index + ")";
            return name + string.Concat(_tokens.GetRange(start, _pos - start).ConvertAll(t => t.Text));
        }

        private void SkipParens()
        {
            Expect("(");
            int depth = 1;
            while (depth > 0)
            {
                if (Peek().Kind == TokenKind.End)
                    throw Expected("')'");
                Token t = Next();
                depth += t.Text == "(" ? 1 : t.Text == ")" ? -1 : 0;
            }
        }

        /// <summary>
        /// Skips a function, task or generate region up to and including its end word.
        /// </summary>
        private void SkipBlock(string endWord)
        {
            Next();
            while (!Accept(endWord))
            {
                if (Peek().Kind == TokenKind.End)
                    throw Expected("'" + endWord + "'");
                Next();
            }
        }

        /// <summary>
        /// Skips a simple statement or declaration up to and including its ';'.
        /// </summary>
        private void SkipPastSemicolon()
        {
            while (!Accept(";"))
            {
                if (IsStructural(Peek()))
                    throw Expected("';'");
                Next();
            }
        }

        /// <summary>
        /// Skips one behavioural statement, following begin/end, fork/join, case/endcase and
        /// if/else so that the enclosing block ends where it should.
        /// </summary>
        private void SkipStatement()
        {
            Token t = Peek();
            if (Accept("begin"))
                SkipStatements("end");
            else if (Accept("fork"))
                SkipStatements("join");
            else if (Is("if") || Is("for") || Is("while") || Is("repeat"))
            {
                Next();
                SkipParens();
                SkipStatement();
                if (t.Text == "if" && Accept("else"))
                    SkipStatement();
            }
            else if (Is("case") || Is("casez") || Is("casex"))
            {
                Next();
                SkipParens();
                SkipCaseItems();
            }
            else if (Accept("forever"))
                SkipStatement();
            else if (Accept("@") || Accept("#"))
            {
                // Event control "@(posedge clk)", "@*", "@clk" or delay "#5", "#(T)".
                if (Is("("))
                    SkipParens();
                else
                    Next();
                SkipStatement();
            }
            else if (!Accept(";"))
            {
                if (IsStructural(t))
                    throw Expected("statement");
                SkipPastSemicolon();
            }
        }

        /// <summary>
        /// Skips statements up to and including endWord ("end" or "join"); a block label
        /// "begin : name" is skipped too.
        /// </summary>
        private void SkipStatements(string endWord)
        {
            if (Accept(":"))
                ExpectIdentifier();
            while (!Accept(endWord))
            {
                CheckNotClosed(endWord);
                SkipStatement();
            }
        }

        /// <summary>
        /// Skips "label, label: statement" and "default: statement" items up to "endcase".
        /// </summary>
        private void SkipCaseItems()
        {
            var ignored = new List<string>();
            while (!Accept("endcase"))
            {
                CheckNotClosed("endcase");
                if (Accept("default"))
                    Accept(":");
                else
                {
                    ParseExpressionList(ignored);
                    Expect(":");
                }
                SkipStatement();
            }
        }

        /// <summary>
        /// Throws when the block waiting for endWord meets the end of file or another closer.
        /// </summary>
        private void CheckNotClosed(string endWord)
        {
            // The closing keywords are "join" and those starting with "end".
            Token t = Peek();
            if (t.Kind == TokenKind.End || Keywords.Contains(t.Text) && (t.Text.StartsWith("end") || t.Text == "join"))
                throw Expected("'" + endWord + "'");
        }
    }
}
