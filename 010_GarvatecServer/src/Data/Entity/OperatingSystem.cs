/*
 * Describes the operating system a session ran on as a version string plus platform, suite mask,
 * product type and service pack. It renders itself as text by building an OSVersionInfo from those
 * values and picking one of its names. Equality and hashing cover all five values, so instances
 * with the same values are interchangeable as keys in sets or dictionaries.
 */
using System;

using Garvatec;

namespace Garvatec.Server.Data.Entity
{
    public class OperatingSystem : IComparable, IComparable<OperatingSystem>
    {
        public String Version { get; set; }

        public int PlatformCode { get; set; }

        public int SuiteMaskCode { get; set; }

        public int ProductTypeCode { get; set; }

        public String ServicePack { get; set; }

        public override String ToString()
        {
            return ToString(OperatingSystemRenderMode.FullNameWithServicePack);
        }

        /// <summary>
        /// Version must hold a string that System.Version can parse, such as 6.1.7601; a null or
        /// malformed value throws before any mode is examined. A mode outside the five listed
        /// yields Unknown.
        /// </summary>
        public String ToString(OperatingSystemRenderMode mode)
        {
            Version nativeVersion = new Version(Version);

            OSVersionInfo versionInfo = new OSVersionInfo(PlatformCode, nativeVersion, ServicePack, SuiteMaskCode, ProductTypeCode);

            switch (mode)
            {
                case OperatingSystemRenderMode.Family:
                    return versionInfo.FamilyName;
                case OperatingSystemRenderMode.Edition:
                    return versionInfo.EditionName;
                case OperatingSystemRenderMode.Version:
                    return versionInfo.Version.ToString();
                case OperatingSystemRenderMode.FullName:
                    return versionInfo.FullName;
                case OperatingSystemRenderMode.FullNameWithServicePack:
                    return versionInfo.FullNameWithServicePack;
                default:
                    return "Unknown";
            }
        }

        public override Boolean Equals(Object obj)
        {
            // The exact type check means an instance never equals one of a derived type, even with
            // identical values.
            if (obj == null || GetType() != obj.GetType())
            {
                return false;
            }

            OperatingSystem that = this;
            OperatingSystem thatVersion = (OperatingSystem)obj;
            return object.Equals(that.PlatformCode, thatVersion.PlatformCode) && object.Equals(that.ProductTypeCode, thatVersion.ProductTypeCode) &&
                   object.Equals(that.ServicePack, thatVersion.ServicePack) && object.Equals(that.SuiteMaskCode, thatVersion.SuiteMaskCode) &&
                   object.Equals(that.Version, thatVersion.Version);
        }

        public override Int32 GetHashCode()
        {
            // Null strings hash as empty so a missing service pack or version cannot throw; Equals
            // needs every value to match, so equal instances always hash alike.
            string servicePack = this.ServicePack ?? String.Empty;
            string version = Version ?? String.Empty;

            return PlatformCode.GetHashCode() ^ ProductTypeCode.GetHashCode() ^ servicePack.GetHashCode() ^ SuiteMaskCode.GetHashCode() ^ version.GetHashCode();
        }

        public Int32 CompareTo(Object obj)
        {
            if (obj == null || GetType() != obj.GetType())
            {
                return 0;
            }

            return CompareTo((OperatingSystem)obj);
        }

        public Int32 CompareTo(OperatingSystem other)
        {
            return 0;
        }
    }
}
