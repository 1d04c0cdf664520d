/*
 * Brings an index database's schema and stored procedures forward one version at a time, using a
 * chain of upgrade modules and a manager that owns them. Each module passes its source and target
 * Version to the base class. It then overrides the hooks that base class calls, running SQL
 * scripts from IndexDatabaseUpgradeSQL through ExecuteSql in the schema, after-schema,
 * stored-procedure or commit hook. The manager reports the current version read from its provider
 * and a fixed latest version of 0.25, and gives the base class the ordered array of modules. It
 * also wraps the run with provider backup, compaction and restore calls. Every module is built
 * with the same manager instance and reaches the provider through it.
 */
using System;
using System.Collections.Generic;

namespace Garvatec.Data.Internal
{
  /// <summary>
  /// First step, 0.0 to 0.1: only the stored procedure hook does work here. OnSchemaUpgrade is not
  /// overridden in this module or the next four, so whatever the base class does there applies to
  /// them unchanged.
  /// </summary>
  internal class IndexDatabaseUpgrade0_01 : DatabaseUpgradeBase
  {
    /// <summary>
    /// Takes the index manager type specifically, so the Manager property below can cast back to
    /// it. The two Version values fix where this module sits in the chain.
    /// </summary>
    public IndexDatabaseUpgrade0_01(IndexDatabaseUpgradeManager manager)
      : base(manager, new Version(0, 0), new Version(0, 1))
    {
    }

    /// <summary>
    /// Hides the base Manager with the index-specific type. The cast relies on base.Manager
    /// returning the instance given to the constructor; any other manager type there would make the
    /// cast throw InvalidCastException.
    /// </summary>
    public new IndexDatabaseUpgradeManager Manager
    {
      get { return (IndexDatabaseUpgradeManager)base.Manager; }
    }

    /// <summary>
    /// Every module in this file returns this same category string, so all upgrade steps log under
    /// one name. Changing it in a single module would split that module's output off from the rest.
    /// </summary>
    protected override string LogCategory
    {
      get { return "Loupe.Data.Upgrade"; }
    }

    /// <summary>
    /// This module's only work is one script of procedures for 0.1, passed to the shared ExecuteSql
    /// helper.
    /// </summary>
    protected override void OnStoredProcUpgrade(ProgressMonitorStack progressMonitors)
    {
      //create stored procedures...
      ExecuteSql(IndexDatabaseUpgradeSQL.Upgrade01StoredProcs, true);
    }

    /// <summary>
    /// Abort and commit are empty here; undoing a failed run is left to the manager's
    /// OnUpgradeAbort, which calls Provider.Restore instead of reversing single steps.
    /// </summary>
    protected override void OnUpgradeAbort(ProgressMonitorStack progressMonitors)
    {
      //nothing required
    }

    protected override void OnUpgradeCommit(ProgressMonitorStack progressMonitors)
    {
      //nothing required
    }
  }

  /// <summary>
  /// 0.1 to 0.2: same shape as the first module, differing only in which procedures script it runs.
  /// </summary>
  internal class IndexDatabaseUpgrade01_02 : DatabaseUpgradeBase
  {
    public IndexDatabaseUpgrade01_02(IndexDatabaseUpgradeManager manager)
      : base(manager, new Version(0, 1), new Version(0, 2))
    {
    }

    public new IndexDatabaseUpgradeManager Manager
    {
      get { return (IndexDatabaseUpgradeManager)base.Manager; }
    }

    protected override string LogCategory
    {
      get { return "Loupe.Data.Upgrade"; }
    }

    /// <summary>
    /// Only the script property differs from the previous module's procedures hook.
    /// </summary>
    protected override void OnStoredProcUpgrade(ProgressMonitorStack progressMonitors)
    {
      //create stored procedures...
      ExecuteSql(IndexDatabaseUpgradeSQL.Upgrade02StoredProcs, true);
    }

    protected override void OnUpgradeAbort(ProgressMonitorStack progressMonitors)
    {
      //nothing required
    }

    protected override void OnUpgradeCommit(ProgressMonitorStack progressMonitors)
    {
      //nothing required
    }
  }

  /// <summary>
  /// 0.2 to 0.3: procedures only, no schema or data step.
  /// </summary>
  internal class IndexDatabaseUpgrade02_03 : DatabaseUpgradeBase
  {
    public IndexDatabaseUpgrade02_03(IndexDatabaseUpgradeManager manager)
      : base(manager, new Version(0, 2), new Version(0, 3))
    {
    }

    public new IndexDatabaseUpgradeManager Manager
    {
      get { return (IndexDatabaseUpgradeManager)base.Manager; }
    }

    protected override string LogCategory
    {
      get { return "Loupe.Data.Upgrade"; }
    }

    protected override void OnStoredProcUpgrade(ProgressMonitorStack progressMonitors)
    {
      //create stored procedures...
      ExecuteSql(IndexDatabaseUpgradeSQL.Upgrade03StoredProcs, true);
    }

    protected override void OnUpgradeAbort(ProgressMonitorStack progressMonitors)
    {
      //nothing required
    }

    protected override void OnUpgradeCommit(ProgressMonitorStack progressMonitors)
    {
      //nothing required
    }
  }

  /// <summary>
  /// 0.3 to 0.4: procedures only, no schema or data step.
  /// </summary>
  internal class IndexDatabaseUpgrade03_04 : DatabaseUpgradeBase
  {
    public IndexDatabaseUpgrade03_04(IndexDatabaseUpgradeManager manager)
      : base(manager, new Version(0, 3), new Version(0, 4))
    {
    }

    public new IndexDatabaseUpgradeManager Manager
    {
      get { return (IndexDatabaseUpgradeManager)base.Manager; }
    }

    protected override string LogCategory
    {
      get { return "Loupe.Data.Upgrade"; }
    }

    protected override void OnStoredProcUpgrade(ProgressMonitorStack progressMonitors)
    {
      //create stored procedures...
      ExecuteSql(IndexDatabaseUpgradeSQL.Upgrade04StoredProcs, true);
    }

    protected override void OnUpgradeAbort(ProgressMonitorStack progressMonitors)
    {
      //nothing required
    }

    protected override void OnUpgradeCommit(ProgressMonitorStack progressMonitors)
    {
      //nothing required
    }
  }

  /// <summary>
  /// 0.4 to 0.5 is the first module that also changes data, which it does through
  /// OnAfterSchemaUpgrade.
  /// </summary>
  internal class IndexDatabaseUpgrade04_05 : DatabaseUpgradeBase
  {
    public IndexDatabaseUpgrade04_05(IndexDatabaseUpgradeManager manager)
      : base(manager, new Version(0, 4), new Version(0, 5))
    {
    }

    public new IndexDatabaseUpgradeManager Manager
    {
      get { return (IndexDatabaseUpgradeManager)base.Manager; }
    }

    protected override string LogCategory
    {
      get { return "Loupe.Data.Upgrade"; }
    }

    /// <summary>
    /// The data script goes in the hook named for the point after the schema step. Per the note on
    /// the call, it has to stay ahead of whatever adds the unique constraint, so it should not be
    /// moved into a later hook or merged into the procedures script.
    /// </summary>
    protected override void OnAfterSchemaUpgrade(ProgressMonitorStack progressMonitors)
    {
      ExecuteSql(IndexDatabaseUpgradeSQL.Upgrade05Data, true); //execute before we add our unique constraint
    }

    protected override void OnStoredProcUpgrade(ProgressMonitorStack progressMonitors)
    {
      //create stored procedures...
      ExecuteSql(IndexDatabaseUpgradeSQL.Upgrade05StoredProcs, true);
    }

    protected override void OnUpgradeAbort(ProgressMonitorStack progressMonitors)
    {
      //nothing required
    }

    protected override void OnUpgradeCommit(ProgressMonitorStack progressMonitors)
    {
      //nothing required
    }
  }

  /// <summary>
  /// 0.5 to 0.6: this module and each later class in this file override OnSchemaUpgrade themselves,
  /// either with a script or with an empty body.
  /// </summary>
  internal class IndexDatabaseUpgrade05_06 : DatabaseUpgradeBase
  {
    public IndexDatabaseUpgrade05_06(IndexDatabaseUpgradeManager manager)
      : base(manager, new Version(0, 5), new Version(0, 6))
    {
    }

    public new IndexDatabaseUpgradeManager Manager
    {
      get { return (IndexDatabaseUpgradeManager)base.Manager; }
    }

    protected override string LogCategory
    {
      get { return "Loupe.Data.Upgrade"; }
    }

    /// <summary>
    /// Schema script for 0.6, run through the same ExecuteSql path and flag as the procedure
    /// scripts.
    /// </summary>
    protected override void OnSchemaUpgrade(ProgressMonitorStack progressMonitors)
    {
      ExecuteSql(IndexDatabaseUpgradeSQL.Upgrade06Schema, true);
    }

    /// <summary>
    /// An override with an empty body replaces the base implementation outright, since it never
    /// calls base, so nothing runs at this point for this module.
    /// </summary>
    protected override void OnAfterSchemaUpgrade(ProgressMonitorStack progressMonitors)
    {
      //nothing required
    }

    protected override void OnStoredProcUpgrade(ProgressMonitorStack progressMonitors)
    {
      //create stored procedures...
      ExecuteSql(IndexDatabaseUpgradeSQL.Upgrade06StoredProcs, true);
    }

    protected override void OnUpgradeAbort(ProgressMonitorStack progressMonitors)
    {
      //nothing required
    }

    protected override void OnUpgradeCommit(ProgressMonitorStack progressMonitors)
    {
      //nothing required
    }
  }

  /// <summary>
  /// 0.6 to 0.7: a schema script, then a procedures script, with no data step.
  /// </summary>
  internal class IndexDatabaseUpgrade06_07 : DatabaseUpgradeBase
  {
    public IndexDatabaseUpgrade06_07(IndexDatabaseUpgradeManager manager)
      : base(manager, new Version(0, 6), new Version(0, 7))
    {
    }

    public new IndexDatabaseUpgradeManager Manager
    {
      get { return (IndexDatabaseUpgradeManager)base.Manager; }
    }

    protected override string LogCategory
    {
      get { return "Loupe.Data.Upgrade"; }
    }

    protected override void OnSchemaUpgrade(ProgressMonitorStack progressMonitors)
    {
      ExecuteSql(IndexDatabaseUpgradeSQL.Upgrade07Schema, true);
    }

    protected override void OnAfterSchemaUpgrade(ProgressMonitorStack progressMonitors)
    {
      //nothing required
    }

    protected override void OnStoredProcUpgrade(ProgressMonitorStack progressMonitors)
    {
      //create stored procedures...
      ExecuteSql(IndexDatabaseUpgradeSQL.Upgrade07StoredProcs, true);
    }

    protected override void OnUpgradeAbort(ProgressMonitorStack progressMonitors)
    {
      //nothing required
    }

    protected override void OnUpgradeCommit(ProgressMonitorStack progressMonitors)
    {
      //nothing required
    }
  }

  /// <summary>
  /// 0.7 to 0.8 also adjusts a storage setting on the provider before applying its schema script.
  /// </summary>
  internal class IndexDatabaseUpgrade07_08 : DatabaseUpgradeBase
  {
    public IndexDatabaseUpgrade07_08(IndexDatabaseUpgradeManager manager)
      : base(manager, new Version(0, 7), new Version(0, 8))
    {
    }

    public new IndexDatabaseUpgradeManager Manager
    {
      get { return (IndexDatabaseUpgradeManager)base.Manager; }
    }

    protected override string LogCategory
    {
      get { return "Loupe.Data.Upgrade"; }
    }

    protected override void OnSchemaUpgrade(ProgressMonitorStack progressMonitors)
    {
      // 'as' yields null for any other provider type, so for those providers the page size step is
      // skipped and only the schema script below runs.
      var provider = Manager.Provider as VistaDBDatabaseProvider;
      if (provider != null)
      {
        // Errors from SetPageSize are recorded rather than rethrown, so a failed page size change
        // still lets the schema script below run.
        try
        {
          //modify the page size to be 4K
          provider.SetPageSize(4);
        }
        catch (Exception ex)
        {
          // This call passes its own category string, not the LogCategory property the rest of
          // this class uses.
          Monitor.Log.RecordException(0, ex, null, "Garvatec.Repository", true); //but no need to fail the upgrade
        }
      }

      // Runs on both paths above: whether or not the provider accepted the page size, the 0.8
      // schema script is applied.
      ExecuteSql(IndexDatabaseUpgradeSQL.Upgrade08Schema, true);
    }

    protected override void OnAfterSchemaUpgrade(ProgressMonitorStack progressMonitors)
    {
      //nothing required
    }

    protected override void OnStoredProcUpgrade(ProgressMonitorStack progressMonitors)
    {
      //create stored procedures...
      ExecuteSql(IndexDatabaseUpgradeSQL.Upgrade08StoredProcs, true);
    }

    protected override void OnUpgradeAbort(ProgressMonitorStack progressMonitors)
    {
      //nothing required
    }

    protected override void OnUpgradeCommit(ProgressMonitorStack progressMonitors)
    {
      //nothing required
    }
  }

  /// <summary>
  /// 0.8 to 0.9 and the next three modules change procedures only; their schema and after-schema
  /// hooks are explicit empty overrides.
  /// </summary>
  internal class IndexDatabaseUpgrade08_09 : DatabaseUpgradeBase
  {
    public IndexDatabaseUpgrade08_09(IndexDatabaseUpgradeManager manager)
      : base(manager, new Version(0, 8), new Version(0, 9))
    {
    }

    public new IndexDatabaseUpgradeManager Manager
    {
      get { return (IndexDatabaseUpgradeManager)base.Manager; }
    }

    protected override string LogCategory
    {
      get { return "Loupe.Data.Upgrade"; }
    }

    protected override void OnSchemaUpgrade(ProgressMonitorStack progressMonitors)
    {
      //nothing required
    }

    protected override void OnAfterSchemaUpgrade(ProgressMonitorStack progressMonitors)
    {
      //nothing required
    }

    protected override void OnStoredProcUpgrade(ProgressMonitorStack progressMonitors)
    {
      //create stored procedures...
      ExecuteSql(IndexDatabaseUpgradeSQL.Upgrade09StoredProcs, true);
    }

    protected override void OnUpgradeAbort(ProgressMonitorStack progressMonitors)
    {
      //nothing required
    }

    protected override void OnUpgradeCommit(ProgressMonitorStack progressMonitors)
    {
      //nothing required
    }
  }

  /// <summary>
  /// Version(0, 10) compares greater than Version(0, 9) because System.Version compares each part
  /// as a number, not as text. So 0.9 to 0.10 is an ordinary forward step, whatever the digits in
  /// the class name suggest.
  /// </summary>
  internal class IndexDatabaseUpgrade09_010 : DatabaseUpgradeBase
  {
    public IndexDatabaseUpgrade09_010(IndexDatabaseUpgradeManager manager)
      : base(manager, new Version(0, 9), new Version(0, 10))
    {
    }

    public new IndexDatabaseUpgradeManager Manager
    {
      get { return (IndexDatabaseUpgradeManager)base.Manager; }
    }

    protected override string LogCategory
    {
      get { return "Loupe.Data.Upgrade"; }
    }

    protected override void OnSchemaUpgrade(ProgressMonitorStack progressMonitors)
    {
      //nothing required
    }

    protected override void OnAfterSchemaUpgrade(ProgressMonitorStack progressMonitors)
    {
      //nothing required
    }

    /// <summary>
    /// Procedures script for 0.10; the schema hooks above do nothing in this step.
    /// </summary>
    protected override void OnStoredProcUpgrade(ProgressMonitorStack progressMonitors)
    {
      //create stored procedures...
      ExecuteSql(IndexDatabaseUpgradeSQL.Upgrade010StoredProcs, true);
    }

    protected override void OnUpgradeAbort(ProgressMonitorStack progressMonitors)
    {
      //nothing required
    }

    protected override void OnUpgradeCommit(ProgressMonitorStack progressMonitors)
    {
      //nothing required
    }
  }

  /// <summary>
  /// 0.10 to 0.11: procedures only, through the same empty-schema layout as 0.8 to 0.9.
  /// </summary>
  internal class IndexDatabaseUpgrade010_011 : DatabaseUpgradeBase
  {
    public IndexDatabaseUpgrade010_011(IndexDatabaseUpgradeManager manager)
      : base(manager, new Version(0, 10), new Version(0, 11))
    {
    }

    public new IndexDatabaseUpgradeManager Manager
    {
      get { return (IndexDatabaseUpgradeManager)base.Manager; }
    }

    protected override string LogCategory
    {
      get { return "Loupe.Data.Upgrade"; }
    }

    protected override void OnSchemaUpgrade(ProgressMonitorStack progressMonitors)
    {
      //nothing required
    }

    protected override void OnAfterSchemaUpgrade(ProgressMonitorStack progressMonitors)
    {
      //nothing required
    }

    protected override void OnStoredProcUpgrade(ProgressMonitorStack progressMonitors)
    {
      //create stored procedures...
      ExecuteSql(IndexDatabaseUpgradeSQL.Upgrade011StoredProcs, true);
    }

    protected override void OnUpgradeAbort(ProgressMonitorStack progressMonitors)
    {
      //nothing required
    }

    protected override void OnUpgradeCommit(ProgressMonitorStack progressMonitors)
    {
      //nothing required
    }
  }

  /// <summary>
  /// 0.11 to 0.12: procedures only, the last of the four procedures-only modules in a row.
  /// </summary>
  internal class IndexDatabaseUpgrade011_012 : DatabaseUpgradeBase
  {
    public IndexDatabaseUpgrade011_012(IndexDatabaseUpgradeManager manager)
      : base(manager, new Version(0, 11), new Version(0, 12))
    {
    }

    public new IndexDatabaseUpgradeManager Manager
    {
      get { return (IndexDatabaseUpgradeManager)base.Manager; }
    }

    protected override string LogCategory
    {
      get { return "Loupe.Data.Upgrade"; }
    }

    protected override void OnSchemaUpgrade(ProgressMonitorStack progressMonitors)
    {
      //nothing required
    }

    protected override void OnAfterSchemaUpgrade(ProgressMonitorStack progressMonitors)
    {
      //nothing required
    }

    protected override void OnStoredProcUpgrade(ProgressMonitorStack progressMonitors)
    {
      //create stored procedures...
      ExecuteSql(IndexDatabaseUpgradeSQL.Upgrade012StoredProcs, true);
    }

    protected override void OnUpgradeAbort(ProgressMonitorStack progressMonitors)
    {
      //nothing required
    }

    protected override void OnUpgradeCommit(ProgressMonitorStack progressMonitors)
    {
      //nothing required
    }
  }

  /// <summary>
  /// 0.12 to 0.13 adds to the schema and runs no procedures script at all.
  /// </summary>
  internal class IndexDatabaseUpgrade012_013 : DatabaseUpgradeBase
  {
    public IndexDatabaseUpgrade012_013(IndexDatabaseUpgradeManager manager)
      : base(manager, new Version(0, 12), new Version(0, 13))
    {
    }

    public new IndexDatabaseUpgradeManager Manager
    {
      get { return (IndexDatabaseUpgradeManager)base.Manager; }
    }

    protected override string LogCategory
    {
      get { return "Loupe.Data.Upgrade"; }
    }

    protected override void OnSchemaUpgrade(ProgressMonitorStack progressMonitors)
    {
      //Loupe 2.0 repository additional fields...
      ExecuteSql(IndexDatabaseUpgradeSQL.Upgrade013Schema, true);
    }

    protected override void OnAfterSchemaUpgrade(ProgressMonitorStack progressMonitors)
    {
      //nothing required
    }

    protected override void OnStoredProcUpgrade(ProgressMonitorStack progressMonitors)
    {
      //Loupe 2.0 uses the same stored procs as the prior version
    }

    protected override void OnUpgradeAbort(ProgressMonitorStack progressMonitors)
    {
      //nothing required
    }

    protected override void OnUpgradeCommit(ProgressMonitorStack progressMonitors)
    {
      //nothing required
    }
  }

  /// <summary>
  /// 0.13 to 0.14 is the reverse of the previous step: no schema change, only a new procedures
  /// script.
  /// </summary>
  internal class IndexDatabaseUpgrade013_014 : DatabaseUpgradeBase
  {
    public IndexDatabaseUpgrade013_014(IndexDatabaseUpgradeManager manager)
      : base(manager, new Version(0, 13), new Version(0, 14))
    {
    }

    public new IndexDatabaseUpgradeManager Manager
    {
      get { return (IndexDatabaseUpgradeManager)base.Manager; }
    }

    protected override string LogCategory
    {
      get { return "Loupe.Data.Upgrade"; }
    }

    protected override void OnSchemaUpgrade(ProgressMonitorStack progressMonitors)
    {
      //nothing required
    }

    protected override void OnAfterSchemaUpgrade(ProgressMonitorStack progressMonitors)
    {
      //nothing required
    }

    protected override void OnStoredProcUpgrade(ProgressMonitorStack progressMonitors)
    {
      //Loupe 2.0 used updated procs
      ExecuteSql(IndexDatabaseUpgradeSQL.Upgrade014StoredProcs, true);
    }

    protected override void OnUpgradeAbort(ProgressMonitorStack progressMonitors)
    {
      //nothing required
    }

    protected override void OnUpgradeCommit(ProgressMonitorStack progressMonitors)
    {
      //nothing required
    }
  }

  /// <summary>
  /// 0.14 to 0.15: both the schema and the procedures change in this step and in the next.
  /// </summary>
  internal class IndexDatabaseUpgrade014_015 : DatabaseUpgradeBase
  {
    public IndexDatabaseUpgrade014_015(IndexDatabaseUpgradeManager manager)
      : base(manager, new Version(0, 14), new Version(0, 15))
    {
    }

    public new IndexDatabaseUpgradeManager Manager
    {
      get { return (IndexDatabaseUpgradeManager)base.Manager; }
    }

    protected override string LogCategory
    {
      get { return "Loupe.Data.Upgrade"; }
    }

    protected override void OnSchemaUpgrade(ProgressMonitorStack progressMonitors)
    {
      //Loupe 2.1 update performance indexes
      ExecuteSql(IndexDatabaseUpgradeSQL.Upgrade015Schema, true);
    }

    protected override void OnAfterSchemaUpgrade(ProgressMonitorStack progressMonitors)
    {
      //nothing required
    }

    protected override void OnStoredProcUpgrade(ProgressMonitorStack progressMonitors)
    {
      //Loupe 2.1 uses updated procs
      ExecuteSql(IndexDatabaseUpgradeSQL.Upgrade015StoredProcs, true);
    }

    protected override void OnUpgradeAbort(ProgressMonitorStack progressMonitors)
    {
      //nothing required
    }

    protected override void OnUpgradeCommit(ProgressMonitorStack progressMonitors)
    {
      //nothing required
    }
  }

  /// <summary>
  /// 0.15 to 0.16: a schema script, then a procedures script, in the same pattern as 0.14 to 0.15.
  /// </summary>
  internal class IndexDatabaseUpgrade015_016 : DatabaseUpgradeBase
  {
    public IndexDatabaseUpgrade015_016(IndexDatabaseUpgradeManager manager)
      : base(manager, new Version(0, 15), new Version(0, 16))
    {
    }

    public new IndexDatabaseUpgradeManager Manager
    {
      get { return (IndexDatabaseUpgradeManager)base.Manager; }
    }

    protected override string LogCategory
    {
      get { return "Loupe.Data.Upgrade"; }
    }

    protected override void OnSchemaUpgrade(ProgressMonitorStack progressMonitors)
    {
      //Loupe 2.2 update performance indexes
      ExecuteSql(IndexDatabaseUpgradeSQL.Upgrade016Schema, true);
    }

    protected override void OnAfterSchemaUpgrade(ProgressMonitorStack progressMonitors)
    {
      //nothing required
    }

    protected override void OnStoredProcUpgrade(ProgressMonitorStack progressMonitors)
    {
      //Loupe 2.2 uses updated procs
      ExecuteSql(IndexDatabaseUpgradeSQL.Upgrade016StoredProcs, true);
    }

    protected override void OnUpgradeAbort(ProgressMonitorStack progressMonitors)
    {
      //nothing required
    }

    protected override void OnUpgradeCommit(ProgressMonitorStack progressMonitors)
    {
      //nothing required
    }
  }

  /// <summary>
  /// 0.16 to 0.17: a schema script and a procedures script, plus a script at commit time.
  /// </summary>
  internal class IndexDatabaseUpgrade016_017 : DatabaseUpgradeBase
  {
    public IndexDatabaseUpgrade016_017(IndexDatabaseUpgradeManager manager)
      : base(manager, new Version(0, 16), new Version(0, 17))
    {
    }

    public new IndexDatabaseUpgradeManager Manager
    {
      get { return (IndexDatabaseUpgradeManager)base.Manager; }
    }

    protected override string LogCategory
    {
      get { return "Loupe.Data.Upgrade"; }
    }

    protected override void OnSchemaUpgrade(ProgressMonitorStack progressMonitors)
    {
      //Loupe update to add extended strings
      ExecuteSql(IndexDatabaseUpgradeSQL.Upgrade017Schema, true);
    }

    protected override void OnAfterSchemaUpgrade(ProgressMonitorStack progressMonitors)
    {
      //nothing required
    }

    protected override void OnStoredProcUpgrade(ProgressMonitorStack progressMonitors)
    {
      //Loupe 2.3 uses updated procs
      ExecuteSql(IndexDatabaseUpgradeSQL.Upgrade017StoredProcs, true);
    }

    protected override void OnUpgradeAbort(ProgressMonitorStack progressMonitors)
    {
      //nothing required
    }

    /// <summary>
    /// This is the only non-empty OnUpgradeCommit in this file. Its script is kept apart from the
    /// schema and procedure scripts and runs from this hook instead.
    /// </summary>
    protected override void OnUpgradeCommit(ProgressMonitorStack progressMonitors)
    {
      //just in case we're making some additional modifications
      ExecuteSql(IndexDatabaseUpgradeSQL.Upgrade017Commit, true);
    }
  }

  /// <summary>
  /// 0.18 to 0.19: all of this step's SQL goes through OnSchemaUpgrade, even though the script
  /// property carries a procedures name. OnStoredProcUpgrade is left empty.
  /// </summary>
  internal class IndexDatabaseUpgrade018_019 : DatabaseUpgradeBase
  {
    public IndexDatabaseUpgrade018_019(IndexDatabaseUpgradeManager manager)
      : base(manager, new Version(0, 18), new Version(0, 19))
    {
    }

    public new IndexDatabaseUpgradeManager Manager
    {
      get { return (IndexDatabaseUpgradeManager)base.Manager; }
    }

    protected override string LogCategory
    {
      get { return "Loupe.Data.Upgrade"; }
    }

    protected override void OnSchemaUpgrade(ProgressMonitorStack progressMonitors)
    {
      //vNext update for Durandal data
      ExecuteSql(IndexDatabaseUpgradeSQL.Upgrade019StoredProcs, true);
    }

    protected override void OnAfterSchemaUpgrade(ProgressMonitorStack progressMonitors)
    {
      //nothing required
    }

    protected override void OnStoredProcUpgrade(ProgressMonitorStack progressMonitors)
    {
      //nothing required
    }

    protected override void OnUpgradeAbort(ProgressMonitorStack progressMonitors)
    {
      //nothing required
    }

    protected override void OnUpgradeCommit(ProgressMonitorStack progressMonitors)
    {
      //nothing required
    }
  }

  /// <summary>
  /// 0.19 to 0.20 uses the same layout as 0.18 to 0.19: one script in the schema hook and nothing
  /// in the procedures hook.
  /// </summary>
  internal class IndexDatabaseUpgrade019_020 : DatabaseUpgradeBase
  {
    public IndexDatabaseUpgrade019_020(IndexDatabaseUpgradeManager manager)
      : base(manager, new Version(0, 19), new Version(0, 20))
    {
    }

    public new IndexDatabaseUpgradeManager Manager
    {
      get { return (IndexDatabaseUpgradeManager)base.Manager; }
    }

    protected override string LogCategory
    {
      get { return "Loupe.Data.Upgrade"; }
    }

    protected override void OnSchemaUpgrade(ProgressMonitorStack progressMonitors)
    {
      //vNext update for transaction timers
      ExecuteSql(IndexDatabaseUpgradeSQL.Upgrade020StoredProcs, true);
    }

    protected override void OnAfterSchemaUpgrade(ProgressMonitorStack progressMonitors)
    {
      //nothing required
    }

    protected override void OnStoredProcUpgrade(ProgressMonitorStack progressMonitors)
    {
      //nothing required
    }

    protected override void OnUpgradeAbort(ProgressMonitorStack progressMonitors)
    {
      //nothing required
    }

    protected override void OnUpgradeCommit(ProgressMonitorStack progressMonitors)
    {
      //nothing required
    }
  }

  /// <summary>
  /// Owns the list of upgrade modules and the provider operations that bracket an upgrade run.
  /// </summary>
  internal class IndexDatabaseUpgradeManager : DatabaseUpgradeManagerBase
  {
    /// <summary>
    /// This is the highest version the manager reports through OnInitialize. Keep it in step with
    /// the last module added in OnUpgradeModulesCreate, which is named for 0.24 to 0.25.
    /// </summary>
    private readonly Version m_LatestVersion = new Version(0, 25);

    /// <summary>
    /// The provider is held by the base class and reached here and in every module through
    /// Provider.
    /// </summary>
    internal IndexDatabaseUpgradeManager(DatabaseProviderBase provider)
      : base(provider)
    {
    }

    /// <summary>
    /// Reads the current version from the database through the provider each time initialization
    /// runs, and pairs it with the fixed latest version. For a database at 0.12, the outputs would
    /// be 0.12 and 0.25.
    /// </summary>
    protected override void OnInitialize(out Version currentVersion, out Version latestVersion)
    {
      currentVersion = this.Provider.GetVersion();
      latestVersion = m_LatestVersion;
    }

    /// <summary>
    /// Builds a fresh list of modules on each call, all sharing this manager, in ascending version
    /// order. The order of the Add calls becomes the order of the returned array, so a new step
    /// belongs at the end.
    /// </summary>
    protected override DatabaseUpgradeBase[] OnUpgradeModulesCreate()
    {
      //tell the base class about all of our upgrade modules...
      var upgrades = new List<DatabaseUpgradeBase>();

      upgrades.Add(new IndexDatabaseUpgrade0_01(this));
      upgrades.Add(new IndexDatabaseUpgrade01_02(this));
      upgrades.Add(new IndexDatabaseUpgrade02_03(this));
      upgrades.Add(new IndexDatabaseUpgrade03_04(this));
      upgrades.Add(new IndexDatabaseUpgrade04_05(this));
      upgrades.Add(new IndexDatabaseUpgrade05_06(this));
      upgrades.Add(new IndexDatabaseUpgrade06_07(this));
      upgrades.Add(new IndexDatabaseUpgrade07_08(this));
      upgrades.Add(new IndexDatabaseUpgrade08_09(this));
      upgrades.Add(new IndexDatabaseUpgrade09_010(this));
      upgrades.Add(new IndexDatabaseUpgrade010_011(this));
      upgrades.Add(new IndexDatabaseUpgrade011_012(this));
      upgrades.Add(new IndexDatabaseUpgrade012_013(this));
      upgrades.Add(new IndexDatabaseUpgrade013_014(this));
      upgrades.Add(new IndexDatabaseUpgrade014_015(this));
      upgrades.Add(new IndexDatabaseUpgrade015_016(this));
      upgrades.Add(new IndexDatabaseUpgrade016_017(this));
      upgrades.Add(new IndexDatabaseUpgrade017_018(this));
      upgrades.Add(new IndexDatabaseUpgrade018_019(this));
      upgrades.Add(new IndexDatabaseUpgrade019_020(this));
      upgrades.Add(new IndexDatabaseUpgrade020_021(this));
      upgrades.Add(new IndexDatabaseUpgrade021_022(this));
      upgrades.Add(new IndexDatabaseUpgrade022_023(this));
      upgrades.Add(new IndexDatabaseUpgrade023_024(this));
      // This is the last registered step; its name ends at 0.25, the same value as
      // m_LatestVersion.
      upgrades.Add(new IndexDatabaseUpgrade024_025(this));
      //as we add new upgrades, we'll add them here.

      return upgrades.ToArray();
    }

    /// <summary>
    /// The backup made here is the copy that Restore in OnUpgradeAbort and CleanupBackup in
    /// OnUpgradeCommit work with.
    /// </summary>
    protected override void OnUpgradeStart()
    {
      //we just need to backup
      this.Provider.Backup();
    }

    /// <summary>
    /// Compacts first and only then deletes the backup, so if Compact throws, CleanupBackup is
    /// never reached and the backup file is left in place.
    /// </summary>
    protected override void OnUpgradeCommit()
    {
      //compact it...
      this.Provider.Compact();

      //and then get rid of the old backup file
      this.Provider.CleanupBackup();
    }

    /// <summary>
    /// Restores from the backup instead of relying on the modules' own abort hooks, which are empty
    /// in every module in this file.
    /// </summary>
    protected override void OnUpgradeAbort()
    {
      //restore the backup
      this.Provider.Restore();
    }
  }
}
