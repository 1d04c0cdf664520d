// Stand-in Gemini server: the data a new server starts with.
namespace GeminiServer
{
    /// <summary>
    /// Fills a store with two users, two templates with their meta data, and three projects with
    /// components and versions. Custom fields and issues start empty; clients make them.
    /// </summary>
    public static class SampleData
    {
        /// <summary>Log-in of the account that may create and change issues.</summary>
        public const string AdminUser = "admin";

        /// <summary>Password of the admin account.</summary>
        public const string AdminPassword = "admin-password";

        /// <summary>API key of the admin account, accepted in the password's place.</summary>
        public const string AdminApiKey = "admin-api-key";

        /// <summary>Log-in of the account that may only read.</summary>
        public const string ReaderUser = "reader";

        /// <summary>Password of the reader account.</summary>
        public const string ReaderPassword = "reader-password";

        /// <summary>
        /// Adds the sample data to the store.
        /// </summary>
        public static void Fill(GeminiStore store)
        {
            store.AddUser(AdminUser, "Gemini Administrator", AdminPassword, AdminApiKey, true, true, true);
            store.AddUser(ReaderUser, "Read Only", ReaderPassword, null, true, false, false);

            // Template 1: software projects.
            store.AddType(1, "Bug");
            store.AddType(1, "Task");
            store.AddPriority(1, "Low");
            store.AddPriority(1, "Medium");
            store.AddPriority(1, "High");
            store.AddPriority(1, "Critical");
            store.AddSeverity(1, "Trivial");
            store.AddSeverity(1, "Minor");
            store.AddSeverity(1, "Major");
            store.AddStatus(1, "New", false);
            store.AddStatus(1, "In Progress", false);
            store.AddStatus(1, "Closed", true);
            store.AddResolution(1, "Unresolved", false);
            store.AddResolution(1, "Fixed", true);
            store.AddResolution(1, "Won't Fix", true);

            // Template 2: help desk projects.
            store.AddType(2, "Request");
            store.AddPriority(2, "Normal");
            store.AddPriority(2, "Urgent");
            store.AddSeverity(2, "Normal");
            store.AddStatus(2, "Open", false);
            store.AddStatus(2, "Done", true);
            store.AddResolution(2, "Open", false);
            store.AddResolution(2, "Answered", true);

            store.AddProject("APP", "Application", 1, false);
            store.AddProject("OLD", "Legacy Application", 1, true);
            store.AddProject("DESK", "Help Desk", 2, false);

            store.AddComponent(1, "Core");
            store.AddComponent(1, "User Interface");
            store.AddComponent(3, "Telephone");

            store.AddVersion(1, "1.0", true);
            store.AddVersion(1, "2.0", false);
            store.AddVersion(3, "2024", false);
        }
    }
}
