using System;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace daltaTo.Common.Extensions
{
    /// <summary>
    /// Reads member paths out of lambda expressions.
    /// </summary>
    public static class ExpressionExtensions
    {
        /// <summary>
        /// Gives the member path a selector reads, e.g. "Address.City" for x =&gt; x.Address.City;
        /// the boxing of a value-type member is looked through.
        /// </summary>
        public static string BuildExpressionString<T>(this Expression<Func<T, object>> selector)
        {
            var names = new List<string>();
            var body = selector.Body;
            if (body.NodeType == ExpressionType.Convert || body.NodeType == ExpressionType.ConvertChecked)
            {
                body = ((UnaryExpression)body).Operand;
            }

            for (var member = body as MemberExpression; member != null; member = member.Expression as MemberExpression)
            {
                names.Insert(0, member.Member.Name);
            }

            if (names.Count == 0)
            {
                throw new ArgumentException("The selector reads no member.", "selector");
            }

            return string.Join(".", names);
        }
    }
}
