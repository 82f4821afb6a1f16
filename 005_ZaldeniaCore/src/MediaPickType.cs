/*
 * Flags for media sources, so Camera | Library is 3; None is 0. Observation is an image that
 * another app shared.
 */
using System;

namespace Zaldenia.Core
{
    [Flags]
    public enum MediaPickType
    {
        None = 0,
        Camera = 1,
        Library = 2,
        ImportFromService = 4,
        Observation = 8
    }
}
