using System;
using System.Linq.Expressions;

namespace Dranetia.Phoenix.Common.ViewModel
{
    /// <summary>Reads the property name out of a lambda such as <c>() => Name</c> or <c>x => x.Name</c>.</summary>
    internal static class PropertyName
    {
        public static string Of(LambdaExpression expression)
        {
            Expression body = expression.Body;
            if (body is UnaryExpression unary && unary.NodeType == ExpressionType.Convert)
            {
                body = unary.Operand;
            }
            if (body is MemberExpression member)
            {
                return member.Member.Name;
            }
            throw new ArgumentException("The expression must name a property, as in () => Name.", nameof(expression));
        }
    }
}
