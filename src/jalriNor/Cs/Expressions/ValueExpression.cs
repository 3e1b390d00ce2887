/*
 * Parses an infix string into a System.Linq.Expressions tree with an operand stack and an operator
 * stack, then compiles the tree into a parameterless Func<TResult>. Subclasses turn each operand
 * token into a typed Expression through DefaultValueNode. The nested Operation table supplies each
 * operator's precedence, operand count and node factory. Parse() must run before Value(). Until
 * then, or when the string is empty, Value returns default(TResult). Parse errors surface as
 * ArgumentException, InvalidCastException or InvalidOperationException, and none of them are
 * caught here.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.IO;
using System.Linq;

namespace jalriNor.Cs.Expressions
{
    /// <summary>
    /// TResult is fixed to bool, so the root node must be of type bool or compiling the lambda
    /// throws.
    /// </summary>
    public abstract class AbsBoolExpression : AbsValueExpression<bool>
    {
        public AbsBoolExpression(string expressionStr) : base(expressionStr)
        {

        }

    }

    public abstract class AbsBoolYxExpression : AbsYxValueExpression<bool>
    {
        public AbsBoolYxExpression(string expressionStr) : base(expressionStr)
        {

        }
    }

    public abstract class AbsValueExpression<TResult>
    {
        #region attributes

        /// <summary>
        /// The source text, parsed once and lazily by Parse().
        /// </summary>
        public string expressionStr;

        public Expression rootNode;
        public Func<TResult> resultFunc;

        /// <summary>
        /// Set after the first Parse() even when the result is null. Later changes to expressionStr
        /// are not re-parsed unless a subclass resets this flag.
        /// </summary>
        protected bool parsed = false;

        #endregion

        #region 属性计算

        /// <summary>
        /// Called once per operand token with its raw text, such as "x.y[0]", "-5" or a quoted
        /// string that still has its quotes.
        /// </summary>
        public abstract Expression DefaultValueNode(string str);

        /// <summary>
        /// Instance fields shared by the Parse helpers. They are cleared at the start of every
        /// Parse(string) call.
        /// </summary>
        protected readonly Stack<Expression> expressionStack = new Stack<Expression>();
        protected readonly Stack<string> operatorStack = new Stack<string>();

        protected readonly List<string> parameters = new List<string>();

        public AbsValueExpression(string expressionStr)
        {
            // Spaces are kept: Parse skips those between tokens, and a quoted string keeps its own.
            this.expressionStr = expressionStr;
        }

        public virtual Expression Parse(string str)
        {
            Expression rootNode = null;

            parameters.Clear();

            // I use stacks for the operators and operands
            operatorStack.Clear();
            expressionStack.Clear();

            // A null or empty input gives a null root, so Parse() leaves resultFunc null.
            if (!string.IsNullOrEmpty(str))
            {
                using (StringReader reader = new StringReader(str))
                {
                    int peek;
                    while ((peek = reader.Peek()) > -1)
                    {
                        char next = (char)peek;

                        // This test runs before the operator test, so a '-' seen here starts an
                        // operand token such as "-5", unless an operand comes just before it: then
                        // it is a subtraction.
                        if (IsOperand(next) && !(next == '-' && expressionStack.Count > operatorStack.Count(op => op != "(")))
                        {
                            expressionStack.Push(ReadOperand(reader));
                        }
                        else if (Operation.IsInDefined(next))
                        {
                            // - Read the next complete operation
                            string op = ReadOperation(reader);
                            // Any operator text not in the table throws InvalidCastException here.
                            // For example, "a & b" or "a = b" fail, because only "&&" and "==" are
                            // defined.
                            Operation currentOperation = (Operation)op;
                            // - Pop operators that have a higher precedence
                            EvaluateWhile(() => operatorStack.Count > 0
                                                && operatorStack.Peek() != "("
                                                && !(currentOperation.Precedence > ((Operation)operatorStack.Peek()).Precedence));

                            // - Push the operator
                            operatorStack.Push(op);

                        }
                        else if (next == '(')
                        {
                            reader.Read();
                            // - Push the scope start
                            operatorStack.Push("(");
                        }
                        else if (next == ')')
                        {
                            reader.Read();
                            // - Evaluate until the scope start
                            EvaluateWhile(() => operatorStack.Count > 0 && operatorStack.Peek() != "(");

                            // - Remove the left parenthesis
                            operatorStack.Pop();
                        }
                        else if (next == ' ')
                        {
                            reader.Read();
                        }
                        else
                        {
                            throw new ArgumentException(string.Format("Encountered invalid character {0}", next), "expression");
                        }
                    }
                }

                // - Evaluate while there are operations
                EvaluateWhile(() => operatorStack.Count > 0 && operatorStack.Peek() != "(");

                // - The top of the expression stack is the root node
                rootNode = expressionStack.Peek();
            }
            return rootNode;
        }

        public virtual void Parse()
        {
            if (!parsed)
            {
                rootNode = Parse(expressionStr);
                if (rootNode != null)
                {
                    // Lambda throws ArgumentException if rootNode's type does not match TResult.
                    resultFunc = Expression.Lambda<Func<TResult>>(rootNode).Compile();
                }
                parsed = true;
            }
        }

        public virtual TResult Value()
        {
            // Before parsing, or after an empty input, this returns default(TResult), which is
            // false for bool.
            return resultFunc == null ? default(TResult) : resultFunc();
        }

        protected void EvaluateWhile(Func<bool> condition)
        {
            while (condition())
            {
                Operation currentOperation = (Operation)operatorStack.Pop();

                List<Expression> operands = new List<Expression>();
                // - Pop one operand for unary and two for binary operations
                for (int i = 0; i < currentOperation.ApplyCount; i++)
                {
                    // Operands are popped right-hand first. Too few operands make Pop throw
                    // InvalidOperationException.
                    operands.Add(expressionStack.Pop());
                }

                // Worked example: for "8 - 3", [3, 8] is reversed to [8, 3], so nodes[0] is the
                // left operand.
                operands.Reverse();

                // - Push the resulting expression back on the expression stack
                expressionStack.Push(currentOperation.Apply(operands));
            }
        }

        protected Expression ReadOperand(TextReader reader)
        {
            // The first character is consumed without a check; the caller already accepted it
            // through IsOperand.
            string operand = string.Empty + (char)reader.Read();

            int peek;
            while ((peek = reader.Peek()) > -1)
            {
                char next = (char)peek;

                // A token continues over letters, digits, '.', '_', '[', ']' and '"', so "x.y[0]"
                // is read as one operand; inside an open quote it continues over any character.
                if (char.IsLetterOrDigit(next) || next == '.' || next == '_' || next == '[' || next == ']' || next == '\"' || operand.Count(c => c == '\"') % 2 == 1)
                {
                    reader.Read();

                    operand += next;
                }
                else
                {
                    break;
                }
            }

            return DefaultValueNode(operand);
        }

        protected bool IsOperand(char next)
        {
            // A '.' cannot start an operand, so ".5" fails Parse with ArgumentException.
            return char.IsLetterOrDigit(next) || next == '-' || next == '\"';
        }

        protected string ReadOperation(TextReader reader)
        {
            string operation = string.Empty + (char)reader.Read();

            int peek;
            while ((peek = reader.Peek()) > -1)
            {
                char next = (char)peek;

                // '-' and '+' always start a new token. In "a>-1", ">" is read alone, and the '-'
                // then begins the operand "-1" because one operand and one operator are stacked.
                // In "a>=b", the '=' joins the '>' to form ">=".
                if (Operation.IsInDefined(next) && !Operation.IsMustStart(next))
                {
                    reader.Read();

                    operation += next;
                }
                else
                {
                    break;
                }
            }
            return operation;
        }

        #endregion

        // I use a nested class to hold operator precedences and functions
        internal sealed class Operation
        {
            /// <summary>
            /// A higher number binds tighter: * and / are 2, + and - are 1, comparisons are 0, and
            /// &amp;&amp; and || are -1. Since &amp;&amp; and || share a level, "a || b &amp;&amp;
            /// c" groups as (a || b) &amp;&amp; c.
            /// </summary>
            public static readonly Operation Addition = new Operation(1, 2, AddMethod, "Addition");
            public static readonly Operation Subtraction = new Operation(1, 2, SubMethod, "Subtraction");
            public static readonly Operation Multiplication = new Operation(2, 2, MulMethod, "Multiplication");
            public static readonly Operation Division = new Operation(2, 2, DivMethod, "Division");
            public static readonly Operation Equal = new Operation(0, 2, EqualMethod, "Equal");
            public static readonly Operation GreaterThan = new Operation(0, 2, GreaterThanMethod, "GreaterThan");
            public static readonly Operation GreaterThanOrEqual = new Operation(0, 2, GreaterThanOrEqualsMethod, "GreaterThanOrEqual");
            public static readonly Operation LessThan = new Operation(0, 2, LessThanMethod, "LessThan");
            public static readonly Operation LessThanOrEqual = new Operation(0, 2, LessThanOrEqualsMethod, "LessThanOrEqual");
            public static readonly Operation And = new Operation(-1, 2, AndMethod, "And");
            public static readonly Operation Or = new Operation(-1, 2, OrMethod, "Or");

            /// <summary>
            /// The characters that can begin or continue an operator token. Parentheses are handled
            /// separately in Parse.
            /// </summary>
            public static readonly string InDefined = "+-*/=><&|";
            private static readonly Dictionary<string, Operation> Operations;

            private readonly int precedence;
            private readonly int applyCount;
            private readonly string name;
            private readonly Func<List<Expression>, Expression> operation;

            private Operation(int precedence, int applyCount, Func<List<Expression>, Expression> operation, string name)
            {
                this.precedence = precedence;
                this.applyCount = applyCount;
                this.operation = operation;
                this.name = name;
            }

            static Operation()
            {
                Operations = new Dictionary<string, Operation>();
                Operations.Add("+", Addition);
                Operations.Add("-", Subtraction);
                Operations.Add("*", Multiplication);
                Operations.Add("/", Division);
                Operations.Add("==", Equal);
                Operations.Add(">", GreaterThan);
                Operations.Add(">=", GreaterThanOrEqual);
                Operations.Add("<", LessThan);
                Operations.Add("<=", LessThanOrEqual);
                Operations.Add("&&", And);
                Operations.Add("||", Or);
            }

            public int Precedence
            {
                get { return precedence; }
            }

            public int ApplyCount
            {
                get { return applyCount; }
            }

            public Expression Apply(List<Expression> nodes)
            {
                return operation(nodes);
            }

            public static bool IsInDefined(char c)
            {
                return Operation.InDefined.Contains(c.ToString());
            }

            public static bool IsDefined(string operation)
            {
                return Operations.ContainsKey(operation);
            }

            public static bool IsMustStart(char c)
            {
                return c == '-' || c == '+' || c == '!';
            }

            public static Expression EqualMethod(List<Expression> nodes)
            {
                return Expression.Equal(nodes[0], nodes[1]);
            }

            public static Expression GreaterThanMethod(List<Expression> nodes)
            {
                return Expression.GreaterThan(nodes[0], nodes[1]);
            }

            public static Expression GreaterThanOrEqualsMethod(List<Expression> nodes)
            {
                return Expression.GreaterThanOrEqual(nodes[0], nodes[1]);
            }

            public static Expression LessThanMethod(List<Expression> nodes)
            {
                return Expression.LessThan(nodes[0], nodes[1]);
            }

            public static Expression LessThanOrEqualsMethod(List<Expression> nodes)
            {
                return Expression.LessThanOrEqual(nodes[0], nodes[1]);
            }

            public static Expression AndMethod(List<Expression> nodes)
            {
                // Expression.And is used rather than AndAlso, so both sides are always evaluated.
                // On bool operands it gives logical and, and Or likewise evaluates both sides.
                return Expression.And(nodes[0], nodes[1]);
            }

            public static Expression OrMethod(List<Expression> nodes)
            {
                return Expression.Or(nodes[0], nodes[1]);
            }

            public static Expression AddMethod(List<Expression> nodes)
            {
                // No conversions are inserted, so DefaultValueNode must produce operands of
                // matching types. For example, int + double throws InvalidOperationException when
                // the node is built.
                return Expression.Add(nodes[0], nodes[1]);
            }

            public static Expression SubMethod(List<Expression> nodes)
            {
                return Expression.Subtract(nodes[0], nodes[1]);
            }

            public static Expression MulMethod(List<Expression> nodes)
            {
                return Expression.Multiply(nodes[0], nodes[1]);
            }

            public static Expression DivMethod(List<Expression> nodes)
            {
                // On int operands this is integer division: 7 / 2 evaluates to 3.
                return Expression.Divide(nodes[0], nodes[1]);
            }

            public static explicit operator Operation(string operation)
            {
                Operation result;
                if (Operations.TryGetValue(operation, out result))
                {
                    return result;
                }

                // An unknown token ends Parse with this exception, since nothing in Parse catches
                // it.
                throw new InvalidCastException();
            }
        }
    }
}
