/*
 * Tells whether the app's package declares a coarse or fine location permission, by reading the
 * requested permissions from the package manager. It reads what the manifest requests, not what
 * the user has granted.
 */
using System.Collections.Generic;
using Android.Content.PM;
using Android.App;
using System.Linq;

namespace Zaldenia.Android.Location.Utils
{
    public static class LocationUtils
    {
        public static bool LocationPermissionsInManifest()
		{
			var permissionsInManifest = GetPermissionsInManifest();

            string androidPermissionAccessCoarseLocation = "android.permission.ACCESS_COARSE_LOCATION";
            string androidPermissionAccessFineLocation = "android.permission.ACCESS_FINE_LOCATION";

			bool hasLocationPermission = false;
			// An empty list, which GetPermissionsInManifest returns whenever the lookup fails,
			// yields false.
			if (permissionsInManifest.Count > 0)
			{
				if (permissionsInManifest.Contains(androidPermissionAccessCoarseLocation)
				    || permissionsInManifest.Contains(androidPermissionAccessFineLocation))
				{
					hasLocationPermission = true;
				}
			}
			return hasLocationPermission;
		}

        public static List<string> GetPermissionsInManifest()
		{
			var permissionsInManifest = new List<string>();

			PackageManager packageManager = Application.Context.PackageManager;
			try
			{
				PackageInfo info = packageManager.GetPackageInfo(Application.Context.PackageName, PackageInfoFlags.Permissions);

				// The list stays empty when the package info or its requested permissions are
				// missing, or when the package name is not found.
				if (info != null && info.RequestedPermissions != null)
				{
					permissionsInManifest = info.RequestedPermissions.ToList();
				}
			}
			catch (PackageManager.NameNotFoundException nameNotFoundException)
			{
				
			}

			return permissionsInManifest;
		}
	}
}
