using System;
using System.Threading;
using System.ComponentModel;
using System.Diagnostics;
using Garvatec.Data;

namespace Garvatec.Monitor.Windows.UI.Data
{
    /// <summary>
    /// A helper class to wrap files on the system so we can easily build up data stuctures of them including for data binding.
    /// </summary>
    [DebuggerDisplay("{Path}")]
    public class LocalRepositoryTracking : IEquatable<LocalRepositoryTracking>, IComparable, IComparable<LocalRepositoryTracking>, INotifyPropertyChanged
    {
        private bool m_Suppressed;

        /// <summary>
        /// Implements the INotifyPropertyChanged event
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Path is set through its trimming setter, so the trimmed value is what equality, hashing
        /// and dictionary keys use.
        /// </summary>
        internal LocalRepositoryTracking(string path, string caption, bool suppressed, bool inDefaultPath)
        {
            Path = path;
            Caption = caption;
            Suppressed = suppressed;
            InDefaultPath = inDefaultPath;
        }

        internal LocalRepositoryTracking(LocalRepositoryXml localRepositoryXml, bool inDefaultPath)
        {
            // Suppressed comes straight from the file; when the attribute is absent it reads as
            // false.
            Path = localRepositoryXml.path;
            Caption = localRepositoryXml.caption;
            Suppressed = localRepositoryXml.suppressed;
            InDefaultPath = inDefaultPath;
        }


        private string m_Path;

        /// <summary>
        /// The path (with file name) to this repository file
        /// </summary>
        public string Path
        {
            get { return m_Path; }
            private set
            {
                // Null is allowed and stays null, but Equals, GetHashCode and the collection's
                // dictionary all fail on a null path.
                m_Path = value;
                if (m_Path != null)
                    m_Path = m_Path.Trim();
            }
        }

        /// <summary>
        /// The caption for this file
        /// </summary>
        public string Caption
        {
            get;
            private set;
        }

        /// <summary>
        /// If set, this repository will not show up in potential mounting lists (such as when opening a restored
        /// backup) but is visible everywhere else (such as the Repository Manager).
        /// </summary>
        public bool Suppressed
        {
            get { return m_Suppressed; }
            set
            {
                // The property-changed event is raised only when the value actually changes, so
                // setting the same value twice raises it once.
                if (Field<bool>.SetValue(ref m_Suppressed, value, null))
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(Suppressed)));
            }
        }

        /// <summary>
        /// Set if this collection is in the default repository path (is a local repository, as cool as that sounds).
        /// </summary>
        public bool InDefaultPath
        {
            get;
            private set;
        }

        #region IEquatable implementation

        /// <summary>
        /// Supports comparing for equality
        /// </summary>
        public override bool Equals(object obj)
        {
            return Equals(obj as LocalRepositoryTracking);
        }

        /// <summary>
        /// Supports comparing for equality
        /// </summary>
        public override int GetHashCode()
        {
            // Hashes with the same case-insensitive comparer used by Equals, so paths differing
            // only in case give equal hash codes.
            return StringComparer.OrdinalIgnoreCase.GetHashCode(Path);
        }

        /// <summary>
        /// Does a case-insensitive comparison of paths to determine if this object is equal to another one
        /// </summary>
        public bool Equals(LocalRepositoryTracking other)
        {
            // Returns true for the same instance even when Path is null, before any string
            // comparison is tried.
            var equals = ReferenceEquals(this, other);

            if (!equals && !ReferenceEquals(other, null)) //if not the same object, match on the documented path
            {
                equals = Path.Equals(other.Path, StringComparison.OrdinalIgnoreCase);
            }

            return equals;
        }

        #endregion

        #region IComparable implementation

        /// <summary>
        /// Does a case-insensitive comparison of paths to determine if this object should sort before or after a given other one
        /// </summary>
        public int CompareTo(LocalRepositoryTracking other)
        {
            // A null argument throws here; sort order matches equality, so equal items compare as
            // zero.
            return StringComparer.OrdinalIgnoreCase.Compare(Path, other.Path);
        }

        /// <summary>
        /// Does a case-insensitive comparison of paths to determine if this object should sort before or after a given other one
        /// </summary>
        public int CompareTo(object obj)
        {
            // A cast failure throws InvalidCastException; null becomes a null argument and throws
            // in CompareTo.
            return CompareTo((LocalRepositoryTracking)obj);
        }

        #endregion

        /// <summary>
        /// Raises the <see cref="PropertyChanged"/> event.
        /// </summary>
        /// <param name="e">The <see cref="System.ComponentModel.PropertyChangedEventArgs"/> instance containing the event data.</param>
        protected void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            var handler = PropertyChanged;

            if (handler != null)
                handler(this, e);
        }
    }
}
