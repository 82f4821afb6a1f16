/*
 * Stand-in for Android.Content (contexts, intents, receivers, the content resolver), its PM and Res
 * parts, Android.Net.Uri and the support library's ContextCompat and FileProvider. A context hands
 * its work (starting activities, permissions, broadcasts, files) to the phone in Phone.cs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Android.Content.PM;
using Android.Content.Res;
using Android.Device;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Util;

namespace Android.Content
{
    public abstract class Context : Java.Lang.Object
    {
        public const string InputMethodService = "input_method";
        public const string LocationService = "location";
        public const string PrintService = "print";
        public const string WindowService = "window";

        public virtual Context ApplicationContext => Android.App.Application.Context;

        public virtual PackageManager PackageManager => Phone.PackageManager;

        public virtual string PackageName => Phone.PackageName;

        public virtual Resources Resources => Phone.Resources;

        public virtual AssetManager Assets { get; } = new AssetManager();

        public virtual Java.IO.File CacheDir => Phone.Folder("cache");

        public virtual Java.IO.File FilesDir => Phone.Folder("files");

        public virtual ContentResolver ContentResolver { get; } = new ContentResolver();

        public virtual Java.Lang.Object GetSystemService(string name) => Phone.GetSystemService(name);

        public virtual void StartActivity(Intent intent) => Phone.StartActivity(this, intent, -1);

        public virtual void SendBroadcast(Intent intent) => Phone.SendBroadcast(this, intent);

        public virtual Intent RegisterReceiver(BroadcastReceiver receiver, IntentFilter filter)
        {
            Phone.Receivers.Add((receiver, filter));
            // Returns null whatever the filter, since no sticky broadcast is kept; Android returns
            // the last sticky intent that matches.
            return null;
        }

        public virtual void UnregisterReceiver(BroadcastReceiver receiver) => Phone.Receivers.RemoveAll(r => r.Receiver == receiver);

        public Permission CheckSelfPermission(string permission) => Phone.CheckPermission(permission);
    }

    public class ContextWrapper : Context
    {
    }

    public abstract class BroadcastReceiver : Java.Lang.Object
    {
        public abstract void OnReceive(Context context, Intent intent);
    }

    public class IntentFilter : Java.Lang.Object
    {
        public IntentFilter(string action)
        {
            Action = action;
        }

        public string Action { get; }
    }

    public sealed class ComponentName : Java.Lang.Object, IParcelable
    {
        public ComponentName(string pkg, string cls)
        {
            PackageName = pkg;
            ClassName = cls;
        }

        public ComponentName(Context context, Type type) : this(context?.PackageName ?? Phone.PackageName, type.FullName)
        {
            Type = type;
        }

        public string PackageName { get; }

        public string ClassName { get; }

        /// <summary>
        /// The activity class of an explicit intent within the app.
        /// </summary>
        internal Type Type { get; }
    }

    [Flags]
    public enum ActivityFlags
    {
        GrantReadUriPermission = 1,
        GrantWriteUriPermission = 2,
        ClearTask = 32768,
        ClearWhenTaskReset = 524288,
        NewDocument = 524288,
        ExcludeFromRecents = 8388608,
        ClearTop = 67108864,
        MultipleTask = 134217728,
        NewTask = 268435456,
        NoHistory = 1073741824
    }

    public class ActivityNotFoundException : Exception
    {
        public ActivityNotFoundException(string message) : base(message)
        {
        }
    }

    public sealed class IntentSender : Java.Lang.Object
    {
        public class SendIntentException : Exception
        {
        }
    }

    public class Intent : Java.Lang.Object, IParcelable
    {
        public const string ActionChooser = "android.intent.action.CHOOSER";
        public const string ActionDelete = "android.intent.action.DELETE";
        public const string ActionDial = "android.intent.action.DIAL";
        public const string ActionEdit = "android.intent.action.EDIT";
        public const string ActionGetContent = "android.intent.action.GET_CONTENT";
        public const string ActionInsert = "android.intent.action.INSERT";
        public const string ActionMain = "android.intent.action.MAIN";
        public const string ActionMediaScannerScanFile = "android.intent.action.MEDIA_SCANNER_SCAN_FILE";
        public const string ActionPick = "android.intent.action.PICK";
        public const string ActionSend = "android.intent.action.SEND";
        public const string ActionView = "android.intent.action.VIEW";
        public const string CategoryBrowsable = "android.intent.category.BROWSABLE";
        public const string CategoryDefault = "android.intent.category.DEFAULT";
        public const string CategoryLauncher = "android.intent.category.LAUNCHER";
        public const string ExtraEmail = "android.intent.extra.EMAIL";
        public const string ExtraInitialIntents = "android.intent.extra.INITIAL_INTENTS";
        public const string ExtraIntent = "android.intent.extra.INTENT";
        public const string ExtraStream = "android.intent.extra.STREAM";
        public const string ExtraSubject = "android.intent.extra.SUBJECT";
        public const string ExtraText = "android.intent.extra.TEXT";
        public const string ExtraTitle = "android.intent.extra.TITLE";

        private readonly Dictionary<string, object> _extras = new Dictionary<string, object>();

        public Intent()
        {
        }

        public Intent(string action)
        {
            Action = action;
        }

        public Intent(string action, Android.Net.Uri uri)
        {
            Action = action;
            Data = uri;
        }

        public Intent(Context packageContext, Type type)
        {
            Component = new ComponentName(packageContext, type);
        }

        public Intent(Intent o)
        {
            Action = o.Action;
            Data = o.Data;
            Type = o.Type;
            Flags = o.Flags;
            Component = o.Component;
            Package = o.Package;
            Categories.AddRange(o.Categories);
            foreach (var extra in o._extras)
            {
                _extras[extra.Key] = extra.Value;
            }
        }

        public string Action { get; set; }

        public Android.Net.Uri Data { get; set; }

        public string Type { get; set; }

        public ActivityFlags Flags { get; set; }

        public ComponentName Component { get; set; }

        public string Package { get; set; }

        public List<string> Categories { get; } = new List<string>();

        public Intent SetAction(string action)
        {
            Action = action;
            return this;
        }

        public Intent SetData(Android.Net.Uri data)
        {
            Data = data;
            return this;
        }

        public Intent SetType(string type)
        {
            Type = type;
            return this;
        }

        public Intent SetDataAndType(Android.Net.Uri data, string type)
        {
            Data = data;
            Type = type;
            return this;
        }

        public Intent SetPackage(string packageName)
        {
            Package = packageName;
            return this;
        }

        public Intent SetComponent(ComponentName component)
        {
            Component = component;
            return this;
        }

        public Intent SetFlags(ActivityFlags flags)
        {
            Flags = flags;
            return this;
        }

        public Intent AddFlags(ActivityFlags flags)
        {
            Flags |= flags;
            return this;
        }

        public Intent AddCategory(string category)
        {
            Categories.Add(category);
            return this;
        }

        public Intent PutExtra(string name, string value) => Put(name, value);

        public Intent PutExtra(string name, string[] value) => Put(name, value);

        public Intent PutExtra(string name, int value) => Put(name, value);

        public Intent PutExtra(string name, bool value) => Put(name, value);

        public Intent PutExtra(string name, IParcelable value) => Put(name, value);

        public Intent PutExtra(string name, IParcelable[] value) => Put(name, value);

        private Intent Put(string name, object value)
        {
            _extras[name] = value;
            return this;
        }

        public string GetStringExtra(string name) => _extras.TryGetValue(name, out var v) ? v as string : null;

        public bool GetBooleanExtra(string name, bool defaultValue) => _extras.TryGetValue(name, out var v) && v is bool b ? b : defaultValue;

        public IParcelable GetParcelableExtra(string name) => _extras.TryGetValue(name, out var v) ? v as IParcelable : null;

        public IParcelable[] GetParcelableArrayExtra(string name) => _extras.TryGetValue(name, out var v) ? v as IParcelable[] : null;

        public ComponentName ResolveActivity(PackageManager pm)
        {
            var info = pm.QueryIntentActivities(this, PackageInfoFlags.MatchDefaultOnly).FirstOrDefault();
            // Takes the first matching app, whereas Android may return its resolver activity when
            // several apps match.
            return info == null ? null : new ComponentName(info.ActivityInfo.PackageName, info.ActivityInfo.Name);
        }

        public static Intent CreateChooser(Intent target, string title)
        {
            return new Intent(ActionChooser).PutExtra(ExtraIntent, target).PutExtra(ExtraTitle, title);
        }

        public override string ToString()
        {
            var text = Component?.ClassName ?? Action?.Replace("android.intent.action.", "") ?? "";
            if (Data != null)
            {
                text += " " + Data;
            }
            if (Type != null)
            {
                text += " (" + Type + ")";
            }
            foreach (var extra in _extras)
            {
                var value = extra.Value is Array array ? string.Join(", ", array.Cast<object>()) : extra.Value;
                text += $" {extra.Key.Replace("android.intent.extra.", "")}={value}";
            }
            return text;
        }
    }

    /// <summary>
    /// Reads file and content URIs straight from the files they point at.
    /// </summary>
    public class ContentResolver : Java.Lang.Object
    {
        /// <summary>
        /// Opens the URI's path as a local file even for content URIs, where Android asks the
        /// content provider behind the authority.
        /// </summary>
        public Stream OpenInputStream(Android.Net.Uri uri) => System.IO.File.OpenRead(uri.Path);

        public string GetType(Android.Net.Uri url) => Android.Webkit.MimeTypeMap.Singleton.GetMimeTypeFromExtension(System.IO.Path.GetExtension(url.Path).TrimStart('.'));
    }
}

namespace Android.Content.PM
{
    public enum Permission
    {
        Denied = -1,
        Granted = 0
    }

    [Flags]
    public enum PackageInfoFlags
    {
        Permissions = 4096,
        MatchDefaultOnly = 65536
    }

    public enum ScreenOrientation
    {
        Unspecified = -1,
        Landscape = 0,
        Portrait = 1
    }

    [Flags]
    public enum ConfigChanges
    {
        KeyboardHidden = 32,
        Navigation = 64,
        Orientation = 128,
        ScreenLayout = 256,
        ScreenSize = 1024
    }

    public class PackageItemInfo : Java.Lang.Object
    {
        public string Name { get; set; }

        public string PackageName { get; set; }
    }

    public class ApplicationInfo : PackageItemInfo
    {
    }

    public class ActivityInfo : PackageItemInfo
    {
        public ApplicationInfo ApplicationInfo { get; set; }
    }

    public class ResolveInfo : Java.Lang.Object
    {
        public ActivityInfo ActivityInfo { get; set; }
    }

    public class PackageInfo : Java.Lang.Object
    {
        public string PackageName { get; set; }

        public IList<string> RequestedPermissions { get; set; }
    }

    /// <summary>
    /// Answers from the phone's installed apps and the app's declared permissions.
    /// </summary>
    public class PackageManager : Java.Lang.Object
    {
        public const string FeatureTelephony = "android.hardware.telephony";

        public class NameNotFoundException : Exception
        {
            public NameNotFoundException(string name) : base(name)
            {
            }
        }

        /// <summary>
        /// Only telephony counts as present and every other feature name gives false, unlike a real
        /// device, which reports its own hardware.
        /// </summary>
        public virtual bool HasSystemFeature(string name) => name == FeatureTelephony;

        public virtual IList<ResolveInfo> QueryIntentActivities(Intent intent, PackageInfoFlags flags)
        {
            return Phone.AppsFor(intent).Select(app => new ResolveInfo
            {
                ActivityInfo = new ActivityInfo { Name = app.Activity, PackageName = app.Package, ApplicationInfo = new ApplicationInfo { PackageName = app.Package } }
            }).ToList();
        }

        public virtual Intent GetLaunchIntentForPackage(string packageName)
        {
            var app = Phone.Apps.FirstOrDefault(a => a.Package == packageName);
            // Unlike Android's launch intent, this one carries no launcher category and no NewTask
            // flag.
            return app.Package == null ? null : new Intent(Intent.ActionMain).SetComponent(new ComponentName(app.Package, app.Activity));
        }

        public virtual PackageInfo GetPackageInfo(string packageName, PackageInfoFlags flags)
        {
            // Only the app's own package is known here; Android answers for any installed package
            // and throws only for one that is absent.
            if (packageName != Phone.PackageName)
            {
                throw new NameNotFoundException(packageName);
            }
            return new PackageInfo { PackageName = packageName, RequestedPermissions = Phone.DeclaredPermissions.ToList() };
        }
    }
}

namespace Android.Content.Res
{
    public enum Orientation
    {
        Undefined = 0,
        Portrait = 1,
        Landscape = 2
    }

    public class Configuration : Java.Lang.Object
    {
        public Orientation Orientation { get; set; } = Orientation.Portrait;
    }

    public class AssetManager : Java.Lang.Object
    {
    }

    public class ColorStateList : Java.Lang.Object
    {
        public ColorStateList(int[][] states, int[] colors)
        {
            // Always the first color, or 0 when there are none; Android instead takes the color of
            // an empty, wildcard state set when the list has one.
            DefaultColor = colors.Length > 0 ? colors[0] : 0;
        }

        public int DefaultColor { get; }
    }

    /// <summary>
    /// Drawables come from the app's generated Resource.Drawable class: an id gives a drawable
    /// named after its field.
    /// </summary>
    public class Resources : Java.Lang.Object
    {
        public class Theme : Java.Lang.Object
        {
        }

        public class NotFoundException : Exception
        {
            public NotFoundException(string message) : base(message)
            {
            }
        }

        public DisplayMetrics DisplayMetrics { get; } = new DisplayMetrics();

        public Configuration Configuration { get; } = new Configuration();

        public Drawable GetDrawable(int id) => GetDrawable(id, null);

        public Drawable GetDrawable(int id, Theme theme)
        {
            var name = Phone.ResourceName("Drawable", id) ?? throw new NotFoundException($"Resource ID #0x{id:x}");
            return new Drawable { Name = name };
        }
    }
}

namespace Android.Net
{
    /// <summary>
    /// Keeps the URI as text; file and content URIs name a file by their path.
    /// </summary>
    public class Uri : Java.Lang.Object, IParcelable
    {
        private readonly string _text;

        private Uri(string text)
        {
            _text = text;
        }

        public static Uri Parse(string uriString) => new Uri(uriString);

        public static Uri FromFile(Java.IO.File file) => new Uri("file://" + file.AbsolutePath);

        public string Scheme => _text.Contains(':') ? _text.Substring(0, _text.IndexOf(':')) : null;

        public string Path
        {
            get
            {
                // An opaque URI such as tel:123 gives the text after its scheme here ("123"),
                // where Android's getPath returns null.
                var rest = Scheme == null ? _text : _text.Substring(Scheme.Length + 1);
                if (rest.StartsWith("//"))
                {
                    var slash = rest.IndexOf('/', 2);
                    rest = slash < 0 ? "" : rest.Substring(slash);
                }
                var end = rest.IndexOfAny(new[] { '?', '#' });
                return System.Uri.UnescapeDataString(end < 0 ? rest : rest.Substring(0, end));
            }
        }

        public override string ToString() => _text;
    }
}

namespace Android.Support.V4.Content
{
    public class ContextCompat : Java.Lang.Object
    {
        /// <summary>
        /// The context is ignored here, while Android checks the permission for that context's
        /// process and user.
        /// </summary>
        public static Android.Content.PM.Permission CheckSelfPermission(Android.Content.Context context, string permission) => Phone.CheckPermission(permission);
    }

    public class ContentProvider : Java.Lang.Object
    {
    }

    public class FileProvider : ContentProvider
    {
        /// <summary>
        /// A content URI whose path is the file's own path.
        /// </summary>
        public static Android.Net.Uri GetUriForFile(Android.Content.Context context, string authority, Java.IO.File file) => Android.Net.Uri.Parse("content://" + authority + file.AbsolutePath);
    }
}
