/*
 * Response of the observation update call, carrying the returned Waarnemingen list.
 */
using System.Collections.Generic;
using Vissengids.Core.BL;

namespace Vissengids.Core.SAL.BL
{
    public class DenyObservationResult : BaseResult
    {
        public List<Observation> Waarnemingen { get; set; }
    }
}
