/*
 * Makes sure muso.ini, next to the installed assembly, has a sharedFolder setting, writing the
 * default music folder when none is set. Any error is logged and rethrown with a friendlier
 * message, so the base install step is not reached.
 */
using System;
using System.IO;
using System.ComponentModel;
using System.Collections;
using System.Configuration.Install;
using CustomFunctions;
using MP3db;

namespace Muso
{
	/// <summary>
	/// RunInstaller(true) lets installutil find and run this installer.
	/// </summary>
	[RunInstaller(true)]
	public class InstallMe : Installer
	{
		private IContainer components;

		public InstallMe()
		{
			InitializeComponent();
		}
		public override void Install(IDictionary stateSaver)
		{
			try
			{
				// Mono's installutil gives the installer no context: the assembly is then its own path.
				FileInfo p = new FileInfo(Context != null ? Context.Parameters["assemblypath"] : GetType().Assembly.Location);
				IniReader ir = new IniReader(Path.Combine(p.DirectoryName, "muso.ini"));
				// A non-empty existing value is left as it is, so reinstalling keeps the user's
				// folder.
				if (ir.ReadString("Settings", "sharedFolder", "") == "")
				{
					ir.Write("Settings", "sharedFolder", MyMusic.DefaultSharedMusoFolder);
				}
			}
			catch(Exception ex)
			{
				LogDebug.WriteLine("Install fail: " + ex.Message);
				// The throw skips base.Install, and only the message of the original exception is
				// carried over.
				throw new Exception("Sorry, the installation failed: " + ex.Message);
			}
			base.Install(stateSaver);
		}

		public override void Uninstall(IDictionary savedState)
		{
			base.Uninstall(savedState);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			components = new Container();
		}
	}
}
