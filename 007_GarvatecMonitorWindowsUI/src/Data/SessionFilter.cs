/*
 * Holds a set of optional session constraints, tests ISessionSummary items against them, and
 * builds a readable caption that describes the active constraints. Each property setter stores its
 * value and sets a flag that marks the constraint as active. Strings count only when non-empty,
 * Version only when non-null, and nullable values only when they have a value.
 * SessionMatchPredicate reads those flags and passes each active constraint to one of the
 * PassesFilter overloads, returning false on the first one that fails. Caption is rebuilt from the
 * current property values on every read, so a changed property shows up the next time it is read.
 */
using System;
using System.Globalization;

using Garvatec.Analyst.Data;
using Garvatec.Monitor;

namespace Garvatec.Monitor.Windows.UI.Data
{
    /// <summary>
    /// Defines a set of selected sessions meeting a set of requirements
    /// </summary>
    public class SessionFilter
    {
        /// <summary>
        /// Each flag records whether its constraint is active. Only the matching property setter
        /// changes it, so assigning null or an empty string switches the constraint off while the
        /// stored value stays readable.
        /// </summary>
        private bool m_ProductFilter;
        private bool m_ApplicationFilter;
        private bool m_ApplicationVersionFilter;
        private bool m_HostNameFilter;
        private bool m_EnvironmentFilter;
        private bool m_PromotionLevelFilter;
        private bool m_HasEnvironmentFilter;
        private bool m_HasPromotionLevelFilter;
        private bool m_IsNewFilter;
        private bool m_StatusFilter;

        private string m_Caption;

        /// <summary>
        /// These are the constraint values. A stored value has no effect on matching unless its
        /// flag above is set.
        /// </summary>
        private string m_Product;
        private string m_Application;            //a specific application
        private string m_Environment;
        private string m_PromotionLevel;
        private Version m_ApplicationVersion;    //a specific version of the application
        private string m_HostName;               
        private bool? m_HasEnvironment;
        private bool? m_HasPromotionLevel;
        private bool? m_IsNew;
        private SessionStatus? m_Status;

        /// <summary>
        /// Get or set the product to filter by
        /// </summary>
        public string Product
        {
            get
            {
                return m_Product;
            }
            set
            {
                m_Product = value;
                // An empty string is treated the same as null, so setting Product to "" switches
                // the product constraint off.
                m_ProductFilter = !string.IsNullOrEmpty(value);
            }
        }

        /// <summary>
        /// Get or set the application to filter by
        /// </summary>
        public string Application
        {
            get
            {
                return m_Application;
            }
            set
            {
                m_Application = value;
                m_ApplicationFilter = !string.IsNullOrEmpty(value);
            }
        }

        /// <summary>
        /// Get or set the specific application version
        /// </summary>
        public Version ApplicationVersion
        {
            get
            {
                return m_ApplicationVersion;
            }
            set
            {
                m_ApplicationVersion = value;
                // Any non-null version activates an exact-match constraint; there is no range or
                // prefix matching.
                m_ApplicationVersionFilter = (value != null);
            }
        }

        /// <summary>
        /// Get or set the Environment constraint
        /// </summary>
        public string Environment
        {
            get
            {
                return m_Environment;
            }
            set
            {
                m_Environment = value;
                m_EnvironmentFilter = !string.IsNullOrEmpty(value);
            }
        }

        /// <summary>
        /// Get or set the PromotionLevel constraint
        /// </summary>
        public string PromotionLevel
        {
            get
            {
                return this.m_PromotionLevel;
            }
            set
            {
                this.m_PromotionLevel = value;
                this.m_PromotionLevelFilter = ! string.IsNullOrEmpty(value);
            }
        }

        /// <summary>
        /// Get or set the HostName constraint
        /// </summary>
        public string HostName
        {
            get
            {
                return this.m_HostName;
            }

            set
            {
                this.m_HostName = value;
                this.m_HostNameFilter = ! string.IsNullOrEmpty(value);
            }
        }

        /// <summary>
        /// Get or set the HasEnvironment constraint
        /// </summary>
        public bool? HasEnvironment
        {
            get
            {
                return this.m_HasEnvironment;
            }

            set
            {
                this.m_HasEnvironment = value;
                // Setting null clears the constraint. True and false both activate it, and the
                // value says whether the session must have an environment or must have none.
                this.m_HasEnvironmentFilter = this.m_HasEnvironment.HasValue;
            }
        }

        /// <summary>
        /// Get or set the HasPromotionLevel constraint
        /// </summary>
        public bool? HasPromotionLevel
        {
            get
            {
                return this.m_HasPromotionLevel;
            }

            set
            {
                this.m_HasPromotionLevel = value;
                this.m_HasPromotionLevelFilter = this.m_HasPromotionLevel.HasValue;
            }
        }


        /// <summary>
        /// Get or set the IsNew constraint
        /// </summary>
        public bool? IsNew
        {
            get
            {
                return this.m_IsNew;
            }

            set
            {
                this.m_IsNew = value;
                this.m_IsNewFilter = this.m_IsNew.HasValue;
            }
        }

        /// <summary>
        /// Get or set the Status constraint
        /// </summary>
        public SessionStatus? Status
        {
            get
            {
                return this.m_Status;
            }

            set
            {
                this.m_Status = value;
                this.m_StatusFilter = this.m_Status.HasValue;
            }

        }

        /// <summary>
        /// Fetch the caption for this filter
        /// </summary>
        /// <remarks>Takes the form of "Product - Application Version ... on Host ... that are Status ... in Environment ... "</remarks>
        public string Caption
        {
            get
            {
                // The caption is rebuilt from scratch on every read. Concatenating onto a null
                // string yields just the appended text, so the first piece needs no separator.
                // Pieces are added in a fixed order: product and application, version, host,
                // status, environment, promotion level, then new. For example, Product "P",
                // Application "A", HostName "H" and a Status give "P - A on H that are " followed
                // by the status name.
                this.m_Caption = null;
                if ((this.Product != null) && (this.Application != null))
                {
                    this.m_Caption += string.Format(CultureInfo.CurrentCulture, "{0} - {1}", this.Product, this.Application);
                }
                else if (this.Product != null)
                {
                    this.m_Caption += this.Product;
                }
                else if (this.Application != null)
                {
                    this.m_Caption += this.Application;
                }
                if (this.ApplicationVersion != null)
                {
                    // Version's string form includes only the components it was built with, so 1.2
                    // prints as "1.2" and 1.2.0 prints as "1.2.0".
                    this.m_Caption += "Version " + this.ApplicationVersion;
                }
                if (this.HostName != null)
                {
                    // Each connector such as " on " is added only when earlier text exists, so a
                    // caption holding just a host name starts with the host itself.
                    if (! string.IsNullOrEmpty(this.m_Caption))
                    {
                        this.m_Caption += " on ";
                    }
                    this.m_Caption += this.HostName;
                }
                if (this.Status.HasValue)
                {
                    if ( ! string.IsNullOrEmpty(this.m_Caption))
                    {
                        this.m_Caption += " that are ";
                    }
                    // Concatenating the enum value appends its name.
                    this.m_Caption += this.Status.Value;
                }
                // The HasEnvironment branch below runs only when Environment is null, so a
                // specific environment takes precedence in the caption.
                if (this.Environment != null)
                {
                    if ( ! string.IsNullOrEmpty(this.m_Caption))
                    {
                        this.m_Caption += " in ";
                    }
                    this.m_Caption += this.Environment;
                }
                else if (this.HasEnvironment.HasValue)
                {
                    if ( ! string.IsNullOrEmpty(this.m_Caption))
                    {
                        this.m_Caption += " ";
                    }
                    this.m_Caption += "with no environment";
                }
                if (this.PromotionLevel != null)
                {
                    if ( ! string.IsNullOrEmpty(this.m_Caption))
                    {
                        this.m_Caption += " in ";
                    }
                    this.m_Caption += this.PromotionLevel;
                }
                else if (this.HasPromotionLevel.HasValue)
                {
                    if ( ! string.IsNullOrEmpty(this.m_Caption))
                    {
                        this.m_Caption += " ";
                    }
                    this.m_Caption += "with no promotion level";
                }
                // IsNew adds text only when it is true; false and null leave the caption
                // unchanged.
                if (this.IsNew == true)
                {
                    if ( ! string.IsNullOrEmpty(this.m_Caption))
                    {
                        this.m_Caption += " that are ";
                    }
                    this.m_Caption += "New";
                }

                return this.m_Caption;
            }
        }


        /// <summary>
        /// Determine if the provided session matches the filter
        /// </summary>
        /// <param name="item">The session to check</param>
        /// <returns>True if it matches</returns>
        public bool SessionMatchPredicate(ISessionSummary item)
        {
            
            // Constraints are checked one after another and combined with AND. The first one that
            // fails returns false, and a session passes only if every active constraint passes.
            // With no constraints set, every session matches.
            if (this.m_ProductFilter)
            {
                if ( ! this.PassesFilter(this.Product, item.Product))
                {
                    return false;
                }
            }

            if (this.m_ApplicationFilter)
            {
                if ( ! this.PassesFilter(this.Application, item.Application))
                {
                    return false;
                }
            }

            if (this.m_EnvironmentFilter)
            {
                if ( ! this.PassesFilter(this.Environment, item.Environment))
                {
                    return false;
                }
            }

            if (this.m_PromotionLevelFilter)
            {
                if ( ! this.PassesFilter(this.PromotionLevel, item.PromotionLevel))
                {
                    return false;
                }
            }

            if (this.m_HostNameFilter)
            {
                if ( ! this.PassesFilter(this.HostName, item.HostName))
                {
                    return false;
                }
            }

            // IsNew is tested without checking its flag. The bool? overload returns true when the
            // constraint has no value, which gives the same result.
            if ( ! this.PassesFilter(this.IsNew, item.IsNew))
            {
                return false;
            }

            if (this.m_ApplicationVersionFilter)
            {
                if ( ! this.PassesFilter(this.ApplicationVersion, item.ApplicationVersion))
                {
                    return false;
                }
            }

            if (this.m_StatusFilter)
            {
                if ( ! this.PassesFilter(this.Status, item.Status))
                {
                    return false;
                }
            }

            // HasEnvironment is consulted only when no specific Environment is set. It compares
            // the wanted presence with whether the session's environment is non-empty.
            // HasEnvironment true rejects a session whose Environment is null or "", and false
            // rejects one with any environment, such as "QA".
            if (this.m_HasEnvironmentFilter && string.IsNullOrEmpty(this.Environment))
            {
                if (this.HasEnvironment.HasValue && this.HasEnvironment.Value != ! string.IsNullOrEmpty(item.Environment))
                {
                    return false;
                }
            }

            // This applies the same rule as above to promotion levels and is used only when no
            // specific PromotionLevel is set.
            if (this.m_HasPromotionLevelFilter && string.IsNullOrEmpty(this.PromotionLevel))
            {
                if (this.HasPromotionLevel.HasValue && this.HasPromotionLevel.Value != ! string.IsNullOrEmpty(item.PromotionLevel))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// A null or empty constraint accepts anything. Otherwise the comparison is ordinal and
        /// case-insensitive, so "MyApp" matches "myapp", and a null session value never matches a
        /// non-empty constraint.
        /// </summary>
        private bool PassesFilter(string constraint, string value)
        {
            if (string.IsNullOrEmpty(constraint))
                return true;

            return constraint.Equals(value, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// A null constraint accepts every value; otherwise the session flag must equal it exactly.
        /// </summary>
        private bool PassesFilter(bool? constraint, bool value)
        {
            if (constraint.HasValue == false)
                return true;

            return constraint.Value == value;
        }

        /// <summary>
        /// Version's == operator compares component values, so two separate 1.2.3 instances are
        /// equal. A 1.2 constraint does not match a 1.2.0 session, because the unset build
        /// component differs from 0. A null session version fails a non-null constraint.
        /// </summary>
        private bool PassesFilter(Version constraint, Version value)
        {
            if (constraint == null)
                return true;

            return constraint == value;
        }

        /// <summary>
        /// A null constraint accepts every status; otherwise the enum values must be equal.
        /// </summary>
        private bool PassesFilter(SessionStatus? constraint, SessionStatus value)
        {
            if (constraint.HasValue == false)
                return true;

            return constraint.Value == value;
        }
    }
}
