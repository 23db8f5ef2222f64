// Stand-in for Xamarin.Android (Mono.Android): the Android types that Activity1 uses, plain holders.
using System;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;

namespace Android.App
{
	/// <summary>Android's activity: a Context with a window and the lifecycle callbacks the project overrides.</summary>
	public class Activity : Context
	{
		/// <summary>Raised by MoveTaskToBack: the host decides what leaving the app means here (AndroidHost ends the program).</summary>
		public event EventHandler MovedTaskToBack;

		public Context ApplicationContext { get; } = new Context();

		public Window Window { get; } = new Window();

		protected virtual void OnCreate(Bundle savedInstanceState)
		{
		}

		protected virtual void OnResume()
		{
		}

		public virtual void OnBackPressed()
		{
		}

		public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults)
		{
		}

		protected virtual void OnActivityResult(int requestCode, Result resultCode, Intent data)
		{
		}

		/// <summary>There is no view system here: the game opens its own window, so the view (null here) is ignored.</summary>
		public void SetContentView(View view)
		{
		}

		public bool MoveTaskToBack(bool nonRoot)
		{
			MovedTaskToBack?.Invoke(this, EventArgs.Empty);
			return true;
		}

		/// <summary>What the Android system does to start the activity: calls OnCreate.</summary>
		public void PerformCreate(Bundle savedInstanceState)
		{
			OnCreate(savedInstanceState);
		}

		/// <summary>What the Android system does when the activity comes to the front: calls OnResume.</summary>
		public void PerformResume()
		{
			OnResume();
		}
	}

	/// <summary>The manifest entry of an activity: only read by Android's build tools.</summary>
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ActivityAttribute : Attribute
	{
		public string Label { get; set; }
		public bool MainLauncher { get; set; }
		public string Icon { get; set; }
		public string Theme { get; set; }
		public bool AlwaysRetainTaskState { get; set; }
		public LaunchMode LaunchMode { get; set; }
		public ScreenOrientation ScreenOrientation { get; set; }
		public ConfigChanges ConfigurationChanges { get; set; }
	}

	/// <summary>The result code handed to OnActivityResult.</summary>
	public enum Result
	{
	}
}

namespace Android.Content
{
	/// <summary>Android's context: here only passed around.</summary>
	public class Context
	{
	}

	/// <summary>Android's intent: here only passed around.</summary>
	public class Intent
	{
	}
}

namespace Android.Content.PM
{
	/// <summary>Manifest launch modes.</summary>
	public enum LaunchMode
	{
		SingleInstance
	}

	/// <summary>Manifest screen orientations.</summary>
	public enum ScreenOrientation
	{
		SensorLandscape
	}

	/// <summary>Manifest configuration changes the activity handles itself.</summary>
	[Flags]
	public enum ConfigChanges
	{
		Orientation = 0x80,
		Keyboard = 0x10,
		KeyboardHidden = 0x20
	}

	/// <summary>A permission request's answer.</summary>
	public enum Permission
	{
	}
}

namespace Android.OS
{
	/// <summary>Android's saved instance state: the host passes null.</summary>
	public class Bundle
	{
	}
}

namespace Android.Views
{
	/// <summary>A view: holds its system UI flags.</summary>
	public class View
	{
		public StatusBarVisibility SystemUiVisibility { get; set; }
	}

	/// <summary>The activity's window.</summary>
	public class Window
	{
		public View DecorView { get; } = new View();
	}

	/// <summary>The type of View.SystemUiVisibility; values come from SystemUiFlags.</summary>
	[Flags]
	public enum StatusBarVisibility
	{
	}

	/// <summary>System UI flags (navigation and status bars).</summary>
	[Flags]
	public enum SystemUiFlags
	{
		HideNavigation = 0x2,
		Fullscreen = 0x4,
		LayoutStable = 0x100,
		LayoutHideNavigation = 0x200,
		LayoutFullscreen = 0x400,
		ImmersiveSticky = 0x1000
	}
}

namespace Android.Widget
{
	/// <summary>A layout view.</summary>
	public class FrameLayout : View
	{
	}
}
