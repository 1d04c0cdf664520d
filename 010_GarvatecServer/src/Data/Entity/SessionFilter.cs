/*
 * Holds optional criteria for selecting sessions by product, application, version, host,
 * environment, promotion level and minimum severity, and tests a session summary against them.
 * IsMatch checks each criterion in turn, treats an empty one as a pass and stops testing once one
 * fails. It hands the product, application and version part to IsProductApplicationVersionMatch,
 * which derived rules also call with a version range from an issue or event. CalculateCaption
 * turns the same properties into text in Caption, which reflects the criteria only as of its last
 * call.
 */
using System;
using System.Linq;

using Garvatec.Analyst.Data;
using Garvatec.Server.Data;

namespace Garvatec.Server.Data.Entity
{
    public class SessionFilter
    {
        public SessionFilter()
        {
            UpdatedOn = new DateOffset();
        }

        public Guid Id { get; set; }

        public long Version { get; set; }

        public String ProductName { get; set; }

        public String ApplicationName { get; set; }

        public Guid? ApplicationVersionOperatorId { get; set; }

        public String ApplicationVersion { get; set; }

        public String HostName { get; set; }

        public Guid? MinimumSeverityId { get; set; }

        public Guid? ReleaseTypeId { get; set; }

        public Guid? EnvironmentId { get; set; }

        public Guid? PromotionLevelId { get; set; }

        public Guid UpdatedUserId { get; set; }

        public String Caption { get; set; }

        public DateOffset UpdatedOn { get; set; }

        public virtual Environment Environment { get; set; }

        public virtual PromotionLevel PromotionLevel { get; set; }

        public virtual ReleaseType ReleaseType { get; set; }

        public virtual UserProfile UpdatedBy { get; set; }

        public virtual LogMessageSeverity MinimumSeverity { get; set; }

        public virtual FilterOperator ApplicationVersionOperator { get; set; }

        /// <summary>
        /// Severity and severityOperator default to Verbose and GreaterThan, so a caller passing
        /// only a summary still gets the severity test whenever MinimumSeverity is set.
        /// </summary>
        public bool IsMatch(ISessionSummary sessionSummary, Garvatec.Analyst.Data.LogMessageSeverity severity = Garvatec.Analyst.Data.LogMessageSeverity.Verbose, Garvatec.Server.Data.FilterOperator severityOperator = Garvatec.Server.Data.FilterOperator.GreaterThan)
        {
            bool returnValue=true;

            if (!String.IsNullOrEmpty(ProductName))
            {
                // No upper bound is passed, so the version test uses the summary's single version
                // rather than a range.
                returnValue = IsProductApplicationVersionMatch(sessionSummary.Product, sessionSummary.Application, sessionSummary.ApplicationVersion, null);
            }

            if (returnValue && !String.IsNullOrEmpty(HostName))
            {
                returnValue = HostName.Equals(sessionSummary.HostName, StringComparison.OrdinalIgnoreCase);
            }

            if (returnValue && (Environment != null))
            {
                returnValue = Environment.Name.Equals(sessionSummary.Environment, StringComparison.OrdinalIgnoreCase);
            }

            if (returnValue && (PromotionLevel != null))
            {
                returnValue = PromotionLevel.Name.Equals(sessionSummary.PromotionLevel, StringComparison.OrdinalIgnoreCase);
            }

            //check min severity after everything else since it's the one most likely to be most expensive to compute (because we have to go load it).
            if (returnValue && (MinimumSeverity != null))
            {
                // The comparisons run on the severity enum values: under GreaterThan a match needs
                // the passed severity at or below the minimum's value, under LessThan at or above
                // it; any other operator fails the match.
                switch (severityOperator)
                {
                    case Garvatec.Server.Data.FilterOperator.Equal:
                        returnValue = (severity == MinimumSeverity.Value);
                        break;
                    case Garvatec.Server.Data.FilterOperator.LessThan:
                        returnValue = (severity >= MinimumSeverity.Value);
                        break;
                    case Garvatec.Server.Data.FilterOperator.GreaterThan:
                        returnValue = (severity <= MinimumSeverity.Value);
                        break;
                    default:
                        returnValue = false;
                        break;
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Matching is nested: an empty ProductName passes everything. The application name is
        /// tested only once the product matches, and the version only when ApplicationName,
        /// ApplicationVersion and an operator are all set. Names compare ordinally ignoring case.
        /// </summary>
        protected bool IsProductApplicationVersionMatch(String productName, String applicationName, Version versionRangeStart, Version versionRangeEnd = null)
        {
            bool returnValue = true;

            if (!String.IsNullOrEmpty(ProductName))
            {
                returnValue = ProductName.Equals(productName, StringComparison.OrdinalIgnoreCase);

                if (returnValue && !String.IsNullOrEmpty(ApplicationName))
                {
                    returnValue = ApplicationName.Equals(applicationName, StringComparison.OrdinalIgnoreCase);

                    if (returnValue && (!String.IsNullOrEmpty(ApplicationVersion) && (ApplicationVersionOperator != null)))
                    {
                        // Parses this filter's own ApplicationVersion, which needs two to four
                        // numeric parts, so a value such as 1.* or 3 throws here.
                        Version sessionVersion = new Version(ApplicationVersion);

                        switch (ApplicationVersionOperator.Value)
                        {
                            case Garvatec.Server.Data.FilterOperator.Equal:

                                // With a range the bounds are inclusive: a filter version of 2.1
                                // matches a range from 2.0 to 2.5, and so does 2.5 itself, while
                                // 2.6 does not.
                                if (versionRangeEnd == null)
                                {
                                    // A match is when the session matches exactly
                                    returnValue = sessionVersion.Equals(versionRangeStart);
                                }
                                else
                                {
                                    // A match is when the session falls within the two versions
                                    returnValue = (sessionVersion.CompareTo(versionRangeStart) >= 0) && !(sessionVersion.CompareTo(versionRangeEnd) > 0);
                                }

                                break;
                            case Garvatec.Server.Data.FilterOperator.LessThan:
                                // A match is when the session version is earlier than the lower bound
                                returnValue = (versionRangeStart.CompareTo(sessionVersion) < 0);
                                break;
                            case Garvatec.Server.Data.FilterOperator.GreaterThan:
                                // Without an end the start is compared; with one only the end
                                // counts, so a filter version of 2.0 matches the range 1.0 to 2.5
                                // because 2.5 is later, whatever the start.
                                if (versionRangeEnd == null)
                                {
                                    // A match is when the session version is later than the upper bound
                                    returnValue = (versionRangeStart.CompareTo(sessionVersion) > 0);
                                }
                                else
                                {
                                    // A match is when the session version is later than the end of the bounds
                                    returnValue = (versionRangeEnd.CompareTo(sessionVersion) > 0);
                                }

                                break;
                            default:
                                // An operator value outside the three handled cases throws rather
                                // than matching.
                                throw new ArgumentOutOfRangeException();
                        }
                    }
                }
            }

            return returnValue;
        }

        public virtual void CalculateCaption()
        {
            string returnValue = string.Empty;

            if (ReleaseType != null)
            {
                returnValue += ReleaseType.Caption + " releases of ";
            }

            // This branch applies when product and application are empty and the version is
            // missing or has no operator; the capital letter is used only when no release type
            // prefix came first.
            if (string.IsNullOrEmpty(ProductName) && string.IsNullOrEmpty(ApplicationName) && (string.IsNullOrEmpty(ApplicationVersion) || (ApplicationVersionOperator == null)))
            {
                returnValue += !string.IsNullOrEmpty(returnValue) ? "all sessions" : "All sessions";
            }
            else
            {
                if (!string.IsNullOrEmpty(ProductName))
                {
                    returnValue += string.IsNullOrEmpty(ApplicationName) ? ProductName : ProductName + " " + ApplicationName;
                }
                else
                {
                    // An ApplicationName without a ProductName is left out of the caption, as the
                    // matching also ignores it.
                    returnValue += !string.IsNullOrEmpty(returnValue) ? "any application" : "Any application";
                }

                if (!string.IsNullOrEmpty(ApplicationVersion) && (ApplicationVersionOperator != null))
                {
                    // Operator names are matched in lower case against equals, lessthan and
                    // greaterthan; any other name throws and leaves Caption unchanged.
                    switch (ApplicationVersionOperator.Name.ToLowerInvariant())
                    {
                        case "equals":
                            returnValue += " version " + ApplicationVersion;
                            break;
                        case "lessthan":
                            returnValue += " before " + ApplicationVersion;
                            break;
                        case "greaterthan":
                            returnValue += " after " + ApplicationVersion;
                            break;
                        default:
                            throw new ArgumentOutOfRangeException();
                    }
                }
            }

            if (Environment != null)
            {
                returnValue += " at " + Environment.Name;
            }

            if (PromotionLevel != null)
            {
                returnValue += " in " + PromotionLevel.Name;
            }

            if (MinimumSeverity != null)
            {
                // Severity names other than the four listed, such as verbose, add no phrase.
                switch (MinimumSeverity.Name.ToLowerInvariant())
                {
                    case "critical":
                        returnValue += " with a critical message";
                        break;
                    case "error":
                        returnValue += " with an error";
                        break;
                    case "warning":
                        returnValue += " with a warning";
                        break;
                    case "information":
                        returnValue += " with an info message";
                        break;
                }
            }

            if (!string.IsNullOrEmpty(HostName))
            {
                returnValue += " from " + HostName;
            }

            // Pieces are appended in a fixed order: release type Beta, product Loader, application
            // Console, greaterthan 2.0, environment Staging, severity Error and host BUILD01 give
            // Beta releases of Loader Console after 2.0 at Staging with an error from BUILD01.
            Caption = returnValue;
        }
    }
}
