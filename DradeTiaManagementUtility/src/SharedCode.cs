/*
 * Builds SQL Server connection strings from SharedValues settings, finds the running assembly's
 * directory, and converts between Windows account names and SID strings.
 */
using System;
using System.Security.Principal;
using System.Windows.Forms;
using System.IO;

namespace DradeTia.Management.Utility
{
	internal static class SharedCode
	{
		internal static string GetSqlConnectionString()
		{
			var sSqlCon = string.Empty;

			// If either the server or the database name is missing, callers get an empty string
			// instead of a connection string.
			if (!string.IsNullOrEmpty(SharedValues.DBServerName) && !string.IsNullOrEmpty(SharedValues.DBName))
			{
				if (!SharedValues.DBConnectUseIntegrated)
				{
					// The third slot takes the credential fragment the helper builds from the
					// stored user name and password.
					sSqlCon = string.Format(@"Data Source='{0}';Initial Catalog='{1}';{2};MultipleActiveResultSets=TRUE;Connection Timeout=30", SharedValues.DBServerName,
											SharedValues.DBName, Application_Shared.SQLDatabaseHelper.UserLogin(SharedValues.DBServerUsrName, SharedValues.DBServerPwd));

				}
				else
				{
					sSqlCon = string.Format(@"Data Source='{0}';Initial Catalog='{1}';Integrated Security=SSPI;Trusted_Connection=TRUE;MultipleActiveResultSets=TRUE;Connection Timeout=30", SharedValues.DBServerName, SharedValues.DBName);
				}

				return sSqlCon;
			}
			else
			{
				return string.Empty;
			}
		}

		internal static string AssemblyDirectory
		{
			get
			{
				string codeBase = System.Reflection.Assembly.GetExecutingAssembly().CodeBase;
				UriBuilder uri = new UriBuilder(codeBase);
				// CodeBase is a URI, so escapes such as %20 are turned back into spaces before the
				// file name is stripped.
				string path = Uri.UnescapeDataString(uri.Path);
				return Path.GetDirectoryName(path);
			}
		}

		internal static void SelectDirectoryItem(Control te)
		{
		}

		internal static string GetNtAccountFromStringSid(string sidStr)
		{
			string acct;

			try
			{
				SecurityIdentifier s = new System.Security.Principal.SecurityIdentifier(sidStr);
				acct = s.Translate(typeof(NTAccount)).Value;
			}
			catch (Exception)
			{
				// Any translation failure returns the input unchanged, so callers can tell a
				// failure only by comparing the result to the input.
				acct = sidStr;
			}

			return acct;
		}

		internal static string GetStringSidFromNtAccount(string ntAcct)
		{
			string strSid;

			try
			{
				NTAccount a = new System.Security.Principal.NTAccount(ntAcct);
				SecurityIdentifier s = (SecurityIdentifier)a.Translate(typeof(SecurityIdentifier));
				strSid = s.ToString();
			}
			catch (Exception)
			{
				// As in the reverse method, a failed lookup hands back the account name itself
				// rather than a SID.
				strSid = ntAcct;
			}

			return strSid;
		}
	}
}
