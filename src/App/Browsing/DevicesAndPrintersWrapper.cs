/*
 * Windows printing helpers. They check whether a default print queue exists, open the Control
 * Panel printer page, and print a URI through rundll32 with mshtml's PrintHTML entry.
 */
using System;
using System.Diagnostics;
using System.IO;
using LanlaZa.DentalDesktop.EmbeddedBrowser.Wrappers;
using LanlaZa.ErrorHandling;

namespace App.Browsing {
	internal sealed class DevicesAndPrintersWrapper : IDevicesAndPrintersWrapper {
		public bool IsDefaultPrinterSet() {
			try {
				using (var queue = System.Printing.LocalPrintServer.GetDefaultPrintQueue()) {
					return !string.IsNullOrEmpty(queue.FullName);
				}
			} catch (Exception e) {
				Log.Error(e.Message);
				return false;
			}
		}

		public void ShowDevicesAndPrintersSettings() {
			// Process.Start may return null here, hence the null-conditional Dispose.
			Process.Start(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.System), @"control.exe"), "/name Microsoft.DevicesAndPrinters")?.Dispose();
		}

		public void PrintHtmlDocument(Uri uri) {
			using (var process = new Process()) {
				var folderPath = Environment.GetFolderPath(Environment.SpecialFolder.System);
				process.StartInfo.FileName = folderPath + @"\rundll32.exe";
				// The URI is wrapped in double quotes. The print process is not awaited; disposing
				// the Process object only releases its handle.
				process.StartInfo.Arguments = folderPath + @"\mshtml.dll,PrintHTML """ + uri + "\"";
				process.Start();
			}
		}
	}
}
