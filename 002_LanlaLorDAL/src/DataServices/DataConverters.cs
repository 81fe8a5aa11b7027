/*
 * Converts the remote service's DTOs into the app's data objects, with one static method per type.
 * There are two shapes of converter. Single-item converters return null for a null DTO; otherwise
 * they build a new object by copying fields and call other converters for nested parts. List
 * converters are lazy iterators that yield nothing for a null list, then either map each element
 * inline or hand it to the single-item method. Nested parts chain down, for example user to
 * children, children to groups, schools and subscriptions, and subscriptions to money. Some nested
 * results are fixed with ToList, while others stay lazy sequences that run again each time they
 * are enumerated.
 */
using System.Collections.Generic;
using System.Linq;
using LanlaLor.DAL.DataObjects;
using LanlaLor.DAL.DataServices.Remote.Dto;

namespace LanlaLor.DAL.DataServices
{
    /// <summary>
    /// There are no fields, so every method depends only on its argument and the converters it
    /// calls, and calls can be made in any order.
    /// </summary>
    public static class DataConverters
    {
        /// <summary>
        /// Copies the four coach fields into a new CoachObject per element. As an iterator, nothing
        /// runs until the result is enumerated, and each enumeration builds fresh objects again.
        /// </summary>
        public static IEnumerable<CoachObject> CoachDtoToObject(IEnumerable<CoachDto> list)
        {
            // A null list ends the sequence at once, so callers get an empty enumeration instead
            // of an exception. The check runs on the first enumeration, not when the method is
            // called.
            if (list == null) yield break;
            // Each element is read directly with no null check, so the list must not contain null
            // entries.
            foreach (var dto in list)
            {
                var obj = new CoachObject()
                {
                    Id = dto.Id,
                    Name = dto.Name,
                    PhotoPath = dto.PhotoPath,
                    PreviewPhotoPath = dto.PreviewPhotoPath
                };
                yield return obj;
            }
        }

        /// <summary>
        /// Uses the same lazy pattern as the coach converter, copying the news fields one to one,
        /// including the image path collection exactly as the DTO holds it.
        /// </summary>
        public static IEnumerable<NewsObject> NewsDtoToObject(IEnumerable<NewsDto> list)
        {
            if (list == null) yield break;
            foreach (var dto in list)
            {
                var obj = new NewsObject()
                {
                    Id = dto.Id,
                    DateTime = dto.DateTime,
                    AdditionalImagesPaths = dto.AdditionalImagesPaths,
                    Language = dto.Language,
                    MainImagePath = dto.MainImagePath,
                    PreviewPath = dto.PreviewPath,
                    Text = dto.Text,
                    Title = dto.Title
                };
                yield return obj;
            }
        }

        #region  GetCoachStars

        /// <summary>
        /// Hands each element to GetCoachStarsDtoToObject, so a null element becomes a null entry
        /// in the output rather than an error.
        /// </summary>
        public static IEnumerable<CoachStarObject> GetCoachStarsListDtoToObject(IEnumerable<CoachStarDto> list)
        {
            if (list == null) yield break;
            foreach (var dto in list)
            {
                yield return GetCoachStarsDtoToObject(dto);
            }
        }

        #endregion

        #region GetHomework

        /// <summary>
        /// Uses the same delegating pattern; a null element passes through GetHomeworkDtoToObject
        /// as a null entry.
        /// </summary>
        public static IEnumerable<HomeworkObject> GetHomeworkDtoToObjects(IEnumerable<HomeworkDto> list)
        {
            if (list == null) yield break;
            foreach (var dto in list)
            {
                yield return GetHomeworkDtoToObject(dto);
            }
        }

        #endregion

        #region Schools

        /// <summary>
        /// Builds cities with their schools. Unlike the outer sequence, the schools are converted
        /// eagerly with ToList, so each CityObject carries a finished list, which is empty when the
        /// DTO's Schools is null.
        /// </summary>
        public static IEnumerable<CityObject> GetCities(IEnumerable<CityDto> list)
        {
            if (list == null)
            {
                yield break;
            }

            foreach (var dto in list)
            {
                yield return new CityObject()
                {
                    Id = dto.Id,
                    Name = dto.Name,
                    Schools = SchoolsDtoToObjects(dto.Schools).ToList()
                };
            }
        }

        #endregion

        #region Normatives

        /// <summary>
        /// Converts normatives together with their chart points, copying the points into a fresh
        /// list inside each step of the iteration.
        /// </summary>
        public static IEnumerable<NormativesObject> GetNormativesDtoToObject(IEnumerable<NormativesDto> list)
        {
            if (list == null)
            {
                yield break;
            }

            foreach (var dto in list)
            {
                // Elements are read without a null check, so every normative DTO in the list must
                // be non-null.
                var obj = new NormativesObject()
                {
                    Description = dto.Description,
                    Id = dto.Id,
                    Name = dto.Name,
                    NormativeType = dto.NormativeType,
                    Unit = dto.Unit
                };
                // The list is created before the loop, so ChartDataSets on the result is never
                // null even when the loop adds nothing.
                obj.ChartDataSets = new List<ChartDataSetObject>();
                // dto.ChartDataSets is enumerated without a null check, so each normative DTO must
                // carry a non-null collection; an empty one gives an empty chart list.
                foreach (var dataSetDto in dto.ChartDataSets)
                {
                    obj.ChartDataSets.Add(new ChartDataSetObject
                    {
                        Date = dataSetDto.Date,
                        Point = dataSetDto.Point
                    });
                }

                yield return obj;
            }
        }

        #endregion

        #region ManagerPhones

        /// <summary>
        /// Copies manager phone entries; ScholId is mapped to the field with the same spelling on
        /// the object.
        /// </summary>
        public static IEnumerable<ManagerPhonesObject> ManagerPhonesDtoToObject(IEnumerable<ManagerPhonesDto> list)
        {
            if (list == null)
            {
                yield break;
            }

            foreach (var dto in list)
            {
                var obj = new ManagerPhonesObject()
                {
                    Id = dto.Id,
                    ManagerPhone = dto.ManagerPhone,
                    ScholId = dto.ScholId,
                    SchoolName = dto.SchoolName,
                    SchoolTypeId = dto.SchoolTypeId
                };
                yield return obj;
            }
        }

        #endregion

        /// <summary>
        /// Hands each element to ChildDtoToObject, which has no null guard, so every element must
        /// be non-null.
        /// </summary>
        public static IEnumerable<ChildObject> ChildDtoToObjects(IEnumerable<ChildDto> list)
        {
            if (list == null) yield break;
            foreach (var dto in list)
            {
                yield return ChildDtoToObject(dto);
            }
        }

        /// <summary>
        /// Copies subscription fields one to one. The price goes through MoneyDtoToObject, so a
        /// missing price becomes null instead of failing.
        /// </summary>
        public static IEnumerable<SubscriptionObject> SubscriptionDtoToObjects(IEnumerable<SubscriptionDto> list)
        {
            if (list == null) yield break;
            foreach (var dto in list)
            {
                var obj = new SubscriptionObject()
                {
                    Id = dto.Id,
                    Days = dto.Days,
                    EndDateTime = dto.EndDateTime,
                    Group = dto.Group,
                    IsActive = dto.IsActive,
                    IsDebtPaymentEnabled = dto.IsDebtPaymentEnabled,
                    IsExpired = dto.IsExpired,
                    IsFrozen = dto.IsFrozen,
                    IsFuture = dto.IsFuture,
                    IsOnCredit = dto.IsOnCredit,
                    LeftDays = dto.LeftDays,
                    LeftLessons = dto.LeftLessons,
                    LessonsCount = dto.LessonsCount,
                    School = dto.School,
                    StartDateTime = dto.StartDateTime,
                    Type = dto.Type,
                    UsedDays = dto.UsedDays,
                    UsedLessons = dto.UsedLessons,
                    Price = MoneyDtoToObject(dto.Price)
                };
                yield return obj;
            }
        }

        #region GetSchools

        /// <summary>
        /// Used for cities, children and partner schools; a null element becomes a null school
        /// through SchoolDtoToObject.
        /// </summary>
        public static IEnumerable<SchoolObject> SchoolsDtoToObjects(IEnumerable<SchoolDto> list)
        {
            if (list == null) yield break;
            foreach (var dto in list)
            {
                yield return SchoolDtoToObject(dto);
            }
        }

        #endregion

        #region GetGroups

        /// <summary>
        /// Copies only id, name and school id for each group, reading each element directly, so
        /// elements must be non-null.
        /// </summary>
        public static IEnumerable<GroupObject> GroupDtoToObject(IEnumerable<GroupDto> list)
        {
            if (list == null) yield break;
            foreach (var dto in list)
            {
                var obj = new GroupObject()
                {
                    Id = dto.Id,
                    Name = dto.Name,
                    SchoolId = dto.SchoolId
                };
                yield return obj;
            }
        }

        #endregion

        #region GetSubscriptions

        /// <summary>
        /// Each subscription info carries its groups, and each group carries its prices. Both inner
        /// levels are made into lists here, so the whole tree is built at the moment this element
        /// is yielded.
        /// </summary>
        public static IEnumerable<SubscriptionInfoObject> SubscriptionInfoDtoToObject(IEnumerable<SubscriptionInfoDto> list)
        {
            if (list == null) yield break;

            foreach (var dto in list)
            {
                var obj = new SubscriptionInfoObject()
                {
                    Id = dto.Id,
                    Name = dto.Name
                };
                // ToList forces the group conversion now, so enumerating Groups later does not
                // rerun the converter; a null Groups gives an empty list.
                obj.Groups = SubscriptionInfoGroupDtoToObjects(dto.Groups).ToList();
                yield return obj;
            }
        }

        #endregion

        #region GetSubscriptionsInfo

        /// <summary>
        /// Middle level of the subscription tree, called from SubscriptionInfoDtoToObject; prices
        /// are made into a list for each group.
        /// </summary>
        public static IEnumerable<SubscriptionInfoGroupObject> SubscriptionInfoGroupDtoToObjects(IEnumerable<SubscriptionInfoGroupDto> list)
        {
            if (list == null) yield break;

            foreach (var dto in list)
            {
                // Group elements are read directly, so none may be null.
                var obj = new SubscriptionInfoGroupObject
                {
                    Id = dto.Id,
                    Name = dto.Name
                };
                obj.SubscriptionPrices = SubscriptionPriceDtoToObject(dto.SubscriptionPrices).ToList();
                yield return obj;
            }
        }

        /// <summary>
        /// Builds prices with a new MoneyObject built inline for each entry, rather than using
        /// MoneyDtoToObject.
        /// </summary>
        public static IEnumerable<SubscriptionPriceObject> SubscriptionPriceDtoToObject(IEnumerable<SubscriptionPriceDto> list)
        {
            if (list == null) yield break;

            foreach (var dto in list)
            {
                {
                    // dto.Price is read directly without the null guard MoneyDtoToObject has, so
                    // every price DTO must have a non-null Price, and the list must hold no null
                    // entries.
                    var obj = new SubscriptionPriceObject()
                    {
                        Id = dto.Id,
                        Name = dto.Name,
                        Days = dto.Days,
                        Lessons = dto.Lessons,
                        SubscriptionType = dto.SubscriptionType,
                        Price = new MoneyObject
                        {
                            Sum = dto.Price.Sum,
                            Currency = dto.Price.Currency
                        }
                    };
                    yield return obj;
                }
            }
        }

        #endregion

        #region GetPlans

        /// <summary>
        /// Lazy wrapper used by UnitsExerciseDtoToObject. That caller stores the sequence without
        /// ToList, so this iterator runs anew and builds new objects on every enumeration of
        /// PlanUnitsExercises.
        /// </summary>
        public static IEnumerable<PlanUnitsExerciseObject> PlanUnitsExerciseDtoToObjects(IEnumerable<PlanUnitsExerciseDto> list)
        {
            if (list == null) yield break;
            foreach (var dto in list)
            {
                yield return PlanUnitsExerciseDtoToObject(dto);
            }
        }

        /// <summary>
        /// Lazy wrapper. PlanUnitsExerciseDtoToObject stores its result as it is, so exercises are
        /// rebuilt each time Exercises is enumerated.
        /// </summary>
        public static IEnumerable<ExerciseObject> ExerciseDtoToObjects(IEnumerable<ExerciseDto> list)
        {
            if (list == null) yield break;
            foreach (var dto in list)
            {
                yield return ExerciseDtoToObject(dto);
            }
        }

        /// <summary>
        /// The same lazy storage applies to ExerciseObject.Tags; a null Tags collection gives an
        /// empty sequence.
        /// </summary>
        public static IEnumerable<TagObject> TagDtoToObjects(IEnumerable<TagDto> list)
        {
            if (list == null) yield break;
            foreach (var dto in list)
            {
                yield return TagDtoToObject(dto);
            }
        }

        /// <summary>
        /// Each element goes through LessonPlanDtoToObject, so a null element gives a null plan.
        /// </summary>
        public static IEnumerable<LessonPlanObject> LessonPlanDtoToObjects(IEnumerable<LessonPlanDto> list)
        {
            if (list == null) yield break;
            foreach (var dto in list)
            {
                yield return LessonPlanDtoToObject(dto);
            }
        }

        #endregion

        #region GetVideoList

        /// <summary>
        /// Wraps ClientIntensivesDtoToObject; VideoLessonsDtoToObject turns the result into a list.
        /// </summary>
        public static IEnumerable<ClientIntensivesObject> ClientIntensivesDtoToObjects(IEnumerable<ClientIntensivesDto> list)
        {
            if (list == null) yield break;
            foreach (var dto in list)
            {
                yield return ClientIntensivesDtoToObject(dto);
            }
        }

        #endregion

        #region GetVideoDetailList

        /// <summary>
        /// Assembles the video lesson detail from four nested converters, each of which returns
        /// null for a null part. Any section may therefore be null on the result, except
        /// SuperSkills, which is always a list and is empty when the DTO has none.
        /// </summary>
        public static VideoLessonDetailObject VideoLessonDetailDtoToObject(VideoLessonDetailDto dto)
        {
            if (dto == null) return null;
            
            return new VideoLessonDetailObject()
            {
                IsSubscriptionActive = dto.IsSubscriptionActive,
                IntensiveModel = IntensiveDtoToObject(dto.IntensiveModel),
                LessonModel = IntensiveLessonModelDtoToObject(dto.LessonModel),
                IntensivePrice = IntensivePriceDtoToObject(dto.IntensivePrice),
                SuperSkills = SuperSkillDtoToObjects(dto.SuperSkills).ToList(),
            };
        }

        #endregion

        #region GetVideoDetailList

        /// <summary>
        /// A null element gives a null entry through SuperSkillDtoToObject.
        /// </summary>
        public static IEnumerable<SuperSkillObject> SuperSkillDtoToObjects(IEnumerable<SuperSkillDto> list)
        {
            if (list == null) yield break;
            foreach (var dto in list)
            {
                yield return SuperSkillDtoToObject(dto);
            }
        }

        #endregion

        #region GetVideoDetailList

        /// <summary>
        /// Сonditions is written with a non-Latin first letter on both sides of the assignment, so
        /// the name must be typed exactly as it stands for the property to bind.
        /// </summary>
        public static SuperSkillObject SuperSkillDtoToObject(SuperSkillDto dto)
        {
            if (dto == null) return null;

            return new SuperSkillObject()
            {
                Id = dto.Id,
                Active = dto.Active,
                Description = dto.Description,
                IconPath = dto.IconPath,
                Сonditions = dto.Сonditions,
                Skill = dto.Skill,
            };
        }

        #endregion

        /// <summary>
        /// Copies only name and id.
        /// </summary>
        public static IntensivePriceObject IntensivePriceDtoToObject(IntensivePriceDto dto)
        {
            if (dto == null) return null;

            return new IntensivePriceObject()
            {
                Name = dto.Name,
                Id = dto.Id
            };
        }

        /// <summary>
        /// Both money fields go through MoneyDtoToObject and the payment period through
        /// LastPayedPeriodDtoToObject, so a null part stays null instead of throwing.
        /// </summary>
        public static IntensiveObject IntensiveDtoToObject(IntensiveDto dto)
        {
            if (dto == null) return null;

            return new IntensiveObject()
            {
                IntensiveId = dto.IntensiveId,
                Price = MoneyDtoToObject(dto.Price),
                ChildId = dto.ChildId,
                ChildLinkId = dto.ChildLinkId,
                IsPayed = dto.IsPayed,
                TaskCompleteCount = dto.TaskCompleteCount,
                SchoolPhone = dto.SchoolPhone,
                PaymentsEnabled = dto.PaymentsEnabled,
                LastSubscriptionPrice = MoneyDtoToObject(dto.LastSubscriptionPrice),
                LastPayedPeriod = LastPayedPeriodDtoToObject(dto.LastPayedPeriod)
            };
        }

        /// <summary>
        /// Copies IncludeTo next to From and To unchanged; the converter does not interpret the
        /// range itself.
        /// </summary>
        public static LastPayedPeriodObject LastPayedPeriodDtoToObject(LastPayedPeriodDto dto)
        {
            if (dto == null) return null;

            return new LastPayedPeriodObject()
            {
                From = dto.From,
                IncludeTo = dto.IncludeTo,
                To = dto.To
            };
        }

        /// <summary>
        /// Only Lessons is converted, into a list; the coach collections, names and subscription
        /// price are assigned as the DTO holds them.
        /// </summary>
        public static IntensiveLessonModelObject IntensiveLessonModelDtoToObject(IntensiveLessonModelDto dto)
        {
            if (dto == null) return null;

            return new IntensiveLessonModelObject()
            {
                IntensiveId = dto.IntensiveId,
                CanEdit = dto.CanEdit,
                ChildId = dto.ChildId,
                ChildLinkId = dto.ChildLinkId,
                ChildName = dto.ChildName,
                CoachIds = dto.CoachIds,
                CoachNames = dto.CoachNames,
                Coaches = dto.Coaches,
                IntensivePriceActive = dto.IntensivePriceActive,
                IntensivePriceExpired = dto.IntensivePriceExpired,
                SubscriptionName = dto.SubscriptionName,
                SubscriptionPrice = dto.SubscriptionPrice,
                Lessons = IntensiveLessonDtoToObjects(dto.Lessons).ToList(),
            };
        }

        #region GetVideoDetailList

        /// <summary>
        /// Called by IntensiveLessonModelDtoToObject, which makes the result into a list; a null
        /// entry passes through as null.
        /// </summary>
        public static IEnumerable<IntensiveLessonObject> IntensiveLessonDtoToObjects(IEnumerable<IntensiveLessonDto> list)
        {
            if (list == null) yield break;
            foreach (var dto in list)
            {
                yield return IntensiveLessonDtoToObject(dto);
            }
        }

        #endregion

        /// <summary>
        /// Copies the lesson and its skills, then derives MarkList from Mark.
        /// </summary>
        public static IntensiveLessonObject IntensiveLessonDtoToObject(IntensiveLessonDto dto)
        {
            if (dto == null) return null;

            var lesson = new IntensiveLessonObject()
            {
                Date = dto.Date,
                IsComplete = dto.IsComplete,
                IsNeedResponse = dto.IsNeedResponse,
                IsNeedResponseFromClient = dto.IsNeedResponseFromClient,
                Mark = dto.Mark,
                TaskId = dto.TaskId,
                Text = dto.Text,
                Title = dto.Title,
                Skills = SkillDtoToObjects(dto.Skills).ToList(),
            };

            // Fills MarkList with one zero per mark point, so Mark 3 gives [0, 0, 0], and Mark 0
            // or below adds nothing. MarkList must already be a list on a freshly created
            // IntensiveLessonObject, because nothing here creates it.
            for (int x = 0; x < lesson.Mark; x++)
            {
                lesson.MarkList.Add(0);
            }

            return lesson;
        }

        #region GetVideoDetailList

        /// <summary>
        /// A null element gives a null skill through SkillDtoToObject.
        /// </summary>
        public static IEnumerable<SkillObject> SkillDtoToObjects(IEnumerable<SkillDto> list)
        {
            if (list == null) yield break;
            foreach (var dto in list)
            {
                yield return SkillDtoToObject(dto);
            }
        }

        #endregion

        /// <summary>
        /// Copies the skill fields, including both ForSchoolType and SchoolType, unchanged.
        /// </summary>
        public static SkillObject SkillDtoToObject(SkillDto dto)
        {
            if (dto == null) return null;

            return new SkillObject()
            {
                Title = dto.Title,
                ShortTitle = dto.ShortTitle,
                ForSchoolType = dto.ForSchoolType,
                Id = dto.Id,
                SchoolType = dto.SchoolType
            };
        }

        #region GetVideoList

        /// <summary>
        /// Top of the video list chain, which runs from video lessons to client intensives to
        /// active subscriptions to money, with each collection level made into a list.
        /// </summary>
        public static VideoLessonsObject VideoLessonsDtoToObject(VideoLessonsDto dto)
        {
            if (dto == null) return null;

            return new VideoLessonsObject
            {
                ClientIntensives = ClientIntensivesDtoToObjects(dto.ClientIntensives).ToList()
            };
        }

        /// <summary>
        /// ActiveSubscriptions is always a list, and is empty when the DTO's collection is null.
        /// </summary>
        public static ClientIntensivesObject ClientIntensivesDtoToObject(ClientIntensivesDto dto)
        {
            if (dto == null) return null;

            return new ClientIntensivesObject
            {
                IntensiveId = dto.IntensiveId,
                ActiveSubscriptions = ActiveSubscriptionsDtoToObjects(dto.ActiveSubscriptions).ToList()
            };
        }
        #endregion

        #region GetCoachDetail

        /// <summary>
        /// ReadedEducationMaterials is copied with ToList directly, which throws
        /// ArgumentNullException on a null source, so the DTO must carry that collection.
        /// </summary>
        public static CoachDetailObject CoachDetailDtoToObject(CoachDetailDto dto)
        {
            if (dto == null) return null;

            return new CoachDetailObject()
            {
                CanEdit = dto.CanEdit,
                CoachId = dto.CoachId,
                CoachName = dto.CoachName,
                CoachPhotoPath = dto.CoachPhotoPath,
                Description = dto.Description,
                Education = dto.Education,
                PlaceIsSchoolRating = dto.PlaceIsSchoolRating,
                Points = dto.Points,
                ReadedEducationMaterials = dto.ReadedEducationMaterials.ToList()
            };
        }

        /// <summary>
        /// Used by GetHomeworkDtoToObject for each of the homework's three file lists; a null
        /// element gives a null entry.
        /// </summary>
        public static IEnumerable<UploadedFilesFullInfoObject> UploadedFilesFullInfoDtoToObjects(IEnumerable<UploadedFilesFullInfoDto> list)
        {
            if (list == null) yield break;
            foreach (var dto in list)
            {
                yield return UploadedFilesFullInfoDtoToObject(dto);
            }
        }

        #endregion

        #region - ActiveSubscriptions -

        /// <summary>
        /// Hands each element to ActiveSubscriptionsDtoToObject; used by
        /// ClientIntensivesDtoToObject.
        /// </summary>
        public static IEnumerable<ActiveSubscriptionsObject> ActiveSubscriptionsDtoToObjects(IEnumerable<ActiveSubscriptionsDto> list)
        {
            if (list == null) yield break;
            foreach (var dto in list)
            {
                yield return ActiveSubscriptionsDtoToObject(dto);
            }
        }

        #endregion

        #region - GetTestList - 

        /// <summary>
        /// Wraps the test model converter; Test is null when the DTO's Test is null.
        /// </summary>
        public static TestObject TestDtoToObject(TestDto dto)
        {
            if (dto == null) return null;

            return new TestObject
            {
                Id = dto.Id,
                Test = TestModelDtoToObject(dto.Test)
            };
        }

        /// <summary>
        /// Copies the attempt summary. The score is not computed here; RightAnswers and
        /// TotalQuestions come straight from the DTO.
        /// </summary>
        public static TestAttemptResultObject TestAttemptResultDtoToObject(TestAttemptResultDto dto)
        {
            if (dto == null) return null;

            return new TestAttemptResultObject
            {
                TestName = dto.TestName,
                AttemptId = dto.AttemptId,
                RightAnswers = dto.RightAnswers,
                TotalQuestions = dto.TotalQuestions
            };
        }

        /// <summary>
        /// Questions always becomes a list, which is empty for a null DTO collection.
        /// </summary>
        public static TestModelObject TestModelDtoToObject(TestModelDto dto)
        {
            if (dto == null) return null;

            return new TestModelObject
            {
                Name = dto.Name,
                Questions = QuestionDtoToObjects(dto.Questions).ToList()
            };
        }

        /// <summary>
        /// Lazy wrapper; a null element becomes a null question.
        /// </summary>
        public static IEnumerable<QuestionObject> QuestionDtoToObjects(IEnumerable<QuestionDto> list)
        {
            if (list == null) yield break;
            foreach (var dto in list)
            {
                yield return QuestionDtoToObject(dto);
            }
        }

        /// <summary>
        /// Builds the question, then stamps each answer choice with this question's id, because
        /// answer DTOs are mapped with only their own id and text.
        /// </summary>
        public static QuestionObject QuestionDtoToObject(QuestionDto dto)
        {
            if (dto == null) return null;
            
            var obj = new QuestionObject
            {
                Text = dto.Text,
                Id = dto.Id,
                MultipleRightChoices = dto.MultipleRightChoices,
                TestName = dto.TestName,
                AnswerChoices = AnswerChoiceDtoToObjects(dto.AnswerChoices).ToList()
            };
            // Runs after ToList, so it changes the stored objects. Every answer choice in the list
            // must be non-null here, so the answer DTO list must not contain null entries.
            obj.AnswerChoices.ForEach(x => x.QuestionId = dto.Id);
            return obj;
        }

        /// <summary>
        /// Lazy wrapper consumed by QuestionDtoToObject, which makes it into a list before the id
        /// stamping.
        /// </summary>
        public static IEnumerable<AnswerChoiceObject> AnswerChoiceDtoToObjects(IEnumerable<AnswerChoiceDto> list)
        {
            if (list == null) yield break;
            foreach (var dto in list)
            {
                yield return AnswerChoiceDtoToObject(dto);
            }
        }

        /// <summary>
        /// Copies id and text only; QuestionDtoToObject fills in QuestionId afterwards.
        /// </summary>
        public static AnswerChoiceObject AnswerChoiceDtoToObject(AnswerChoiceDto dto)
        {
            if (dto == null) return null;

            return new AnswerChoiceObject
            {
                Id = dto.Id,
                Text = dto.Text
            };
        }

        #endregion

        #region - GetEducationalMaterialSlideById - 

        /// <summary>
        /// Slides always becomes a list, which is empty when the DTO has none; CanPassTest and
        /// TestId pass through unchanged.
        /// </summary>
        public static EducationMaterialSlideObject EducationMaterialSlideDtoToObject(EducationMaterialSlideDto dto)
        {
            if (dto == null) return null;

            return new EducationMaterialSlideObject
            {
                Id = dto.Id,
                Name = dto.Name,
                Type = dto.Type,
                CanPassTest = dto.CanPassTest,
                EducationalLevel = dto.EducationalLevel,
                TestId = dto.TestId,
                Slides = SlideDtoToObjects(dto.Slides).ToList()
            };
        }

        /// <summary>
        /// Lazy wrapper; a null element gives a null slide.
        /// </summary>
        public static IEnumerable<SlideObject> SlideDtoToObjects(IEnumerable<SlideDto> list)
        {
            if (list == null) yield break;
            foreach (var dto in list)
            {
                yield return SlideDtoToObject(dto);
            }
        }

        /// <summary>
        /// Copies the image path and text.
        /// </summary>
        public static SlideObject SlideDtoToObject(SlideDto dto)
        {
            if (dto == null) return null;

            return new SlideObject
            {
                PathToImage = dto.PathToImage,
                Text = dto.Text
            };
        }

        #endregion

        #region - SendTestResult - 

        /// <summary>
        /// Only the attempt id is carried over.
        /// </summary>
        public static SendTestResultObject SendTestResultDtoToObject(SendTestResultDto dto)
        {
            if (dto == null) return null;

            return new SendTestResultObject
            {
                AttemptId = dto.AttemptId,
            };
        }

        #endregion

        /// <summary>
        /// Price goes through MoneyDtoToObject, so a null price stays null; every other field is
        /// copied as is.
        /// </summary>
        public static ActiveSubscriptionsObject ActiveSubscriptionsDtoToObject(ActiveSubscriptionsDto dto)
        {
            if (dto == null) return null;

            return new ActiveSubscriptionsObject
            {
                ChildCount = dto.ChildCount,
                ChildLinkId = dto.ChildLinkId,
                Description = dto.Description,
                HaveDescriptionForClient = dto.HaveDescriptionForClient,
                IsPaid = dto.IsPaid,
                Name = dto.Name,
                PriceId = dto.PriceId,
                IntensiveId = dto.IntensiveId,
                Price = MoneyDtoToObject(dto.Price)
            };
        }

        /// <summary>
        /// Central money conversion used by subscriptions, intensives and active subscriptions. The
        /// price and deposit converters build MoneyObject inline instead and do not share its null
        /// handling.
        /// </summary>
        public static MoneyObject MoneyDtoToObject(MoneyDto dto)
        {
            if (dto == null) return null;

            return new MoneyObject
            {
                Currency = dto.Currency,
                Sum = dto.Sum
            };
        }

        #region - Партнерские школы - 

        /// <summary>
        /// Overload of PartnerSchoolsDtoToObject that takes a single PartnerSchoolDto and puts the
        /// school type fields together with its schools, which become a list.
        /// </summary>
        public static PartnerSchoolObject PartnerSchoolsDtoToObject(PartnerSchoolDto dto)
        {
            if (dto == null) return null;

            return new PartnerSchoolObject()
            {
                SchoolTypeAdDescription = dto.SchoolTypeAdDescription,
                SchoolTypeLogo = dto.SchoolTypeLogo,
                SchoolTypeName = dto.SchoolTypeName,
                SchoolTypeSiteAddress = dto.SchoolTypeSiteAddress,
                UserId = dto.UserId,
                Schools = SchoolsDtoToObjects(dto.Schools).ToList()
            };
        }

        /// <summary>
        /// This overload takes a PartnerSchoolsDto holding a user id and school types. The compiler
        /// chooses between the two overloads from the argument's static type.
        /// </summary>
        public static PartnerSchoolsObject PartnerSchoolsDtoToObject(PartnerSchoolsDto dto)
        {
            if (dto == null) return null;

            return new PartnerSchoolsObject()
            {
                UserId = dto.UserId,
                SchoolTypes = SchoolTypeDtoToObjects(dto.SchoolTypes).ToList()
            };
        }

        /// <summary>
        /// Copies the school type fields one to one.
        /// </summary>
        public static SchoolTypeObject SchoolTypeDtoToObject(SchoolTypeDto dto)
        {
            if (dto == null) return null;

            return new SchoolTypeObject()
            {
                AdDescription = dto.AdDescription,
                Id = dto.Id,
                Logo = dto.Logo,
                Name = dto.Name,
                SiteAddress = dto.SiteAddress
            };
        }

        /// <summary>
        /// Lazy wrapper; a null element gives a null school type.
        /// </summary>
        public static IEnumerable<SchoolTypeObject> SchoolTypeDtoToObjects(IEnumerable<SchoolTypeDto> list)
        {
            if (list == null) yield break;
            foreach (var dto in list)
            {
                yield return SchoolTypeDtoToObject(dto);
            }
        }
        #endregion

        /// <summary>
        /// Copies file metadata; Hash and Path pass through unchanged.
        /// </summary>
        public static UploadedFilesFullInfoObject UploadedFilesFullInfoDtoToObject(UploadedFilesFullInfoDto dto)
        {
            if (dto == null) return null;

            return new UploadedFilesFullInfoObject
            {
                Id = dto.Id,
                FileName = dto.FileName,
                Hash = dto.Hash,
                Path = dto.Path,
                Title = dto.Title
            };
        }

        /// <summary>
        /// Builds the user profile. Children and ManagerPhones are assigned lazy sequences after
        /// the initializer, so they are rebuilt on each enumeration and changes to their items are
        /// not kept between enumerations.
        /// </summary>
        public static UserObject UserDtoToObject(UserDto dto)
        {
            if (dto == null) return null;

            var obj = new UserObject()
            {
                Id = dto.Id,
                CityId = dto.CityId,
                CityName = dto.CityName,
                Email = dto.Email,
                UrlToFb = dto.UrlToFb,
                UrlToOk = dto.UrlToOk,
                UrlToVk = dto.UrlToVk,
                LastName = dto.LastName,
                FirstName = dto.FirstName,
                MiddleName = dto.MiddleName,
                CountryIsoCode = dto.CountryIsoCode,
                CreatingMethod = dto.CreatingMethod,
                Phone = dto.Phone,
                Birthday = dto.Birthday,
                PhotoPath = dto.PhotoPath,
                PreviewPhotoPath = dto.PreviewPhotoPath,
                CanSeeStoreMenuItem = dto.CanSeeStoreMenuItem,
                Children = new List<ChildObject>(),
                ShowMedicalCert = dto.ShowMedicalCert
            };

            // Replaces the empty list set in the initializer, so Children ends as a lazy sequence.
            // A null DTO collection gives an empty sequence, but every child DTO must be non-null
            // because ChildDtoToObject has no guard.
            obj.Children = ChildDtoToObjects(dto.Children);
            obj.ManagerPhones = ManagerPhonesDtoToObject(dto.ManagerPhones);
            return obj;
        }

        /// <summary>
        /// Most fields pass straight through; only UnitsExercises is converted, and the structure
        /// under it stays lazy.
        /// </summary>
        public static LessonPlanObject LessonPlanDtoToObject(LessonPlanDto dto)
        {
            if (dto == null) return null;

            return new LessonPlanObject()
            {
                AuthorName = dto.AuthorName,
                AverageAge = dto.AverageAge,
                DanceTasks = dto.DanceTasks,
                GroupName = dto.GroupName,
                LessonDateTime = dto.LessonDateTime,
                LessonId = dto.LessonId,
                MaxAge = dto.MaxAge,
                MinAge = dto.MinAge,
                PhysicalQualities = dto.PhysicalQualities,
                PhysicalTasks = dto.PhysicalTasks,
                PlanId = dto.PlanId,
                PlanProperties = dto.PlanProperties,
                PracticeTasks = dto.PracticeTasks,
                PrimaryPhysicalQualities = dto.PrimaryPhysicalQualities,
                PrimaryPlanProperties = dto.PrimaryPlanProperties,
                PrimaryTechniques = dto.PrimaryTechniques,
                SchoolName = dto.SchoolName,
                SchoolType = dto.SchoolType,
                StudentsCount = dto.StudentsCount,
                TacticalTasks = dto.TacticalTasks,
                TechnicalTasks = dto.TechnicalTasks,
                Techniques = dto.Techniques,
                TheoryTasks = dto.TheoryTasks,
                TrainingsLevel = dto.TrainingsLevel,
                TrainingsTime = dto.TrainingsTime,
                UnitOrder = dto.UnitOrder,
                UnitStages = dto.UnitStages,
                UnitsExercises = UnitsExerciseDtoToObject(dto.UnitsExercises),
            };
        }

        /// <summary>
        /// PlanUnitsExercises is assigned without ToList, so it is a lazy sequence that builds new
        /// objects on each enumeration.
        /// </summary>
        public static UnitsExerciseObject UnitsExerciseDtoToObject(UnitsExerciseDto dto)
        {
            if (dto == null) return null;

            return new UnitsExerciseObject()
            {
                UnitOrder = dto.UnitOrder,
                LessonId = dto.LessonId,
                UnitStages = dto.UnitStages,
                CanEdit = dto.CanEdit,
                Id = dto.Id,
                IsTemplatePlan = dto.IsTemplatePlan,
                SchoolTypeId = dto.SchoolTypeId,
                PlanUnitsExercises = PlanUnitsExerciseDtoToObjects(dto.PlanUnitsExercises),
            };
        }

        /// <summary>
        /// Exercises is likewise assigned as a lazy sequence.
        /// </summary>
        public static PlanUnitsExerciseObject PlanUnitsExerciseDtoToObject(PlanUnitsExerciseDto dto)
        {
            if (dto == null) return null;

            return new PlanUnitsExerciseObject()
            {
                ExercisesTime = dto.ExercisesTime,
                NotFoundExercises = dto.NotFoundExercises,
                PlanId = dto.PlanId,
                Stage = dto.Stage,
                StageName = dto.StageName,
                Exercises = ExerciseDtoToObjects(dto.Exercises),
            };
        }

        /// <summary>
        /// Copies every exercise field; Likes goes through LikeDtoToObject, and Tags stays a lazy
        /// sequence.
        /// </summary>
        public static ExerciseObject ExerciseDtoToObject(ExerciseDto dto)
        {
            if (dto == null) return null;

            return new ExerciseObject()
            {
                LessonId = dto.LessonId,
                PhysicalQualities = dto.PhysicalQualities,
                AuthorName = dto.AuthorName,
                Id = dto.Id,
                PlanId = dto.PlanId,
                MaxAge = dto.MaxAge,
                CanEdit = dto.CanEdit,
                StudentsCount = dto.StudentsCount,
                MinAge = dto.MinAge,
                Techniques = dto.Techniques,
                AuthorId = dto.AuthorId,
                CanComment = dto.CanComment,
                CanEditIllustration = dto.CanEditIllustration,
                CanEditPlan = dto.CanEditPlan,
                CanLike = dto.CanLike,
                CanRecommend = dto.CanRecommend,
                CanRemove = dto.CanRemove,
                CanSendOnReview = dto.CanSendOnReview,
                CommentsCount = dto.CommentsCount,
                Description = dto.Description,
                Image = dto.Image,
                IsAttachedToPlan = dto.IsAttachedToPlan,
                IsDeleted = dto.IsDeleted,
                IsDisplayIllustration = dto.IsDisplayIllustration,
                IsFavorite = dto.IsFavorite,
                IsRecommended = dto.IsRecommended,
                IsRefused = dto.IsRefused,
                Methodic = dto.Methodic,
                Minutes = dto.Minutes,
                Name = dto.Name,
                Order = dto.Order,
                PsychologicalQualities = dto.PsychologicalQualities,
                RepeatsCount = dto.RepeatsCount,
                SeriesCount = dto.SeriesCount,
                Stages = dto.Stages,
                TacticalQualities = dto.TacticalQualities,
                Types = dto.Types,
                UsedOnStage = dto.UsedOnStage,
                VersionsCount = dto.VersionsCount,
                WaitForEvaluationNotificationSent = dto.WaitForEvaluationNotificationSent,
                Likes = LikeDtoToObject(dto.Likes),
                Tags = TagDtoToObjects(dto.Tags),
            };
        }

        /// <summary>
        /// Copies id, name and school type.
        /// </summary>
        public static TagObject TagDtoToObject(TagDto dto)
        {
            if (dto == null) return null;

            return new TagObject()
            {
                Id = dto.Id,
                Name = dto.Name,
                SchoolType = dto.SchoolType,
            };
        }

        /// <summary>
        /// Copies like and dislike counts and UserSet unchanged.
        /// </summary>
        public static LikeObject LikeDtoToObject(LikeDto dto)
        {
            if (dto == null) return null;

            return new LikeObject()
            {
                Likes = dto.Likes,
                Dislikes = dto.Dislikes,
                UserSet = dto.UserSet
            };
        }

        /// <summary>
        /// Single coach-star conversion used by GetCoachStarsListDtoToObject.
        /// </summary>
        public static CoachStarObject GetCoachStarsDtoToObject(CoachStarDto dto)
        {
            if (dto == null) return null;

            return new CoachStarObject()
            {
                Id = dto.Id,
                ClientId = dto.ClientId,
                ClientName = dto.ClientName,
                CreateDateTime = dto.CreateDateTime,
                LessonDateTime = dto.LessonDateTime,
                MessageToCoach = dto.MessageToCoach,
                NumberOfStars = dto.NumberOfStars,
                Review = dto.Review
            };
        }

        /// <summary>
        /// Maps the token response, moving the underscore names Access_token and Token_type into
        /// AccessToken and TokenType.
        /// </summary>
        public static AccessTokenObject AccessTokenDtoToObject(AccessTokenDto dto)
        {
            if (dto == null) return null;

            return new AccessTokenObject()
            {
                AccessToken = dto.Access_token,
                Expires = dto.Expires,
                Issued = dto.Issued,
                TokenType = dto.Token_type,
                UserName = dto.UserName
            };
        }

        /// <summary>
        /// Only the link is kept.
        /// </summary>
        public static EducationMaterialInfoObject EducationMaterialInfoDtoToObject(EducationMaterialInfoDto dto)
        {
            
            if (dto == null) return null;

            return new EducationMaterialInfoObject()
            {
                Link = dto.Link
            };
        }

        /// <summary>
        /// Same as AccessTokenDtoToObject except that Issued is not copied, so it keeps whatever
        /// value a new AccessTokenObject has.
        /// </summary>
        public static AccessTokenObject CardTokenDtoToObject(AccessTokenDto dto)
        {
            if (dto == null) return null;

            return new AccessTokenObject()
            {
                AccessToken = dto.Access_token,
                Expires = dto.Expires,
                TokenType = dto.Token_type,
                UserName = dto.UserName
            };
        }

        /// <summary>
        /// Unlike the other single-item converters, this one has no null check, so dto must be
        /// non-null, and callers passing list elements need lists without null entries.
        /// </summary>
        public static ChildObject ChildDtoToObject(ChildDto dto)
        {
            var obj = new ChildObject
            {
                Id = dto.Id,
                FirstName = dto.FirstName,
                LastName = dto.LastName,
                Patronymic = dto.Patronymic,
                HomeWorks = dto.HomeWorks,
                Lessons = dto.Lessons,
                MedicalCertificateEndDate = dto.MedicalCertificateEndDate,
                IsAscorbicAllowed = dto.IsAscorbicAllowed,
                IsRevitAllowed = dto.IsRevitAllowed,
                ParentName = dto.ParentName,
                Birthday = dto.Birthday,
                ThereIsMedicalCertificate = dto.ThereIsMedicalCertificate,
                IsDeleted = dto.IsDeleted,
                PhotoPath = dto.PhotoPath,
                PreviewPhotoPath = dto.PreviewPhotoPath,
                Location = dto.Location,
                ConvenientTime = dto.ConvenientTime,
                ConfirmedData = dto.ConfirmedData,
                Groups = new List<GroupObject>(),
                Schools = new List<SchoolObject>()
            };
            // Groups, Schools and subscriptions are built eagerly and replace the empty lists from
            // the initializer; null DTO collections end as empty lists.
            obj.Groups = GroupDtoToObject(dto.Groups).ToList();
            obj.Schools = SchoolsDtoToObjects(dto.Schools).ToList();
            obj.AllSubscriotions = SubscriptionDtoToObjects(dto.AllSubscriotions).ToList();
            return obj;
        }

        /// <summary>
        /// Docs always ends as a list, which is empty when the DTO has none; the registration and
        /// address fields pass through unchanged.
        /// </summary>
        public static SchoolObject SchoolDtoToObject(SchoolDto dto)
        {
            if (dto == null) return null;

            return new SchoolObject()
            {
                Id = dto.Id,
                Name = dto.Name,
                Address = dto.Address,
                Lat = dto.Lat,
                Lon = dto.Lon,
                ManagerName = dto.ManagerName,
                ManagerPhone = dto.ManagerPhone,
                ManagerEmail = dto.ManagerEmail,
                ContactPhone = dto.ContactPhone,
                UrlToVk = dto.UrlToVk,
                UrlToOk = dto.UrlToOk,
                UrlToFb = dto.UrlToFb,
                Docs = DocDtoToObject(dto.Docs).ToList(),
                UrlToInstagram = dto.UrlToInstagram,
                Inn = dto.Inn,
                Ogrn = dto.Ogrn,
                LegalEntity = dto.LegalEntity,
                FactAddress = dto.FactAddress,
                PostAddress = dto.PostAddress
            };
        }

        /// <summary>
        /// Builds a homework item. The body text comes from TextHtml into HtmlContent, and the
        /// three file lists each go through UploadedFilesFullInfoDtoToObjects.
        /// </summary>
        public static HomeworkObject GetHomeworkDtoToObject(HomeworkDto dto)
        {
            if (dto == null)
                return null;

            // Comments is copied with ToList directly, so a homework DTO must carry a non-null
            // Comments collection.
            var obj = new HomeworkObject
            {
                Id = dto.Id,
                IsCompleted = dto.IsCompleted,
                CompleteDate = dto.CompleteDate,
                IsPersonal = dto.IsPersonal,
                IsRequiredAnswerFile = dto.IsRequiredAnswerFile,
                Title = dto.Title,
                HtmlContent = dto.TextHtml,
                Text = dto.Text,
                Date = dto.Date,
                GroupName = dto.GroupName,
                SchoolName = dto.SchoolName,
                EndDate = dto.EndDate,
                LessonDate = dto.LessonDate,
                Files = dto.Files,
                VideosFullInfo = UploadedFilesFullInfoDtoToObjects(dto.VideosFullInfo).ToList(),
                UploadedFilesFullInfo = UploadedFilesFullInfoDtoToObjects(dto.UploadedFilesFullInfo).ToList(),
                UploadedByClientFilesFullInfo = UploadedFilesFullInfoDtoToObjects(dto.UploadedByClientFilesFullInfo).ToList(),
                Comments = dto.Comments.ToList()
            };
            // Appends the video entries to the uploaded-file list, so it holds uploads first and
            // then videos; 2 uploads and 1 video give 3 entries with the video last. The same
            // video objects also stay in VideosFullInfo.
            obj.UploadedFilesFullInfo.AddRange(obj.VideosFullInfo);
            return obj;
        }


        /// <summary>
        /// Only the upload id is kept.
        /// </summary>
        public static ChunkUploadNewFileObject ChunkUploadNewFileDtoToObject(ChunkUploadNewFileDto dto)
        {
            if (dto == null)
                return null;

            return new ChunkUploadNewFileObject
            {
                Uuid = dto.Uuid
            };
        }

        #region GetDeposits

        /// <summary>
        /// Lazy wrapper; a null element gives a null deposit.
        /// </summary>
        public static IEnumerable<DepositObject> DepositDtoToObjects(IEnumerable<DepositDto> list)
        {
            if (list == null) yield break;
            foreach (var dto in list)
            {
                yield return DepositDtoToObject(dto);
            }
        }

        public static DepositObject DepositDtoToObject(DepositDto dto)
        {
            if (dto == null)
                return null;

            // dto.Sum is read directly to build the money object, so a deposit DTO must have a
            // non-null Sum.
            return new DepositObject
            {
                SchoolsName = dto.SchoolsName,
                Sum = new MoneyObject {Sum = dto.Sum.Sum, Currency = dto.Sum.Currency},
                FranchiseId = dto.FranchiseId
            };
        }

        #endregion

        #region GetVideoCard

        /// <summary>
        /// Copies the card number, school name and validity dates.
        /// </summary>
        public static ClubCardObject ClubCardDtoToObject(ClubCardDto dto)
        {
            if (dto == null)
                return null;

            return new ClubCardObject
            {
                Number = dto.Number,
                SchoolName = dto.SchoolName,
                StartDateTime = dto.StartDateTime,
                EndDateTime = dto.EndDateTime,
            };
        }

        /// <summary>
        /// Lazy wrapper; a null element gives a null card.
        /// </summary>
        public static IEnumerable<ClubCardObject> ClubCardDtoToObjects(IEnumerable<ClubCardDto> list)
        {
            if (list == null) yield break;
            foreach (var dto in list)
            {
                yield return ClubCardDtoToObject(dto);
            }
        }

        #endregion

        #region GetOfferAgreements

        /// <summary>
        /// Each agreement gets its documents as a list through DocDtoToObject; elements are read
        /// directly, so none may be null.
        /// </summary>
        public static IEnumerable<OfferAgreementObject> OfferAgreementDtoToObject(IEnumerable<OfferAgreementDto> list)
        {
            if (list == null) yield break;

            foreach (var dto in list)
            {
                var obj = new OfferAgreementObject()
                {
                    Id = dto.Id,
                    Name = dto.Name,
                    Docs = DocDtoToObject(dto.Docs).ToList()
                };
                yield return obj;
            }
        }

        #endregion

        /// <summary>
        /// Shared by schools and offer agreements. Elements are read directly, so they must be
        /// non-null; a null list gives an empty sequence.
        /// </summary>
        public static IEnumerable<DocObject> DocDtoToObject(IEnumerable<DocDto> list)
        {
            if (list == null) yield break;

            foreach (var dto in list)
            {
                var obj = new DocObject()
                {
                    DocType = dto.DocType,
                    Id = dto.Id,
                    FileName = dto.FileName,
                    DisplayNameWithDate = dto.DisplayNameWithDate,
                    Url = dto.Url,
                    CreateDate = dto.CreateDate,
                    IsLoaded = dto.IsLoaded
                };
                yield return obj;
            }
        }
    }
}
