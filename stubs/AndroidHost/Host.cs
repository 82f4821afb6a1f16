/*
 * The start: a short program that plays the phone for the app. It creates the app's Application
 * and launches its main activity (with --share FILE it hands the photo to the app as another app
 * would), prints the top screen when the phone is idle and reads the user's commands.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Android.Content;
using Android.Device;
using Android.Runtime;

namespace AndroidHost
{
    public static class Host
    {
        const string Help = "commands: tap N | type N TEXT | back | allow | deny | pick FILE | location LAT LON | quit";

        public static void Main(string[] args)
        {
            var share = Array.IndexOf(args, "--share");
            Start(share >= 0 && share + 1 < args.Length ? args[share + 1] : null);
            Console.WriteLine(Help);
            while (true)
            {
                Console.Write(Screen());
                Console.Write("> ");
                var line = Console.ReadLine();
                try
                {
                    if (line == null || !Execute(line))
                    {
                        break;
                    }
                }
                catch (Exception e)
                {
                    Console.WriteLine("error: " + e.Message);
                }
            }
            Phone.Stop();
        }

        /// <summary>
        /// Installs the app with the permissions of its manifest and opens it: from the launcher,
        /// or with a photo shared to it.
        /// </summary>
        public static void Start(string share = null)
        {
            var manifest = XDocument.Load(Path.Combine(AppContext.BaseDirectory, "AndroidManifest.xml"));
            XNamespace android = "http://schemas.android.com/apk/res/android";
            Phone.DeclarePermissions(manifest.Descendants("uses-permission").Select(i => (string)i.Attribute(android + "name")).ToArray());

            var application = new welmetro.vissengids.droid.Base.Application(IntPtr.Zero, JniHandleOwnership.DoNotTransfer);
            if (share == null)
            {
                Phone.Start(application);
                return;
            }
            Phone.Run(application.OnCreate);
            Phone.Launch(new Intent(Intent.ActionSend).SetType("image/jpeg")
                .PutExtra(Intent.ExtraStream, Android.Net.Uri.FromFile(new Java.IO.File(Path.GetFullPath(share)))));
        }

        /// <summary>
        /// The top screen as text, once the phone is idle.
        /// </summary>
        public static string Screen()
        {
            Phone.WaitIdle();
            return Phone.Describe();
        }

        /// <summary>
        /// Does what the command says; false for quit.
        /// </summary>
        public static bool Execute(string line)
        {
            var words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
            switch (words.FirstOrDefault())
            {
                case "tap":
                    Phone.Tap(int.Parse(words[1]));
                    break;
                case "type":
                    Phone.Type(int.Parse(words[1]), words.Length > 2 ? words[2] : "");
                    break;
                case "back":
                    Phone.Back();
                    break;
                case "allow":
                    Phone.Allow();
                    break;
                case "deny":
                    Phone.Deny();
                    break;
                case "pick":
                    Phone.Pick(Path.GetFullPath(line.Trim().Substring(4).Trim()));
                    break;
                case "location":
                    Phone.SetLocation(double.Parse(words[1], CultureInfo.InvariantCulture), double.Parse(words[2], CultureInfo.InvariantCulture));
                    break;
                case "quit":
                    return false;
                default:
                    Console.WriteLine(Help);
                    break;
            }
            return true;
        }
    }
}
