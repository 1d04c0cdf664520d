/*
 * Lookup row for a kind of user account. Value maps its Name once to the UserType enum, and IsFull
 * gives a query filter for the type named "full".
 */
using System;

namespace Garvatec.Server.Data.Entity
{
    using System.Linq.Expressions;
    
    public class UserType
    {
        private Server.Data.UserType m_Value;

        public System.Guid Id { get; private set; }
        public string Name { get; private set; }
        public int Sequence { get; private set; }
        public string Caption { get; private set; }
        public string Description { get; private set; }

        public Server.Data.UserType Value
        {
            get
            {
                lock (this)
                {
                    // Unknown doubles as "not parsed yet". Parsing ignores case and throws if Name
                    // matches no enum member.
                    if (m_Value == Server.Data.UserType.Unknown)
                        m_Value = (Server.Data.UserType)Enum.Parse(typeof(Server.Data.UserType), this.Name, true);
                }

                return m_Value;
            }
        }

        /// <summary>
        /// Builds the same tree as s =&gt; s.Name == "full" by hand. A LINQ provider can translate
        /// it, and Compile() can run it in memory.
        /// </summary>
        public static Expression<Func<UserType, bool>> IsFull()
        {
            var parameter = Expression.Parameter(typeof(UserType), "s");
            var left = Expression.Property(parameter, typeof(UserType).GetMethod("get_Name"));
            var right = Expression.Constant("full", typeof(string));
            var condition = Expression.Equal(left, right);
            return Expression.Lambda<Func<UserType, bool>>(condition, parameter);
        }
    }
}
