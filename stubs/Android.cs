// Stand-in for the Android host (Xamarin.Android's Android.* namespaces) on the desktop: only the
// members that src/Activity1.cs and src/Resource.Designer.cs use. There is no phone here, so the
// views and flags only keep what they are given.
using System;

namespace Android.Content
{
    public class Context { }

    public class Intent { }
}

namespace Android.Content.PM
{
    public enum LaunchMode { Standard = 0, SingleTop = 1, SingleTask = 2, SingleInstance = 3 }

    public enum ScreenOrientation { Unspecified = -1, Landscape = 0, Portrait = 1 }

    [Flags]
    public enum ConfigChanges { Keyboard = 0x10, KeyboardHidden = 0x20, Orientation = 0x80, ScreenSize = 0x400 }
}

namespace Android.OS
{
    public class Bundle { }

    public static class Build
    {
        public static class VERSION
        {
            /// <summary>The SDK level as text, as a phone reports it.</summary>
            public static string Sdk => "28";
        }
    }
}

namespace Android.Runtime
{
    public static class ResourceIdManager
    {
        static bool idsUpdated;

        /// <summary>Sets the library resource ids from the app's Resource class, once.</summary>
        public static void UpdateIdValues()
        {
            if (idsUpdated) { return; }
            idsUpdated = true;
            MoneyRunner.Resource.UpdateIdValues();
        }
    }
}

namespace Android.Views
{
    public class View { }

    [Flags]
    public enum SystemUiFlags { Visible = 0, LowProfile = 1, HideNavigation = 2, Fullscreen = 4, Immersive = 2048, ImmersiveSticky = 4096 }

    [Flags]
    public enum StatusBarVisibility { Visible = 0, Hidden = 1 }
}

namespace Android.Widget
{
    public class FrameLayout : Android.Views.View
    {
        public FrameLayout(Android.Content.Context context) { }

        public Android.Views.StatusBarVisibility SystemUiVisibility { get; set; }

        public void AddView(Android.Views.View child) { }
    }
}

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public bool MainLauncher { get; set; }
        public string Icon { get; set; }
        public string Theme { get; set; }
        public bool AlwaysRetainTaskState { get; set; }
        public Android.Content.PM.LaunchMode LaunchMode { get; set; }
        public Android.Content.PM.ScreenOrientation ScreenOrientation { get; set; }
        public Android.Content.PM.ConfigChanges ConfigurationChanges { get; set; }
    }

    public enum Result { Canceled = 0, Ok = -1, FirstUser = 1 }

    public class Activity : Android.Content.Context
    {
        protected virtual void OnCreate(Android.OS.Bundle savedInstanceState) { }

        protected virtual void OnPause() { }

        protected virtual void OnActivityResult(int requestCode, Result resultCode, Android.Content.Intent data) { }

        public void SetContentView(Android.Views.View view) { }

        /// <summary>Closing the app's last activity ends its process.</summary>
        public void FinishAffinity()
        {
            Environment.Exit(0);
        }

        /// <summary>What the system does when it starts the activity.</summary>
        internal void Launch(Android.OS.Bundle savedInstanceState)
        {
            OnCreate(savedInstanceState);
        }

        /// <summary>What the system does when an activity started for a result returns.</summary>
        internal void DeliverResult(int requestCode, Result resultCode, Android.Content.Intent data)
        {
            OnActivityResult(requestCode, resultCode, data);
        }
    }
}

namespace Microsoft.Xna.Framework
{
    /// <summary>Stand-in for MonoGame's Android-only activity base class.</summary>
    public class AndroidGameActivity : Android.App.Activity { }
}
