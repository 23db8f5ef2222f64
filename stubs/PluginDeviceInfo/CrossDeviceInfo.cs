// Stand-in for Plugin.DeviceInfo: describes this machine.
using System;
using System.Runtime.InteropServices;

namespace Plugin.DeviceInfo
{
	/// <summary>The kind of device.</summary>
	public enum Idiom
	{
		Desktop
	}

	/// <summary>The operating system.</summary>
	public enum Platform
	{
		Linux,
		Windows,
		MacOS,
		Unknown
	}

	/// <summary>Facts about the device the game runs on.</summary>
	public class DeviceInfo
	{
		public Idiom Idiom => Idiom.Desktop;

		public Platform Platform => OperatingSystem.IsLinux() ? Platform.Linux
			: OperatingSystem.IsWindows() ? Platform.Windows
			: OperatingSystem.IsMacOS() ? Platform.MacOS
			: Platform.Unknown;

		public string Manufacturer => RuntimeInformation.OSDescription;

		public string DeviceName => Environment.MachineName;
	}

	/// <summary>Gives the current device's info.</summary>
	public static class CrossDeviceInfo
	{
		public static DeviceInfo Current { get; } = new DeviceInfo();
	}
}
