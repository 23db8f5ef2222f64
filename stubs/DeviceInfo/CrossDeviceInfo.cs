// Stand-in for Plugin.DeviceInfo (Xam.Plugin.DeviceInfo): what the analytics events say about this machine.
using System;
using System.IO;

namespace Plugin.DeviceInfo
{
	public enum Idiom
	{
		Desktop
	}

	public enum Platform
	{
		Windows,
		macOS,
		Linux
	}

	/// <summary>
	/// This machine's kind, system, maker and name.
	/// </summary>
	public class DeviceInfo
	{
		private const string VendorFile = "/sys/class/dmi/id/sys_vendor";

		public Idiom Idiom => Idiom.Desktop;

		public Platform Platform => OperatingSystem.IsWindows() ? Platform.Windows : OperatingSystem.IsMacOS() ? Platform.macOS : Platform.Linux;

		public string Manufacturer { get; } = File.Exists(VendorFile) ? File.ReadAllText(VendorFile).Trim() : "Unknown";

		public string DeviceName => Environment.MachineName;
	}

	/// <summary>
	/// The one device.
	/// </summary>
	public static class CrossDeviceInfo
	{
		public static DeviceInfo Current { get; } = new DeviceInfo();
	}
}
