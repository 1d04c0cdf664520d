// Stand-in for the VistaDB provider: one parameter a stored procedure declares.

namespace VistaDB.Engine
{
    /// <summary>
    /// A parameter declared by a stored procedure.
    /// </summary>
    internal sealed class ProcedureParameter
    {
        public ProcedureParameter(string name, string typeName, bool isOutput, string defaultExpression)
        {
            Name = name;
            TypeName = typeName;
            IsOutput = isOutput;
            DefaultExpression = defaultExpression;
        }

        /// <summary>The name without its leading @.</summary>
        public string Name { get; }

        /// <summary>The declared type, as written.</summary>
        public string TypeName { get; }

        /// <summary>True if the procedure hands a value back through it.</summary>
        public bool IsOutput { get; }

        /// <summary>The SQL expression used when the caller passes no value, or null if the caller must.</summary>
        public string DefaultExpression { get; }
    }
}
