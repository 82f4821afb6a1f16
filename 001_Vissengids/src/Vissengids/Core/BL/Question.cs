/*
 * Node of a question tree from JSON. Children point to their parent through vraag_id and are
 * ordered by volgorde. Each question may link a Fish and an image, and related items are looked up
 * lazily from Cache.
 */
using Zaldenia.Core.DL;
using Newtonsoft.Json;
using SQLite;
using System.Collections.Generic;
using System.Linq;
using Vissengids.Core.BL.Contracts;

namespace Vissengids.Core.BL
{
    public class Question : BaseEntity
    {
        [JsonProperty("vraag")]
        public string QuestionText { get; set; }

        [JsonProperty("Z_PK")]
        public int _ZId { get; set; }
        [JsonProperty("ZANSWERA_OBJ")]
        public int? _ZAnswerA { get; set; }
        [JsonProperty("ZANSWERB_OBJ")]
        public int? _ZAnswerB { get; set; }
        [JsonProperty("Z1_ANSWERA_OBJ")]
        public int? _Z1AnswerA { get; set; }
        [JsonProperty("Z1_ANSWERB_OBJ")]
        public int? _Z1AnswerB { get; set; }
        [JsonProperty("vraag_id")]
        public string _ParentQuestionId { get; set; }

        Question _parentQuestion;
        public Question ParentQuestion
        {
            // Memoizes the parent once found. When the lookup returns null, ?? leaves the field
            // null, so the cache is scanned again on each access.
            get { return _parentQuestion ?? (_parentQuestion = Cache.GetItems<Question>().FirstOrDefault(i => i.Id == _ParentQuestionId)); }
        }

        IEnumerable<Question> _questions;
        /// <summary>
        /// Stores the deferred LINQ query, not its results. Each enumeration therefore filters and
        /// sorts the source captured on first access again.
        /// </summary>
        public IEnumerable<Question> Questions => _questions ?? (_questions = Cache.GetItems<Question>().Where(i => i._ParentQuestionId == Id).OrderBy(i => i.Volgorde));


        [JsonProperty("vis_id")]
        public string _FishId { get; set; }

        [JsonProperty("ZDEFAULT_FISHKEY")]
        public int? _FishKey { get; set; }

        [JsonProperty("volgorde")]
        public int Volgorde { get; set; }
        
        [JsonProperty("afbeelding")]
        public string _image { get; set; }
        public string DisplayImage => Constants.ApiUpload + _image;
        public bool HasImage => !string.IsNullOrWhiteSpace(_image);

        Fish _fish;
        [Ignore]
        public Fish Fish
        {
            // Same memoize-on-success pattern as ParentQuestion. HasFish calls this getter, so it
            // can trigger the lookup.
            get { return _fish ?? (_fish = Cache.GetItems<Fish>().FirstOrDefault(i => i.Id == _FishId)); }
        }
        public bool HasFish => Fish != null;
    }
}
