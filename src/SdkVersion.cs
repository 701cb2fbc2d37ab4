/*
 * Exposes the assembly's name and version, read once at type initialization, and a combined
 * description text.
 */
using System;

namespace com.garreza.aiutino.apiclient
{
	public static class SdkVersion
	{
		public static Version Version { get; } = typeof(SdkVersion).Assembly.GetName().Version;

		public static string Name { get; } = typeof(SdkVersion).Assembly.GetName().Name;

        public static string Description { get; } = $"{Name} v. {Version.ToString()}";
	}
}
