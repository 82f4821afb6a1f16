/*
 * Flags for permissions requested together, for example Location | Camera is 6. The values are
 * powers of two starting at 2, so bit 1 is not assigned.
 */
using System;

namespace Zaldenia.Core
{
    [Flags]
    public enum PermissionType
    {
        None = 0,
        Location = 2,
        Camera = 4,
        FileSystemRead = 8,
        FileSystemWrite = 16,
        Contacts = 32,
        Notifications = 64,
        SystemSettings = 128
    }
}
