/*
 * Runs a test taken from an education material. LoadDataAsync fetches the test by the material's
 * TestId, and ChangeAnswerCommand records the user's choices on the question objects themselves.
 * SendCommand checks that every question is answered, packs the answers into two dictionaries,
 * submits them and opens the result page. The answer state lives only in Test.Test.Questions, so
 * Send reads exactly what ChangeAnswer wrote.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using LanlaLor.DAL;
using LanlaLor.DAL.DataObjects;
using static LanlaLor.DAL.DataService;
using LanlaLor.Helpers;
using LanlaLor.Services;

namespace LanlaLor.ViewModels
{
    class TestViewModel: BaseViewModel
    {
        #region -- Public properties --

        public ICommand ChangeAnswerCommand => MakeRelayCommand(ChangeAnswerAction);

        public ICommand SendCommand => MakeRelayCommand(SendAction);

        public TestObject Test
        {
            get => Get<TestObject>();
            set => Set(value);
        }

        #endregion

        #region -- Private helpers --

        /// <summary>
        /// For a single-choice question, the chosen answer's text goes into SelectedAnswer and
        /// replaces any earlier pick. For a multiple-choice question, the choice id is toggled in
        /// MultipleAnswer, so tapping a selected choice again removes it and the list never holds
        /// the same id twice. Choices whose QuestionId matches no question are ignored.
        /// </summary>
        private async Task ChangeAnswerAction(object obj)
        {
            if(obj is AnswerChoiceObject answerChoice)
            {
                var question = Test.Test.Questions.FirstOrDefault(x => x.Id == answerChoice.QuestionId);

                if(question != null)
                {
                    if (question.MultipleRightChoices)
                    {
                        if (question.MultipleAnswer.Any(x => x == answerChoice.Id))
                        {
                            question.MultipleAnswer.Remove(answerChoice.Id);
                        }
                        else
                        {
                            question.MultipleAnswer.Add(answerChoice.Id);
                        }
                    }
                    else
                    {
                        question.SelectedAnswer = answerChoice.Text;
                    }
                }
            }
        }

        private async Task SendAction(object obj)
        {
            // если хоть один из вопросов не выбран, то выходим
            if(Test.Test.Questions.Where(x => !x.MultipleRightChoices).Any(x => string.IsNullOrWhiteSpace(x.SelectedAnswer)) ||
               Test.Test.Questions.Where(x => x.MultipleRightChoices).Any(x => !x.MultipleAnswer.Any()))
            {
                return;
            }

            // Execution reaches this point only when every question has an answer; otherwise the
            // method returns above without sending a request or giving feedback.
            ShowLoading(null, true);

            // singleAnswers maps question id to answer text. multipleAnswers maps each chosen
            // choice id to its question id, so question 7 with choices 21 and 23 selected yields
            // {"21": 7, "23": 7}. Add throws on a repeated key, so each choice id can appear only
            // once across all questions.
            var singleAnswers = new System.Collections.Generic.Dictionary<string, string>();
            var multipleAnswers = new System.Collections.Generic.Dictionary<string, int>();

            Test.Test.Questions.ForEach(x =>
            {
                if (x.MultipleRightChoices)
                {
                    x.MultipleAnswer.ForEach(m => multipleAnswers.Add(m.ToString(), x.Id));
                }
                else
                {
                    singleAnswers.Add(x.Id.ToString(), x.SelectedAnswer);
                }
            });

            var requestResult = await AccountDataService.SendTestResult(Test.Id, multipleAnswers, singleAnswers, CancellationToken);

            if (requestResult.Status == RequestStatus.Ok && requestResult.Data != null)
            {
                // Setting the stored time to DateTime.MinValue puts it earlier than any real
                // timestamp once a result has arrived.
                SettingsService.LastEducationCountUpdateTime = DateTime.MinValue;

                await NavigateToAsync(PageNameEnum.TestResult, NavigationModeEnum.Normal, new System.Collections.Generic.Dictionary<string, object>
                {
                    ["Result"] = requestResult.Data
                });
            }

            // Loading is hidden whether or not the request succeeded, including after navigation
            // to the result page.
            HideLoading();
        }

        #endregion

        #region -- Overrides --

        public override async Task LoadDataAsync()
        {
            await LoadDataLayer(async () =>
            {
                if (NavigationParams.TryGetValue("EducationMaterial", out EducationMaterialSlideObject material))
                {
                    var requestResult = await AccountDataService.GetTest(material.TestId, CancellationToken);

                    if (requestResult.Status == RequestStatus.Ok && requestResult.Data != null)
                    {
                        Test = requestResult.Data;

                        State = LayoutState.Normal;
                        return true;
                    }
                }

                return false;
            });
        }

        #endregion
    }
}
