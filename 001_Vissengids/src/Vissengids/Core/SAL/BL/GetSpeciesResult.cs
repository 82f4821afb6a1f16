/*
 * Species response that binds VisFamilies and, unlike the other results, has no BaseResult
 * envelope fields.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Vissengids.Core.BL;

namespace Vissengids.Core.SAL.BL
{
    public class GetSpeciesResult 
    {        
        public List<Species> VisFamilies { get; set; }
    }
}
