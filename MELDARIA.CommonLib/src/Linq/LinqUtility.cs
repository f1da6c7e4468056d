/*
 * Returns the member name from a lambda such as () => item.Count, giving "Count". A body that is
 * not a member access, such as a method call, throws NotSupportedException.
 */
using System;
using System.Linq.Expressions;

namespace MELDARIA.CommonLib.Linq
{
    public static class LinqUtility
    {
        public static string GetMemberName<T>(Expression<Func<T>> memberExpression)
        {
            var expression = memberExpression.Body as MemberExpression;

            if (expression == null)
            {
                throw new NotSupportedException(MELDARIA.CommonLib.Properties.Resources.ErrorLambdaIsNotSupported);
            }

            return expression.Member == null
                ? string.Empty
                : expression.Member.Name;
        }
    }
}
