namespace Garvatec.Monitor
{
    /// <summary>
    /// How a collection changed. Callers name the same change in several ways, so the synonyms share one value:
    /// Added and Add; Removed, Remove and ItemRemoved; Cleared and Clear.
    /// </summary>
    public enum CollectionAction
    {
        /// <summary>Nothing changed in the membership.</summary>
        NoChange = 0,

        /// <summary>An item was added.</summary>
        Added = 1,

        /// <summary>Same as <see cref="Added"/>.</summary>
        Add = Added,

        /// <summary>An item was removed.</summary>
        Removed = 2,

        /// <summary>Same as <see cref="Removed"/>.</summary>
        Remove = Removed,

        /// <summary>Same as <see cref="Removed"/>.</summary>
        ItemRemoved = Removed,

        /// <summary>Every item was removed.</summary>
        Cleared = 3,

        /// <summary>Same as <see cref="Cleared"/>.</summary>
        Clear = Cleared,

        /// <summary>An item changed.</summary>
        Updated = 4,

        /// <summary>An item moved.</summary>
        Move = 5
    }
}
