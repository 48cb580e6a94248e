using System;
using System.Net;
using System.Reflection;

namespace MinoLor.Fss.Core.Tools
{
	/// <summary>
	/// Сведения о системе, на которой работает сервис
	/// </summary>
	public static class SysInfo
	{
		/// <summary>
		/// HTML-страница со сведениями о системе
		/// </summary>
		public static string GetSysInfo()
		{
			return "<html><head><meta charset=\"utf-8\"><title>SysInfo</title></head><body><table>" +
				Row("OS", Environment.OSVersion.ToString()) +
				Row("Runtime", Environment.Version.ToString()) +
				Row("Machine", Environment.MachineName) +
				Row("Service", Assembly.GetExecutingAssembly().GetName().Version.ToString()) +
				"</table></body></html>";
		}

		private static string Row(string name, string value)
		{
			// Only the value is HTML-encoded, so machine names or version text cannot break the
			// markup; names are literals passed by this class.
			return "<tr><td>" + name + "</td><td>" + WebUtility.HtmlEncode(value) + "</td></tr>";
		}
	}
}
