using System.Linq;
using Zaldenia.Core.BL.Contracts;
using Zaldenia.Core.Common;
using Zaldenia.Core.DL;
using Zaldenia.Core.Interfaces;
using Newtonsoft.Json;
using Vissengids.Core.DAL;

namespace Vissengids.Core.BL.Helpers
{
    public class FishObservation : IListItem
    {
        public string ObservationId { get; set; }
        public string FishId { get; set; }
        public string FishName { get; set; }
        public string Image { get; set; }

        public string TranslateId { get; set; }
        public double Score { get; set; }

        public Fish Fish => FishId == null ? null : Cache.GetItems<Fish>().FirstOrDefault(q => q.Id == FishId);
        public string DisplayScore => (Score * 100).ToString("N0") + "%";
        public string DisplayImage => "https://apps.fishguide.example/backend/resources/static/vissoorten/" + Image;
        public string DisplaySubTitle => string.IsNullOrWhiteSpace(Fish?.DisplaySubTitle) ? null : Fish.DisplaySubTitle;
        public bool HasImage => !string.IsNullOrWhiteSpace(Image);

        public ScoreType ScoreType { get; set; }

        public string ListDisplayTitle => FishName.ToUpper();
        public string ListValue => FishId;

        public FishObservation()
        {
        }
    }
}
