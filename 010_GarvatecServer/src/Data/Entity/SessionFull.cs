/*
 * Flat, read-only style view of one session. It joins product, application, version, host, user,
 * environment, promotion level, operating system and runtime details with per-severity message
 * counts. Column-style names with underscores map the fields directly. Only the constructor holds
 * logic: it makes sure the event collection, both timestamps and the OS summary are never null on
 * a new instance. The related log events are reached through Events.
 */
using System;
using System.Collections.Generic;

namespace Garvatec.Server.Data.Entity
{
    public class SessionFull
    {
        public SessionFull()
        {
            // Every reference-typed member that is not a plain string is initialized here, so
            // callers can read StartedOn.Value-style members or add events without null checks.
            this.Events = new HashSet<LogEvent>();
        	this.StartedOn = new DateOffset();
        	this.EndedOn = new DateOffset();
			this.OperatingSystem = new OperatingSystemSummary();
        }
    
        public string Product_Name { get; set; }
        public System.Guid Application_Id { get; set; }
        public string Application_Name { get; set; }
        public string Application_Version { get; set; }
        public string Application_Description { get; set; }
        public string Caption { get; set; }
        /// <summary>
        /// Whole seconds; any fraction of a second is not held here.
        /// </summary>
        public int Duration_Sec { get; set; }
        public string User_Name { get; set; }
        public string User_Domain_Name { get; set; }
        public string Host_Name { get; set; }
        public string DNS_Domain_Name { get; set; }
        /// <summary>
        /// Total message count for the session, alongside separate counts for critical, error and
        /// warning messages.
        /// </summary>
        public int Message_Count { get; set; }
        public int Critical_Message_Count { get; set; }
        public int Error_Message_Count { get; set; }
        public int Warning_Message_Count { get; set; }
        public string OS_Culture_Name { get; set; }
        public System.Guid OS_Architecture_Id { get; set; }
        public string Runtime_Version { get; set; }
        public System.Guid Runtime_Architecture_Id { get; set; }
        public string Current_Culture_Name { get; set; }
        public string Current_UI_Culture_Name { get; set; }
        public int Memory_MB { get; set; }
        public int Processors { get; set; }
        public int Processor_Cores { get; set; }
        public int Screen_Width { get; set; }
        public int Screen_Height { get; set; }
        public int Color_Depth { get; set; }
        public string Command_Line { get; set; }
        /// <summary>
        /// These ids are nullable, so a session may lack an environment, promotion level or
        /// endpoint. The matching name and caption strings may then be null as well.
        /// </summary>
        public Nullable<System.Guid> Environment_Id { get; set; }
        public string Environment_Name { get; set; }
        public Nullable<System.Guid> Promotion_Level_Id { get; set; }
        public string Promotion_Level_Name { get; set; }
        public System.Guid Application_Version_Id { get; set; }
        /// <summary>
        /// The four parts of the application version as separate integers; Application_Version_Id
        /// points at the version row itself.
        /// </summary>
        public int Version_Major { get; set; }
        public int Version_Minor { get; set; }
        public int Version_Build { get; set; }
        public int Version_Revision { get; set; }
        public System.Guid Id { get; set; }
        public Nullable<System.Guid> Endpoint_Id { get; set; }
        public System.Guid Release_Type_Id { get; set; }
        public string Release_Type_Name { get; set; }
        public string OS_Architecture_Name { get; set; }
        public string Time_Zone_Caption { get; set; }
        public string Production_Caption { get; set; }
        public string Application_Caption { get; set; }
        public string Application_Version_Caption { get; set; }
        public string Host_Caption { get; set; }
        public string Environment_Caption { get; set; }
        public string Promotion_Level_Caption { get; set; }
		public DateOffset StartedOn { get; set; }
		public DateOffset EndedOn { get; set; }
		public OperatingSystemSummary OperatingSystem { get; set; }
	
        public virtual ICollection<LogEvent> Events { get; set; }
    }
}
