/*
 * Flags for available biometric methods, so Fingerprint | IrisScan (3) means both; None is 0.
 */
using System;

namespace Zaldenia.Core
{
    [Flags]
    public enum BiometricType
    {
        None = 0,
        Fingerprint = 1,
        IrisScan = 2,
    }
}
