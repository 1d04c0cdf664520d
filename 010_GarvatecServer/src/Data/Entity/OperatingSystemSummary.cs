/*
 * Holds the family, edition and service pack of an operating system as plain strings, formats them
 * for display, and compares instances by all three values.
 */
using System;
using System.Linq;

namespace Garvatec.Server.Data.Entity
{
    public class OperatingSystemSummary : IComparable, IComparable<OperatingSystemSummary>
    {
        public String Family { get; set; }

        public String Edition { get; set; }

        public String ServicePack { get; set; }

        public override String ToString()
        {
            // Null or empty parts are dropped before joining, so Family Windows, Edition null and
            // ServicePack SP1 render as Windows SP1, and an instance with nothing set renders as
            // an empty string.
            String[] props = new[] {Family, Edition, ServicePack};

            return String.Join(" ", props.Where(p => (!String.IsNullOrEmpty(p))));
        }

        public override Boolean Equals(Object obj)
        {
            if (obj == null || GetType() != obj.GetType())
            {
                return false;
            }

            OperatingSystemSummary that = this;
            OperatingSystemSummary thatVersion = (OperatingSystemSummary)obj;
            return object.Equals(that.Family, thatVersion.Family) && object.Equals(that.Edition, thatVersion.Edition) && object.Equals(that.ServicePack, thatVersion.ServicePack);
        }

        public override Int32 GetHashCode()
        {
            // Nulls become empty strings only for hashing; Equals still tells null from empty,
            // which keeps equal instances on equal hashes.
            string family = Family ?? String.Empty;
            string edition = Edition ?? String.Empty;
            string servicePack = this.ServicePack ?? String.Empty;

            return family.GetHashCode() ^ edition.GetHashCode() ^ servicePack.GetHashCode();
        }

        public Int32 CompareTo(Object obj)
        {
            if (obj == null || GetType() != obj.GetType())
            {
                return 0;
            }

            return CompareTo((OperatingSystemSummary)obj);
        }

        public Int32 CompareTo(OperatingSystemSummary other)
        {
            return 0;
        }

    }
}
