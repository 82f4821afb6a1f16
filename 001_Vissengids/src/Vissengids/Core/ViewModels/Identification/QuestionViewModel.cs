/*
 * Steps through an identification key in which each screen offers up to two questions. Without a
 * Question parameter it shows the first two root questions ordered by Volgorde; with one it shows
 * that question's children. Tapping a choice opens its children in a new screen of this type, or,
 * when it has none, the detail page of its fish.
 */
using Zaldenia.Core.Attributes;
using Zaldenia.Core.Commands;
using Zaldenia.Core.Common;
using Zaldenia.Core.Controllers;
using Zaldenia.Core.DL;
using System.Linq;
using Vissengids.Core.BL;
using Vissengids.Core.Commands;
using Vissengids.Core.ViewModels.Fishes;

namespace Vissengids.Core.ViewModels.Identification
{
    [ViewType(ViewType.IdentificationQuestion)]
    public class QuestionViewModel: AppViewModel
    {
        /// <summary>
        /// These flags are read from the fields; the setters below raise change notifications only
        /// for Question1 and Question2.
        /// </summary>
        public bool HasQuestion1 => Question1 != null;
        public bool HasQuestion2 => Question2 != null;

        private Question _question1;
        public Question Question1
        {
            get { return _question1; }
            set
            {
                _question1 = value;
                NotifyPropertyChanged(nameof(Question1));
            }
        }

        private Question _question2;
        public Question Question2
        {
            get { return _question2; }
            set
            {
                _question2 = value;
                NotifyPropertyChanged(nameof(Question2));
            }
        }

        public QuestionViewModel()
        {
            IsCacheable = false;
        }

        protected override void SetParameter(object Parameter)
        {
            base.SetParameter(Parameter);

            // Runs on every parameter change, and each text must be non-null or ToUpper throws.
            T_SubTitle = T_SubTitle.ToUpper();
            Title = Title.ToUpper();

            Question question = null;

            if (Parameter is Question)
            {
                question = (Question)Parameter;
            }

            // Reached both for a null parameter and for any parameter that is not a Question.
            if (question == null)
            {
                // Root questions are those with no parent id; ElementAt throws
                // ArgumentOutOfRangeException when fewer than two exist.
                Question[] DefaultSet = Cache.GetItems<Question>().Where(i => i._ParentQuestionId == null).OrderBy(i => i.Volgorde).ToArray();
                Question1 = DefaultSet.ElementAt(0);
                Question2 = DefaultSet.ElementAt(1);
                return;
            }

            // First() throws when there are no children, but OnNext only navigates here when Any()
            // is true. With one child, Question2 stays null; with three or more, only the first
            // and last are offered.
            Question1 = question.Questions.First();
            if (question.Questions.Count() > 1)
            {
                Question2 = question.Questions.Last();
            }
        }

        #region Commands
        public ZaldeniaCommand C_QuestionTapped { get; private set; }
        public ZaldeniaCommand C_CloseTapped { get; private set; }
        public ZaldeniaCommand C_ImageTapped { get; private set; }

        protected override void CreateCommands()
        {
            base.CreateCommands();

            C_QuestionTapped = new Command(OnNext);

            C_CloseTapped = new ZaldeniaCommand(o => 
                GoBack(BackRequestType.Default));

            C_ImageTapped = new ZaldeniaCommand(o =>
            {
                // The fish's second display image URL is passed as a string, so the picture view
                // shows it with an empty title.
                var question = o as Question;
                if (question != null && question.Fish != null)
                {
                    Navigate(ViewType.FishPicture, question?.Fish?.DisplayImage2Url);
                }
            });
        }

        private void OnNext(object Param)
        {
            var question = (Param as Question);

            if (question == null)
            {
                return;
            }

            // A leaf question without a fish makes the tap do nothing.
            if (!question.Questions.Any())
            {
                if (question.Fish != null)
                {
                    Navigate(ViewType.FishDetail, question.Fish);
                }
            }
            else
            {
                Navigate(ViewType.IdentificationQuestion, Param);
            }
        }
        #endregion

        #region Translates
        public string T_SubTitle { get; private set; }
        public string T_Or { get; private set; }
        #endregion
    }
}
