// Stand-in for the VistaDB provider: a parameter of a command, by name (with or without @).

using System.Data;
using System.Data.Common;

namespace VistaDB.Provider
{
    /// <summary>
    /// A parameter of a <see cref="VistaDBCommand"/>.
    /// </summary>
    public class VistaDBParameter : DbParameter
    {
        private DbType m_DbType = DbType.String;
        private ParameterDirection m_Direction = ParameterDirection.Input;

        /// <summary>
        /// Creates an input parameter with no name and no value.
        /// </summary>
        public VistaDBParameter()
        {
        }

        /// <summary>
        /// Creates an input parameter with a name and value.
        /// </summary>
        public VistaDBParameter(string parameterName, object value)
        {
            ParameterName = parameterName;
            Value = value;
        }

        /// <inheritdoc />
        public override DbType DbType
        {
            get { return m_DbType; }
            set { m_DbType = value; }
        }

        /// <inheritdoc />
        public override ParameterDirection Direction
        {
            get { return m_Direction; }
            set { m_Direction = value; }
        }

        /// <inheritdoc />
        public override bool IsNullable { get; set; }

        /// <inheritdoc />
        public override string ParameterName { get; set; }

        /// <inheritdoc />
        public override int Size { get; set; }

        /// <inheritdoc />
        public override string SourceColumn { get; set; }

        /// <inheritdoc />
        public override bool SourceColumnNullMapping { get; set; }

        /// <inheritdoc />
        public override DataRowVersion SourceVersion { get; set; }

        /// <inheritdoc />
        public override object Value { get; set; }

        /// <inheritdoc />
        public override void ResetDbType()
        {
            m_DbType = DbType.String;
        }

        /// <summary>The name without a leading @.</summary>
        internal string BareName
        {
            get { return (ParameterName ?? string.Empty).TrimStart('@'); }
        }
    }
}
