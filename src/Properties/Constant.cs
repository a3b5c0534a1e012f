/*
 * Holds the type-name prefix for settings update steps and the appsettings.json path, resolved
 * against the running program's base folder.
 */
using System;
using System.IO;

namespace PELDEBEX.ServerCluster.Personal.Properties
{
	public static class Constant
	{
		/// <summary>
		///   设置更新步骤的类型名前缀，其后跟步骤的版本号。
		/// </summary>
		public const string AppSettingsUpdateServiceTypePrefix = "AppSettingsUpdateServiceV";

		public static readonly string AppSettingsJsonPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, AppSettingsConstants.AppSettingsFilename);
	}
}
