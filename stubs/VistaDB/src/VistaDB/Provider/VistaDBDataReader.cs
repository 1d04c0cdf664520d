// Stand-in for the VistaDB provider: reads the result sets of a command, which are complete by the
// time the reader is handed out (so OUTPUT parameters are already set). As with the engine it
// stands in for, the first row's values can be read before Read is called.

using System;
using System.Collections;
using System.Data;
using System.Data.Common;

namespace VistaDB.Provider
{
    /// <summary>
    /// Reads the result sets of a <see cref="VistaDBCommand"/>.
    /// </summary>
    internal sealed class VistaDBDataReader : DbDataReader
    {
        private readonly DataTableReader m_Inner;
        private readonly int m_RecordsAffected;
        private bool m_Started;
        private bool m_FirstRowTaken;

        public VistaDBDataReader(DataTable[] results, int recordsAffected)
        {
            m_Inner = new DataTableReader(results);
            m_RecordsAffected = recordsAffected;
        }

        /// <inheritdoc />
        public override int Depth
        {
            get { return 0; }
        }

        /// <inheritdoc />
        public override int FieldCount
        {
            get { return m_Inner.FieldCount; }
        }

        /// <inheritdoc />
        public override bool HasRows
        {
            get { return m_Inner.HasRows; }
        }

        /// <inheritdoc />
        public override bool IsClosed
        {
            get { return m_Inner.IsClosed; }
        }

        /// <inheritdoc />
        public override int RecordsAffected
        {
            get { return m_RecordsAffected; }
        }

        /// <inheritdoc />
        public override object this[int ordinal]
        {
            get { return Row[ordinal]; }
        }

        /// <inheritdoc />
        public override object this[string name]
        {
            get { return Row[name]; }
        }

        private DataTableReader Row
        {
            get
            {
                // Reading values before Read moves to the first row; the next Read stays on it.
                if (m_Started == false && m_Inner.HasRows)
                {
                    m_Inner.Read();
                    m_Started = true;
                    m_FirstRowTaken = true;
                }

                return m_Inner;
            }
        }

        /// <inheritdoc />
        public override bool Read()
        {
            if (m_FirstRowTaken)
            {
                m_FirstRowTaken = false;
                return true;
            }

            m_Started = true;
            return m_Inner.Read();
        }

        /// <inheritdoc />
        public override bool NextResult()
        {
            m_Started = false;
            m_FirstRowTaken = false;
            return m_Inner.NextResult();
        }

        /// <inheritdoc />
        public override void Close()
        {
            m_Inner.Close();
        }

        /// <inheritdoc />
        public override DataTable GetSchemaTable()
        {
            return m_Inner.GetSchemaTable();
        }

        /// <inheritdoc />
        public override IEnumerator GetEnumerator()
        {
            return new DbEnumerator(this);
        }

        /// <inheritdoc />
        public override string GetDataTypeName(int ordinal)
        {
            return m_Inner.GetDataTypeName(ordinal);
        }

        /// <inheritdoc />
        public override Type GetFieldType(int ordinal)
        {
            return m_Inner.GetFieldType(ordinal);
        }

        /// <inheritdoc />
        public override string GetName(int ordinal)
        {
            return m_Inner.GetName(ordinal);
        }

        /// <inheritdoc />
        public override int GetOrdinal(string name)
        {
            return m_Inner.GetOrdinal(name);
        }

        /// <inheritdoc />
        public override bool GetBoolean(int ordinal)
        {
            return Row.GetBoolean(ordinal);
        }

        /// <inheritdoc />
        public override byte GetByte(int ordinal)
        {
            return Row.GetByte(ordinal);
        }

        /// <inheritdoc />
        public override long GetBytes(int ordinal, long dataOffset, byte[] buffer, int bufferOffset, int length)
        {
            return Row.GetBytes(ordinal, dataOffset, buffer, bufferOffset, length);
        }

        /// <inheritdoc />
        public override char GetChar(int ordinal)
        {
            return Row.GetChar(ordinal);
        }

        /// <inheritdoc />
        public override long GetChars(int ordinal, long dataOffset, char[] buffer, int bufferOffset, int length)
        {
            return Row.GetChars(ordinal, dataOffset, buffer, bufferOffset, length);
        }

        /// <inheritdoc />
        public override DateTime GetDateTime(int ordinal)
        {
            return Row.GetDateTime(ordinal);
        }

        /// <inheritdoc />
        public override decimal GetDecimal(int ordinal)
        {
            return Row.GetDecimal(ordinal);
        }

        /// <inheritdoc />
        public override double GetDouble(int ordinal)
        {
            return Row.GetDouble(ordinal);
        }

        /// <inheritdoc />
        public override float GetFloat(int ordinal)
        {
            return Row.GetFloat(ordinal);
        }

        /// <inheritdoc />
        public override Guid GetGuid(int ordinal)
        {
            return Row.GetGuid(ordinal);
        }

        /// <inheritdoc />
        public override short GetInt16(int ordinal)
        {
            return Row.GetInt16(ordinal);
        }

        /// <inheritdoc />
        public override int GetInt32(int ordinal)
        {
            return Row.GetInt32(ordinal);
        }

        /// <inheritdoc />
        public override long GetInt64(int ordinal)
        {
            return Row.GetInt64(ordinal);
        }

        /// <inheritdoc />
        public override string GetString(int ordinal)
        {
            return Row.GetString(ordinal);
        }

        /// <inheritdoc />
        public override object GetValue(int ordinal)
        {
            return Row.GetValue(ordinal);
        }

        /// <inheritdoc />
        public override int GetValues(object[] values)
        {
            return Row.GetValues(values);
        }

        /// <inheritdoc />
        public override bool IsDBNull(int ordinal)
        {
            return Row.IsDBNull(ordinal);
        }

        /// <inheritdoc />
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                m_Inner.Dispose();
            }

            base.Dispose(disposing);
        }
    }
}
