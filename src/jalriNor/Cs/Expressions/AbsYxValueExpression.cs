using System.Globalization;
using System.Linq.Expressions;

namespace jalriNor.Cs.Expressions
{
    /// <summary>
    /// Reads literals itself and leaves variables to the subclass: an int or a float becomes a
    /// constant; any other operand is a variable, whose name is added to parameters.
    /// </summary>
    public abstract class AbsYxValueExpression<TResult> : AbsValueExpression<TResult>
    {
        public AbsYxValueExpression(string expressionStr) : base(expressionStr)
        {
        }

        /// <summary>
        /// The node that reads the variable's value each time the expression is evaluated.
        /// </summary>
        protected abstract Expression VariableNode(string name);

        public override Expression DefaultValueNode(string str)
        {
            int i;
            float f;
            if (int.TryParse(str, NumberStyles.Integer, CultureInfo.InvariantCulture, out i))
            {
                return Expression.Constant(i);
            }
            if (float.TryParse(str, NumberStyles.Float, CultureInfo.InvariantCulture, out f))
            {
                return Expression.Constant(f);
            }
            parameters.Add(str);
            return VariableNode(str);
        }
    }
}
