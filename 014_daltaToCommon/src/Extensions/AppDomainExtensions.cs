/*
 * Helpers for AppDomains. One creates a new named domain that copies the current domain's evidence
 * and setup. The other resolves the base directory: the relative search path is joined to the base
 * directory with Path.Combine when it is set, otherwise the base directory is returned alone.
 */
using System;
using System.IO;

namespace daltaTo.Common.Extensions
{
	public static class AppDomainExtensions
	{
		public static AppDomain CreateTemporaryAppDomain(string friendlyName)
		{
			return CreateTemporaryAppDomain(AppDomain.CurrentDomain, friendlyName);
		}
		public static AppDomain CreateTemporaryAppDomain(this AppDomain currentDomain, string friendlyName)
		{
			return AppDomain.CreateDomain(friendlyName, currentDomain.Evidence, currentDomain.SetupInformation);
		}

		public static string GetBaseDirectory(this AppDomain domain)
		{
			var root = domain.BaseDirectory;
			var relative = domain.RelativeSearchPath;

			if(!string.IsNullOrEmpty(relative))
			{
				return Path.Combine(root, relative);
			}

			return root;
		}
	}
}
