using System;
using System.Collections.Generic;
using System.Linq;
using Solvalix.Gemini.Api;
using Solvalix.Gemini.Commons.Dto;
using Garvatec.Analyst.AddIn;
using Garvatec.Data;
using Garvatec.Monitor;
using Solvalix.Gemini.Commons.Entity;
using Version = Solvalix.Gemini.Commons.Entity.Version;

namespace Garvatec.AddIn.SolvaLix.Internal
{
    /// <summary>
    /// Wraps one Gemini issue and keeps the add-in's custom fields on it: session ids, session and
    /// error counts, and top version. Changes go to the server right away only when Issue.Id is
    /// nonzero. An issue with id 0 is changed only in memory.
    /// </summary>
    internal class IssueController
    {
        private const string LogCategory = "AddIn.SolvaLix.Issue";

        /// <summary>
        /// Joins stored session ids. Readers split on both '\r' and '\n' and drop empty entries, so
        /// either line ending parses.
        /// </summary>
        private const string SessionIdsDelimiter = "\r\n";

        private readonly object m_Lock = new object();
        private NameValuePair<int> m_Priority; 
        private NameValuePair<int> m_Severity; 
        private NameValuePair<int> m_Status;

        public IssueController(AddInController controller, IssueDto issue)
        {
            Controller = controller;
            Issue = issue;
        }

        public AddInController Controller { get; private set; }
        public IssueDto Issue { get; private set; }

        public System.Version TopVersion
        {
            get
            {
                CustomFieldDataDto topVersion = GetCustomField("Garvatec Top Version");

                if (topVersion == null || string.IsNullOrEmpty(topVersion.Entity.Data))
                    return new System.Version();

                // Any non-empty stored text must be a valid version string, because System.Version
                // throws otherwise. An empty or missing field reads as 0.0.
                return new System.Version(topVersion.Entity.Data);
            }
        }

        public int SessionCount
        {
            get
            {
                CustomFieldDataDto count = GetCustomField("Garvatec Session Count");

                if (count == null || string.IsNullOrEmpty(count.Entity.Data))
                    return 0;

                int result;

                // Missing, empty or non-numeric data all read as 0, so a corrupt field cannot be
                // told apart from none.
                return int.TryParse(count.Entity.Data, out result) == false ? 0 : result;
            }
        }

        public int ErrorCount
        {
            get
            {
                CustomFieldDataDto count = GetCustomField("Garvatec Error Count");

                if (count == null || string.IsNullOrEmpty(count.Entity.Data))
                    return 0;

                int result;

                return int.TryParse(count.Entity.Data, out result) == false ? 0 : result;
            }
        }

        /// <summary>
        /// Gets a cache-safe value that represents the initial case priority (not including any updates to the case)
        /// </summary>
        public NameValuePair<int> Priority
        {
            get 
            {
                lock (m_Lock)
                {
                    // The value is captured on first read and never refreshed, so later edits to
                    // Issue are not reflected. The 1 is passed unchanged to NameValuePair.
                    if (m_Priority == null)
                        m_Priority = new NameValuePair<int>(Issue.Priority, 1);
                }
                
                return m_Priority;
            }
        }

        /// <summary>
        /// Gets a cache-safe value that represents the initial case severity (not including any updates to the case)
        /// </summary>
        public NameValuePair<int> Severity 
        {
            get
            {
                lock (m_Lock)
                {
                    if (m_Severity == null)
                        m_Severity = new NameValuePair<int>(Issue.Severity, 1);
                }

                return m_Severity;
            }       
        }

        /// <summary>
        /// Gets a cache-safe value that represents the initial case status (not including any updates to the case)
        /// </summary>
        public NameValuePair<int> Status
        {
            get
            {
                lock (m_Lock)
                {
                    if (m_Status == null)
                        m_Status = new NameValuePair<int>(Issue.Status, 1);
                }

                return m_Status;
            }
        }

        /// <summary>
        /// Sets to true if the case cache determined that our session data files exist
        /// </summary>
        public bool HaveLocalSessions { get; set; }

        /// <summary>
        /// Gets the list of unique session IDs associated with this case, from the cache
        /// </summary>
        /// <returns></returns>
        public IList<Guid> GetSessionIds()
        {
            List<Guid> resultList = new List<Guid>();

            CustomFieldDataDto sessionIds = GetCustomField("Garvatec Session Ids");

            if (sessionIds != null && string.IsNullOrEmpty(sessionIds.Entity.Data) == false)
            {
                string[] sessions = sessionIds.Entity.Data.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);

                foreach (string idString in sessions)
                {
                    try
                    {
                        // Malformed entries are skipped one by one, so a single bad id does not
                        // hide the others.
                        resultList.Add(new Guid(idString));
                    }
                    catch
                    {
                        //not a valid GUID.  Fairly serious issue, but won't affect our processing.
                    }
                }
            }

            return resultList;
        }

        /// <summary>
        /// Adds a custom field with the specified value to the issue
        /// </summary>
        public CustomFieldDataDto AddCustomField(string name, string value)
        {
            CustomFieldDataDto newField = new CustomFieldDataDto();
            // The field definition id comes from the controller by name, so the name must match a
            // field configured there.
            newField.Entity.Id = Controller.GetCustomField(name).Entity.Id;

            newField.Entity.Data = value;
            newField.Entity.ProjectId = Issue.Entity.ProjectId;
            // The reporter is recorded as the owner of the new field data.
            newField.Entity.UserId = Issue.Entity.ReportedBy;

            if (Issue.CustomFields == null)
                Issue.CustomFields = new CustomFieldDataDto.CustomFieldDataList();

            Issue.CustomFields.Add(newField);
            return newField;
        }

        /// <summary>
        /// Gets the custom field with the specified name from the issue.
        /// </summary>
        public CustomFieldDataDto GetCustomField(string name)
        {
            if (Issue.CustomFields == null)
                return null;

            return Issue.CustomFields[name];
        }

        /// <summary>
        /// Adds the version to the case as an affected version, if it's not
        /// already there.
        /// </summary>
        public void MapIssueVersion(int versionId)
        {
            // A version id of 0 is treated as no version and is never added.
            if (versionId == 0)
                return; //don't bother adding it.

            List<int> versions = Issue.Entity.GetAffectedVersions();

            bool found;

            // Here "found" means "needs adding": it stays true unless a matching id turns up. Both
            // the empty case and the non-empty case start out true.
            if (versions == null || versions.Count == 0)
            {
                found = true;  //nothing there, so add a new one
            }
            else
            {
                found = true;

                foreach (int currentId in versions)
                {
                    if (currentId != versionId)
                        continue;

                    //already there, just move on...
                    found = false;
                    break;
                }
            }

            if (found)
                Issue.Entity.AddAffectedVersion(versionId);
        }

        /// <summary>
        /// Updates the issue in Counstersoft to include the updated session ID
        /// </summary>
        public bool AddSessionId(Guid sessionId)
        {
            bool saveCase = false;
            string id = sessionId.ToString();

            //See if an existing value exists in here
            CustomFieldDataDto sessions = GetCustomField("Garvatec Session Ids");

            if (sessions == null)
            {
                //Add it
                saveCase = true;
                sessions = AddCustomField("Garvatec Session Ids", id);
            }
            else if (string.IsNullOrEmpty(sessions.Entity.Data))
            {
                saveCase = true;
                sessions.Entity.Data = id;
            }
            else if (sessions.Entity.Data.Contains(id) == false)
            {
                saveCase = true;
                // Appends with CRLF, so "a" followed by "b" becomes "a\r\nb".
                sessions.Entity.Data = sessions.Entity.Data + SessionIdsDelimiter + sessionId;
            }

            // For a new field, adding it to Issue.CustomFields is the only effect until the case
            // is saved with a nonzero id.
            if (saveCase && Issue.Id != 0)
            {
                Controller.ServiceManager.Item.CustomFieldDataUpdate(new CustomFieldData(sessions.Entity));
            }

            return saveCase;
        }

        /// <summary>
        /// Updates the issue in Solvalix to include the updated case count
        /// </summary>
        public void AddToCount(string name, int additionalCount)
        {
            //See if an existing value exists in here
            CustomFieldDataDto sessionCount = GetCustomField(name);

            if (sessionCount == null)
            {
                //Add it
                sessionCount = AddCustomField(name, additionalCount.ToString());
            }
            else if (string.IsNullOrEmpty(sessionCount.Entity.Data))
            {
                sessionCount.Entity.Data = additionalCount.ToString();
            }
            else
            {
                int count;
                // Unparseable data is not added to. It is overwritten with the new count, and a
                // warning records the raw value.
                if (int.TryParse(sessionCount.Entity.Data, out count) == false)
                {
                    Log.Warning(LogCategory, "Existing case count couldn't be parsed", "The {2} count field existed but couldn't be parsed as an integer.  It will be reset to {0}.\r\nRaw value: {1}", additionalCount, sessionCount.Entity.Data, name);
                    sessionCount.Entity.Data = additionalCount.ToString();
                }
                else
                {
                    // The addition is unchecked, so a total past int.MaxValue wraps around to a
                    // negative number.
                    count = count + additionalCount;
                    sessionCount.Entity.Data = count.ToString();
                }
            }

            // Unlike the other setters, this one always writes to the server, even when the value
            // did not change.
            if (Issue.Id != 0)
            {
                Controller.ServiceManager.Item.CustomFieldDataUpdate(new CustomFieldData(sessionCount.Entity));
            }
        }

        /// <summary>
        /// Updates the custom field top version as necessary
        /// </summary>
        public bool SetTopVersion(System.Version version)
        {
            bool saveCase = false;

            CustomFieldDataDto topVersion = GetCustomField("Garvatec Top Version");
            System.Version oldTopVersion;
            if (topVersion != null && string.IsNullOrEmpty(topVersion.Entity.Data) == false)
            {
                //Set the last version of our build to the build number we stored, if it's higher.
                oldTopVersion = new System.Version(topVersion.Entity.Data);
            }
            else
            {
                oldTopVersion = new System.Version();
            }

            // The stored value only ever goes up. An equal or lower version leaves the field alone
            // and returns false. For example, 1.2 against a stored 1.10 is lower, since Version
            // compares numbers component by component.
            if (version > oldTopVersion)
            {
                if (topVersion == null)
                {
                    saveCase = true;
                    topVersion = AddCustomField("Garvatec Top Version", version.ToString());
                }
                else
                {
                    saveCase = true;
                    topVersion.Entity.Data = version.ToString();
                }
            }

            if (saveCase && Issue.Id != 0)
            {
                Controller.ServiceManager.Item.CustomFieldDataUpdate(new CustomFieldData(topVersion.Entity));
            }

            return saveCase;
        }

        private ILog Log
        {
            get { return Controller.Context.Log; }
        }
    }
}
