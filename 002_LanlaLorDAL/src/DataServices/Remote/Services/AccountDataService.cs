/*
 * Wraps an API client so the app gets account, school, lesson, homework, payment, meeting and
 * insurance data as domain objects instead of raw DTOs. Every public method calls the inherited
 * MakeRequest with a lambda that makes one IApiService call, and usually with a converter that
 * turns the reply into the result type. Converters come from DataConverters, from
 * DtoObjectMappingService.Map or MapList, or are the identity lambda a => a, which hands the raw
 * reply back as object. Some methods first pack their arguments into a request DTO or format dates
 * as strings. The class keeps no state of its own beyond what it passes to the base class, so
 * calls can be made in any order.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using LanlaLor.DAL.DataObjects;
using LanlaLor.DAL.DataObjects.Donate;
using LanlaLor.DAL.DataObjects.Insurance;
using LanlaLor.DAL.DataObjects.Meeting;
using LanlaLor.DAL.DataServices.Remote.Dto;
using LanlaLor.DAL.DataServices.Remote.Dto.Donate;
using LanlaLor.DAL.DataServices.Remote.Dto.Insurance;
using LanlaLor.DAL.DataServices.Remote.Dto.Meeting;
using LanlaLor.DAL.DataServices.Remote.Interfaces;
using LanlaLor.DAL.DataServices.Remote.RequestDto;
using LanlaLor.DAL.DataServices.Remote.RequestDto.Insurance;
using LanlaLor.DAL.DataServices.Remote.RequestDto.Meeting;
using LanlaLor.DAL.DataServices.Remote.RequestDto.Selection;
using LanlaLor.DAL.DataServices.Remote.RequestDto.User;
using LanlaLor.DAL.Enums;
using LanlaLor.DAL.Helpers;

namespace LanlaLor.DAL.DataServices.Remote.Services
{
    /// <summary>
    /// All requests go through the base class, which is given the API client and the two optional
    /// callbacks at construction; the methods here add only argument packing and the choice of
    /// converter.
    /// </summary>
    public class AccountDataService : BaseRemoteDataService<IApiService>, IAccountDataService
    {	
        /// <summary>
        /// Both callbacks default to null and are forwarded unchanged, so leaving them out passes
        /// null to the base constructor.
        /// </summary>
        public AccountDataService(IApiService apiService, Action onUnauthorizedEvent = null, Func<string> langFunc = null) : base(apiService, onUnauthorizedEvent, langFunc)
        {
        }
        
        public Task<RequestResult<AccessTokenObject>> AuthByCard(string cardGuid, string password, CancellationToken cancellationToken)
        {
            // The API call sits in a lambda, so nothing is sent when this line runs; the request
            // starts only if MakeRequest invokes the delegate. CardTokenDtoToObject is used here,
            // while Authorization maps the same AccessTokenDto type with AccessTokenDtoToObject,
            // so the two logins can yield differently built tokens.
            return MakeRequest<AccessTokenDto, AccessTokenObject>(
                () =>  ApiService.AuthByCard(cardGuid, password, cancellationToken),
                DataConverters.CardTokenDtoToObject, cancellationToken);
        }

        /// <summary>
        /// A reply that is not a boxed bool, such as null or the string "true", fails the pattern
        /// test and gives false, so false covers both "not registered" and an unexpected reply
        /// shape.
        /// </summary>
        public Task<RequestResult<bool>> CheckRegisteredPhone(string phone, CancellationToken cancellationToken)
        {
            // The server reply (a boxed bool for JSON true/false) is true only when it is true.
            return MakeRequest<object, bool>(() => 
                    ApiService.CheckRegisteredPhone(phone, cancellationToken), 
                a => a is bool b && b, 
                cancellationToken);
        }

        /// <summary>
        /// schoolType and language are forwarded as given; the list of CityDto is turned into
        /// CityObject values by DataConverters.GetCities.
        /// </summary>
        public Task<RequestResult<IEnumerable<CityObject>>> GetCities(string schoolType, string language, CancellationToken cancellationToken)
        {
            return MakeRequest<IEnumerable<CityDto>, IEnumerable<CityObject>>(() =>
                    ApiService.GetCities(schoolType, language, cancellationToken), DataConverters.GetCities,
                cancellationToken);
        }

        /// <summary>
        /// schoolType is optional and stays null when omitted, and that null is forwarded to
        /// GetCurrentUser as is.
        /// </summary>
        public Task<RequestResult<UserObject>> CurrentUser(CancellationToken cancellationToken, int? schoolType = null)
        {
            return MakeRequest<UserDto, UserObject>(() =>  
                ApiService.GetCurrentUser(cancellationToken, schoolType), DataConverters.UserDtoToObject, cancellationToken);
        }

        /// <summary>
        /// Both dates are formatted month first with two-digit month and day and a four-digit year,
        /// and any time of day is dropped. InvariantCulture keeps the slash as the separator,
        /// because in a custom format string "/" is otherwise replaced by the current culture's
        /// date separator.
        /// </summary>
        public Task<RequestResult<IEnumerable<LessonObject>>> Lessons(long studentId, DateTime fromDate, DateTime toDate, string language,
            CancellationToken cancellationToken)
        {
            return MakeRequest<IEnumerable<LessonDto>, IEnumerable<LessonObject>>(() =>  
                    ApiService.Lessons(studentId, fromDate.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture), toDate.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture), language, cancellationToken),
                DtoObjectMappingService.MapList<LessonObject>, cancellationToken);
        }

        /// <summary>
        /// from is nullable and goes to the API unchanged, with count, page and notificationType;
        /// paging is left to the server and the list is mapped by MapList.
        /// </summary>
        public Task<RequestResult<IEnumerable<NotificationObject>>> GetNotifications(DateTime? from, int count,
            int page, NotificationStatus notificationType, CancellationToken token)
        {
            return MakeRequest<IEnumerable<NotificationDto>, IEnumerable<NotificationObject>>(() => ApiService.GetNotifications(from, count, page, notificationType, token),
                DtoObjectMappingService.MapList<NotificationObject>, token);
        }
        
        /// <summary>
        /// The ChildDto reply is mapped with the generic mapping service, not a hand-written
        /// converter.
        /// </summary>
        public Task<RequestResult<ChildObject>> GetChildInfo(long id, CancellationToken token)
        {
            return MakeRequest<ChildDto, ChildObject>(() => ApiService.GetChildInfo(id, token),
                DtoObjectMappingService.Map<ChildObject>, token);
        }

        /// <summary>
        /// The list of SubscriptionInfoDto goes through DataConverters.SubscriptionInfoDtoToObject,
        /// which takes and returns a whole sequence.
        /// </summary>
        public Task<RequestResult<IEnumerable<SubscriptionInfoObject>>> GetSubscriptionPrice(CancellationToken token)
        {
            return MakeRequest<IEnumerable<SubscriptionInfoDto>, IEnumerable<SubscriptionInfoObject>>(() => 
                    ApiService.GetSubscriptionPrice(token), DataConverters.SubscriptionInfoDtoToObject,
                token);
        }

        /// <summary>
        /// Returns the payment details for paying off a subscription's debt, mapped generically
        /// into PaymentDetailsObject.
        /// </summary>
        public Task<RequestResult<PaymentDetailsObject>> SubscriptionDebtPayment(long subscriptionId,
            long childId, CancellationToken token)
        {
			return MakeRequest<PaymentDetailsDto, PaymentDetailsObject>(() => 
                    ApiService.SubscriptionDebtPayment(subscriptionId, childId, token), DtoObjectMappingService.Map<PaymentDetailsObject>,
                token);
        }

        /// <summary>
        /// startDate and month are strings passed through unformatted, so the caller must supply
        /// them in the form the API expects.
        /// </summary>
        public Task<RequestResult<PaymentDetailsObject>> NewSubscriptionPayment(long childId, long groupId, string startDate,
            int type, string month, int priceId, CancellationToken token)
        {
            return MakeRequest<PaymentDetailsDto, PaymentDetailsObject>(() =>
                    ApiService.NewSubscriptionPayment(childId, groupId, startDate, type, month, priceId, token),
                DtoObjectMappingService.Map<PaymentDetailsObject>,
                token);
        }

        /// <summary>
        /// count and skip are forwarded for paging; the homework list is converted with
        /// GetHomeworkDtoToObjects, while GetChildHomework uses the single-item
        /// GetHomeworkDtoToObject.
        /// </summary>
        public Task<RequestResult<IEnumerable<HomeworkObject>>> GetHomework(long childId, int count, int skip, CancellationToken token)
        {
            return MakeRequest<IEnumerable<HomeworkDto>, IEnumerable<HomeworkObject>>(() => 
                    ApiService.GetHomework(childId, count, skip, token),
                DataConverters.GetHomeworkDtoToObjects,
                token);
        }

        /// <summary>
        /// The byte array is wrapped in a MemoryStream inside the lambda, so a new stream is made
        /// each time the delegate runs. A null array makes the MemoryStream constructor throw
        /// ArgumentNullException at that point, not when this method is called. The stream is not
        /// disposed here.
        /// </summary>
        public Task<RequestResult<object>> ChangeHomeworkStatus(long id, long childId, bool completed, bool withFile, string fileName, byte[] fileBytes, CancellationToken token)
        {
            return MakeRequest<object, object>(() => 
                    ApiService.ChangeHomeworkStatus(id, childId, completed, withFile, fileName, new MemoryStream(fileBytes), token), 
                a => a, 
                token);
        }

        /// <summary>
        /// The coach list is converted with DataConverters.CoachDtoToObject, which takes the whole
        /// sequence.
        /// </summary>
        public Task<RequestResult<IEnumerable<CoachObject>>> GetChildCoaches(long childId, CancellationToken token)
        {
            return MakeRequest<IEnumerable<CoachDto>, IEnumerable<CoachObject>>(() => 
                    ApiService.GetChildCoaches(childId, token), 
                DataConverters.CoachDtoToObject,
                token);
        }

        /// <summary>
        /// page and pageSize are forwarded unchecked, so the server sets the paging rules.
        /// </summary>
        public Task<RequestResult<IEnumerable<CoachStarObject>>> GetCoachReviews(int coachId, int page, int pageSize, CancellationToken token)
        {
            return MakeRequest<IEnumerable<CoachStarDto>, IEnumerable<CoachStarObject>>(() => 
                    ApiService.GetCoachReviews(coachId, page, pageSize, token), 
                DataConverters.GetCoachStarsListDtoToObject,
                token);
        }
        
        /// <summary>
        /// Takes both a client and a coach id and returns one review, converted with the
        /// single-item GetCoachStarsDtoToObject.
        /// </summary>
        public Task<RequestResult<CoachStarObject>> GetCoachReview(long clientId, long coachId, CancellationToken token)
        {
            return MakeRequest<CoachStarDto, CoachStarObject>(() => 
                    ApiService.GetCoachReview(clientId, coachId, token), 
                DataConverters.GetCoachStarsDtoToObject,
                token);
        }

        /// <summary>
        /// The identity lambda returns whatever the API replies, untyped, so callers wanting data
        /// from it must cast.
        /// </summary>
        public Task<RequestResult<object>> SetCoachStar(long coachId, int stars, CancellationToken token)
        {
            return MakeRequest<object, object>(() => 
                    ApiService.SetCoachStar(coachId, stars, token), 
                    a => a, 
                    token);
        }

        /// <summary>
        /// count is forwarded as given; the materials are mapped with MapList.
        /// </summary>
        public Task<RequestResult<IEnumerable<EducationMaterialObject>>> GetEducationMaterials(int count, CancellationToken token)
        {
	        return MakeRequest<IEnumerable<EducationMaterialDto>, IEnumerable<EducationMaterialObject>>(() => 
			        ApiService.GetEducationMaterials(count, token),
		        DtoObjectMappingService.MapList<EducationMaterialObject>,
		        token);
        }

        /// <summary>
        /// id and timeToLive go to the API unchanged; the reply is turned into
        /// EducationMaterialInfoObject by a dedicated converter.
        /// </summary>
        public Task<RequestResult<EducationMaterialInfoObject>> GetMaterialUrl(long id, int timeToLive, CancellationToken token)
        {
	        return MakeRequest<EducationMaterialInfoDto, EducationMaterialInfoObject>(() => 
			        ApiService.GetMaterialUrl(id, timeToLive, token),
		        DataConverters.EducationMaterialInfoDtoToObject,
		        token);
        }

        /// <summary>
        /// startIndex is a string, unlike the int paging values elsewhere, and is forwarded without
        /// parsing.
        /// </summary>
        public Task<RequestResult<IEnumerable<NewsObject>>> GetNews(string schoolType, long cityId, int count, string language, string startIndex,
            CancellationToken token)
        {
            return MakeRequest<IEnumerable<NewsDto>, IEnumerable<NewsObject>>(() => 
                    ApiService.GetNews(schoolType, cityId, count, language, startIndex, token),
                DataConverters.NewsDtoToObject,
                token);
        }

        /// <summary>
        /// The token defaults to CancellationToken.None through default, so this can be called with
        /// no arguments.
        /// </summary>
        public Task<RequestResult<IEnumerable<OfferAgreementObject>>> GetOfferAgreements(CancellationToken token = default)
        {
            return MakeRequest<IEnumerable<OfferAgreementDto>, IEnumerable<OfferAgreementObject>>(() =>
                    ApiService.GetOfferAgreements(token), DataConverters.OfferAgreementDtoToObject,
                token);
        }

        /// <summary>
        /// schoolId is forwarded to the API and the partner list is mapped with MapList.
        /// </summary>
        public Task<RequestResult<IEnumerable<SchoolPartnerObject>>> GetSchoolPartners(int schoolId, CancellationToken token)
        {
            return MakeRequest<IEnumerable<SchoolPartnerDto>, IEnumerable<SchoolPartnerObject>>(() => ApiService.GetSchoolPartners(schoolId, token),
                DtoObjectMappingService.MapList<SchoolPartnerObject>,
                token);
        }

        /// <summary>
        /// Unlike the other object-returning methods, the reply goes through
        /// DtoObjectMappingService.Map with object as the target type rather than the identity
        /// lambda.
        /// </summary>
        public Task<RequestResult<object>> AcceptOfferAgreements(bool isAccepted, CancellationToken token)
        {
            return MakeRequest<object, object>(() => ApiService.AcceptOfferAgreements(isAccepted, token),
                DtoObjectMappingService.Map<object>,
                token);
        }

        /// <summary>
        /// UpdateUserEmail, UpdateUserVk, UpdateUserFb and UpdateUserOk below share one shape: a
        /// single string forwarded unchecked and the raw reply returned unchanged.
        /// </summary>
        public Task<RequestResult<object>> UpdateUserEmail(string email, CancellationToken token)
        {
            return MakeRequest<object, object>(() => ApiService.UpdateUserEmail(email, token), 
                a =>  a, 
                token);
        }
        
        public Task<RequestResult<object>> UpdateUserVk(string vk, CancellationToken token)
        {
            return MakeRequest<object, object>(() => ApiService.UpdateUserVk(vk, token), 
                a => a,
                token);
        }

        public Task<RequestResult<object>> UpdateUserFb(string fb, CancellationToken token)
        {
            return MakeRequest<object, object>(() => ApiService.UpdateUserFb(fb, token), 
                a => a,
                token);
        }
        
        public Task<RequestResult<object>> UpdateUserOk(string ok, CancellationToken token)
        {
            return MakeRequest<object, object>(() => ApiService.UpdateUserOk(ok, token), 
                a => a,
                token);
        }

        /// <summary>
        /// All three name parts are forwarded as given, including null or empty values.
        /// </summary>
        public Task<RequestResult<object>> UpdateUserPersonalInfo(string firstName, string lastName, string middleName, CancellationToken token)
        {
            return MakeRequest<object, object>(() => ApiService.UpdateUserPersonalInfo(firstName, lastName, middleName, token), 
                a => a, 
                token);
        }

        /// <summary>
        /// Marks one notification by id; the reply is returned raw.
        /// </summary>
        public Task<RequestResult<object>> ReadNotification(long id, CancellationToken token)
        {
            return MakeRequest<object, object>(() => ApiService.ReadNotification(id, token), 
                a => a,
                token);
        }

        /// <summary>
        /// The normatives list is converted by DataConverters.GetNormativesDtoToObject.
        /// </summary>
        public Task<RequestResult<IEnumerable<NormativesObject>>> GetNormatives(long childId, CancellationToken token)
        {
            return MakeRequest<IEnumerable<NormativesDto>, IEnumerable<NormativesObject>>(
                () => ApiService.GetNormatives(childId, token),
                DataConverters.GetNormativesDtoToObject, token);
        }

        /// <summary>
        /// This overload takes only the phone; the four-argument overload further down sends the
        /// new password with a secure key.
        /// </summary>
        public Task<RequestResult<object>> ResetPassword(string phone, CancellationToken cancellationToken)
        {
            return MakeRequest<object, object>(() =>
                ApiService.ResetPassword(phone, cancellationToken), a => a, cancellationToken);
        }

        /// <summary>
        /// The caller's stream is passed through unwrapped and is not disposed here, so the caller
        /// owns it and must keep it readable until the request has finished.
        /// </summary>
        public Task<RequestResult<object>> UploadImages(long personId, string fileName, bool forClient, [Refit.Body] Stream stream, CancellationToken token)
        {
            return MakeRequest<object, object>(() =>
                    ApiService.UploadImages(personId, fileName, forClient, stream, token),
                a => a,
                token);
        }

        /// <summary>
        /// project defaults to 1 and the token to CancellationToken.None; both are forwarded with
        /// fcmToken.
        /// </summary>
        public Task<RequestResult<object>> SendFirebaseToken(string fcmToken, int project = 1, CancellationToken token = default)
        {
            return MakeRequest<object, object>(() =>
                    ApiService.SendFirebaseToken(fcmToken, project, token),
                a => a,
                token);
        }

        /// <summary>
        /// The single lesson plan is converted by LessonPlanDtoToObject; GetLessonPlans uses the
        /// list form LessonPlanDtoToObjects.
        /// </summary>
        public Task<RequestResult<LessonPlanObject>> GetLessonPlan(long lessonId, CancellationToken token)
        {
            return MakeRequest<LessonPlanDto, LessonPlanObject>(() =>
                    ApiService.GetLessonPlan(lessonId, token),
                DataConverters.LessonPlanDtoToObject,
                token);
        }

        /// <summary>
        /// Needs both the homework id and the child id, and converts one HomeworkDto.
        /// </summary>
        public Task<RequestResult<HomeworkObject>> GetChildHomework(long homeworkId, long childId, CancellationToken token)
        {
            return MakeRequest<HomeworkDto, HomeworkObject>(() =>
                    ApiService.GetChildHomework(homeworkId, childId, token),
                DataConverters.GetHomeworkDtoToObject,
                token);
        }

        /// <summary>
        /// dummy is forwarded to the API unchanged alongside the three ids; nothing here reads it.
        /// </summary>
        public Task<RequestResult<object>> DeleteHomeworkClientFile(long childId, long homeworkId, long fileId, string dummy, CancellationToken token)
        {
            return MakeRequest<object, object>(() =>
                    ApiService.DeleteHomeworkClientFile(childId, homeworkId, fileId, dummy, token),
                a => a,
                token);
        }

        /// <summary>
        /// Returns every lesson plan the API gives for the child, converted as a list.
        /// </summary>
        public Task<RequestResult<IEnumerable<LessonPlanObject>>> GetLessonPlans(long childId, CancellationToken token)
        {
            return MakeRequest<IEnumerable<LessonPlanDto>, IEnumerable<LessonPlanObject>>(() =>
                    ApiService.GetLessonPlans(childId, token),
                DataConverters.LessonPlanDtoToObjects,
                token);
        }

        /// <summary>
        /// Starts a chunked upload. ChunkUploadNewFile, ChunkUploadAddFileBlock and
        /// ChunkUploadCommit are separate calls; this class neither orders them nor carries the
        /// uuid from one to the next, so the caller chains them itself.
        /// </summary>
        public Task<RequestResult<ChunkUploadNewFileObject>> ChunkUploadNewFile(string fileName, string mimetype, long filesize, bool toCompress,
            bool needVideoEncoding, CancellationToken token)
        {
            return MakeRequest<ChunkUploadNewFileDto, ChunkUploadNewFileObject>(() =>
                ApiService.ChunkUploadNewFile(fileName, mimetype, filesize, toCompress, needVideoEncoding, token),
            DataConverters.ChunkUploadNewFileDtoToObject,
            token);
        }

        /// <summary>
        /// Sends one block of a chunked upload. blockOffset and blockCount are passed through
        /// without checks, so the caller keeps them consistent across blocks.
        /// </summary>
        public Task<RequestResult<object>> ChunkUploadAddFileBlock(string uuid, int blockCount, int blockOffset, int blockSize, bool fromStream,
            byte[] fileBytes, CancellationToken token)
        {
            // Each block's bytes are wrapped in a fresh MemoryStream inside the lambda; a null
            // array throws ArgumentNullException when the delegate runs.
            return MakeRequest<object, object>(() =>
                    ApiService.ChunkUploadAddFileBlock(uuid, blockCount, blockOffset, blockSize, fromStream, new MemoryStream(fileBytes),
                        token),
                a => a,
                token);
        }

        /// <summary>
        /// Takes the file uuid plus the homework and child ids, so the committed file is tied to a
        /// homework entry in this same request.
        /// </summary>
        public Task<RequestResult<object>> ChunkUploadCommit(string fileUuid, string contentType, long homeWorkId, long childId, CancellationToken token)
        {
            return MakeRequest<object, object>(() => 
                    ApiService.ChunkUploadCommit(fileUuid, contentType, homeWorkId, childId, token),
                a => a,
                token);
        }

        /// <summary>
        /// Asks the API for a reset code for the phone number; the raw reply is returned.
        /// </summary>
        public Task<RequestResult<object>> ResetPasswordGenerateCode(string phoneNumber, CancellationToken token)
        {
            return MakeRequest<object, object>(() => ApiService.ResetPasswordGenerateCode(phoneNumber, token),
                a => a,
                token);
        }

        /// <summary>
        /// Sends the new password, its confirmation and secureKey together; this method does not
        /// compare newPassword with passwordConfirm, so any mismatch is left to the server.
        /// </summary>
        public Task<RequestResult<object>> ResetPassword(string phone, string newPassword, string passwordConfirm, string secureKey, CancellationToken token)
        {
            return MakeRequest<object, object>(() => 
                ApiService.ResetPassword(phone, newPassword, passwordConfirm, secureKey, token),
                a => a,
                token);
        }

        /// <summary>
        /// The birth date arrives as three separate ints and is forwarded without checking, so
        /// month 13 or day 0 reach the API as sent.
        /// </summary>
        public Task<RequestResult<object>> ConfirmChildData(int childId, string name, string lastName, int year, int month, int day, string patronymic, CancellationToken token)
        {
            return MakeRequest<object, object>(() =>
                ApiService.ConfirmChildData(childId, name, lastName, year, month, day, patronymic, token),
                a => a,
                token);
        }

        /// <summary>
        /// childId is an int here, while several other child-based calls take long; a long id must
        /// be narrowed by the caller.
        /// </summary>
        public Task<RequestResult<VideoLessonsObject>> GetVideoLessons(int childId, CancellationToken token)
        {
            return MakeRequest<VideoLessonsDto, VideoLessonsObject>(() => 
                ApiService.GetVideoLessons(childId, token),
                DataConverters.VideoLessonsDtoToObject,
                token);
        }

        /// <summary>
        /// childId, intensiveId and priceId are forwarded together, and the reply is converted with
        /// a dedicated detail converter.
        /// </summary>
        public Task<RequestResult<VideoLessonDetailObject>> GetVideoLessonDetail(int childId, int intensiveId, int priceId, CancellationToken token)
        {
            return MakeRequest<VideoLessonDetailDto, VideoLessonDetailObject>(() =>
                    ApiService.GetVideoLessonDetail(childId, intensiveId, priceId, token),
                DataConverters.VideoLessonDetailDtoToObject,
                token);
        }

        /// <summary>
        /// Fetches the slides of one material by id and converts them with
        /// EducationMaterialSlideDtoToObject.
        /// </summary>
        public Task<RequestResult<EducationMaterialSlideObject>> EducationMaterialGetSlider(int id, CancellationToken token)
        {
            return MakeRequest<EducationMaterialSlideDto, EducationMaterialSlideObject>(() =>
                    ApiService.EducationMaterialGetSlider(id, token),
                DataConverters.EducationMaterialSlideDtoToObject,
                token);
        }
        
        /// <summary>
        /// Returns the test with id testId; SendTestResult later posts the answers using the same
        /// id.
        /// </summary>
        public Task<RequestResult<TestObject>> GetTest(int testId, CancellationToken token)
        {
            return MakeRequest<TestDto, TestObject>(() =>
                    ApiService.GetTest(testId, token),
                DataConverters.TestDtoToObject,
                token);
        }

        /// <summary>
        /// attemptId picks one attempt, and its result is converted by a dedicated converter.
        /// </summary>
        public Task<RequestResult<TestAttemptResultObject>> GetTestAttemptResult(int attemptId, CancellationToken token)
        {
            return MakeRequest<TestAttemptResultDto, TestAttemptResultObject>(() =>
                    ApiService.GetTestAttemptResult(attemptId, token),
                DataConverters.TestAttemptResultDtoToObject,
                token);
        }

        /// <summary>
        /// Returns one coach's detail by id through CoachDetailDtoToObject.
        /// </summary>
        public Task<RequestResult<CoachDetailObject>> GetCoachDetail(int coachId, CancellationToken token)
        {
            return MakeRequest<CoachDetailDto, CoachDetailObject>(() =>
                ApiService.GetCoachDetail(coachId, token),
                DataConverters.CoachDetailDtoToObject,
                token);
        }
        
        /// <summary>
        /// Returns the school types as one PartnerSchoolsObject, not as a list.
        /// </summary>
        public Task<RequestResult<PartnerSchoolsObject>> GetSchoolTypes(CancellationToken token)
        {
            return MakeRequest<PartnerSchoolsDto, PartnerSchoolsObject>(() =>
                    ApiService.GetSchoolTypes(token),
                DataConverters.PartnerSchoolsDtoToObject,
                token);
        }

        /// <summary>
        /// The converter name is the same as in GetSchoolTypes, but the DTO here is
        /// PartnerSchoolDto, so C# overload resolution picks the PartnerSchoolsDtoToObject overload
        /// that matches the delegate's parameter and result types.
        /// </summary>
        public Task<RequestResult<PartnerSchoolObject>> GetPartnerSchools(int schoolTypeId, CancellationToken token)
        {
            return MakeRequest<PartnerSchoolDto, PartnerSchoolObject>(() =>
                ApiService.GetPartnerSchools(schoolTypeId, token),
                DataConverters.PartnerSchoolsDtoToObject,
                token);
        }

        /// <summary>
        /// Forwards the school and user ids; the raw reply is returned.
        /// </summary>
        public Task<RequestResult<object>> PostPartnerSchool(int schoolId, int userId, CancellationToken token)
        {
            return MakeRequest<object, object>(() =>
                ApiService.PostPartnerSchool(schoolId, userId, token),
                a => a,
                token);
        }

        /// <summary>
        /// Although named as a fetch, the result is the untyped reply passed through the identity
        /// lambda, so callers must cast it.
        /// </summary>
        public Task<RequestResult<object>> GetStudentQrCards(int studentId, CancellationToken token)
        {
            return MakeRequest<object, object>(() =>
                ApiService.GetStudentQrCards(studentId, token),
                a => a,
                token);
        }
        
        
        /// <summary>
        /// As with ConfirmChildData, the three date parts are forwarded without validation.
        /// </summary>
        public Task<RequestResult<object>> UpdateUserBirthday(int year, int month, int day, CancellationToken token)
        {
            return MakeRequest<object, object>(() =>
                ApiService.UpdateUserBirthday(year, month, day, token),
                a => a,
                token);
        }

        /// <summary>
        /// This overload uploads a file wrapped in a MemoryStream; the other overload posts a
        /// SelectionRequestDto, and the argument types pick between them.
        /// </summary>
        public Task<RequestResult<object>> SendSelection(int entityId, string fileName, byte[] fileBytes, CancellationToken token)
        {
            return MakeRequest<object, object>(() =>
                    ApiService.SendSelection(entityId, fileName, new MemoryStream(fileBytes), token),
                a => a,
                token);
        }

        /// <summary>
        /// The model is forwarded as given, with no null check.
        /// </summary>
        public Task<RequestResult<object>> SendSelection(SelectionRequestDto model, CancellationToken token)
        {
            return MakeRequest<object, object>(() =>
                    ApiService.SendSelection(model, token),
                a => a,
                token);
        }

        /// <summary>
        /// The DonateDto reply is mapped generically into DonateObject.
        /// </summary>
        public Task<RequestResult<DonateObject>> GetAvailableDonations(int childId, CancellationToken token)
        {
            return MakeRequest<DonateDto, DonateObject>(() =>
                    ApiService.GetAvailableDonations(childId, token),
                DtoObjectMappingService.Map<DonateObject>,
                token);
        }

        /// <summary>
        /// sum is a double, so amounts like 0.1 can't be stored exactly and reach the API as the
        /// nearest double.
        /// </summary>
        public Task<RequestResult<PaymentDetailsObject>> DonatePaymentDetail(int childId, int groupId, double sum, CancellationToken token)
        {
            return MakeRequest<PaymentDetailsDto, PaymentDetailsObject>(() =>
                    ApiService.DonatePaymentDetail(childId, groupId, sum, token),
                DtoObjectMappingService.Map<PaymentDetailsObject>,
                token);
        }

        /// <summary>
        /// Fetches one notification by an int id, though ReadNotification takes a long.
        /// </summary>
        public Task<RequestResult<NotificationObject>> GetNotification(int id, CancellationToken token)
        {
            return MakeRequest<NotificationDto, NotificationObject>(() => 
                    ApiService.GetNotification(id, token),
                DtoObjectMappingService.Map<NotificationObject>,
                token);
        }

        /// <summary>
        /// isForChild is forwarded with the person id; the bytes are wrapped in a MemoryStream
        /// inside the lambda, as in the other upload methods.
        /// </summary>
        public Task<RequestResult<object>> UploadThumbnail(int personId, bool isForChild, string fileName, byte[] fileBytes, CancellationToken token)
        {
            return MakeRequest<object, object>(() =>
                    ApiService.UploadThumbnail(personId, isForChild, fileName, new MemoryStream(fileBytes), token),
                a => a,
                token);
        }

        /// <summary>
        /// Returns one paged SubscriptionVisitObject, not a list, with page and pageSize forwarded
        /// unchecked.
        /// </summary>
        public Task<RequestResult<SubscriptionVisitObject>> GetSubscriptionVisit(int subscriptionId, int page, int pageSize, CancellationToken token)
        {
            return MakeRequest<SubscriptionVisitDto, SubscriptionVisitObject>(() =>
                    ApiService.GetSubscriptionVisit(subscriptionId, page, pageSize, token),
                DtoObjectMappingService.Map<SubscriptionVisitObject>, 
                token);
        }

        /// <summary>
        /// GetMeeting and GetMeetingTicket share the MeetingDto and MeetingObject types and the
        /// same mapping; only the API call differs.
        /// </summary>
        public Task<RequestResult<MeetingObject>> GetMeeting(int id, int childId, CancellationToken token)
        {
            return MakeRequest<MeetingDto, MeetingObject>(() =>
                    ApiService.GetMeeting(id, childId, token),
                DtoObjectMappingService.Map<MeetingObject>,
                token);
        }
        
        public Task<RequestResult<MeetingObject>> GetMeetingTicket(int meetingId, int childId, CancellationToken token)
        {
            return MakeRequest<MeetingDto, MeetingObject>(() =>
                    ApiService.GetMeetingTicket(meetingId, childId, token),
                DtoObjectMappingService.Map<MeetingObject>,
                token);
        }

        /// <summary>
        /// Marks a material as read and returns the raw reply; PostReadPublishingMaterial uses the
        /// payload-free form of MakeRequest instead.
        /// </summary>
        public Task<RequestResult<object>> ReadEducationMaterial(int id, CancellationToken token)
        {
            return MakeRequest<object, object>(() =>
                    ApiService.ReadEducationMaterial(id, token),
                a => a,
                token);
        }

        /// <summary>
        /// The insurance list is mapped with MapList.
        /// </summary>
        public Task<RequestResult<IEnumerable<InsuranceObject>>> GetInsurances(long childId, CancellationToken token)
        {
            return MakeRequest<IEnumerable<InsuranceDto>, IEnumerable<InsuranceObject>>(() => 
                    ApiService.GetInsurances(childId, token),
                DtoObjectMappingService.MapList<InsuranceObject>,
                token);
        }

        /// <summary>
        /// The caller builds the InsuranceRequestDto; it is forwarded unchanged and the payment
        /// reply is mapped into PaymentObject.
        /// </summary>
        public Task<RequestResult<PaymentObject>> InsurancePayment(InsuranceRequestDto model, CancellationToken token)
        {
            return MakeRequest<PaymentDto, PaymentObject>(() => 
                    ApiService.InsurancePayment(model, token),
                DtoObjectMappingService.Map<PaymentObject>,
                token);
        }

        /// <summary>
        /// The token comes before the optional values so page, pageSize and showPast can take their
        /// defaults of 1, 30 and false; they are passed to the API in a different order than
        /// declared, with the token last.
        /// </summary>
        public Task<RequestResult<MeetingsObject>> GetMeetings(int childId, CancellationToken token, int page = 1, int pageSize = 30, bool showPast = false)
        {
            return MakeRequest<MeetingsDto, MeetingsObject>(() =>
                    ApiService.GetMeetings(childId, page, pageSize, showPast, token),
                DtoObjectMappingService.Map<MeetingsObject>,
                token);
        }

        /// <summary>
        /// The deposit list is converted by DataConverters.DepositDtoToObjects.
        /// </summary>
        public Task<RequestResult<IEnumerable<DepositObject>>> GetDeposit(long childId, CancellationToken token)
        {
            return MakeRequest<IEnumerable<DepositDto>, IEnumerable<DepositObject>>(() => 
                    ApiService.GetDeposit(childId, token),
                DataConverters.DepositDtoToObjects,
                token);
        }

        /// <summary>
        /// The token defaults to CancellationToken.None; the Firebase token is forwarded as given.
        /// </summary>
        public Task<RequestResult<object>> DeleteFirebaseToken(string fcmToken, CancellationToken token = default)
        {
            return MakeRequest<object, object>(() => 
                    ApiService.DeleteFirebaseToken(fcmToken, token),
                a => a,
                token);
        }

        /// <summary>
        /// language is forwarded with the child id and the reply is mapped generically.
        /// </summary>
        public Task<RequestResult<ClientIndicatorsObject>> GetClientIndicators(long childId, string language, CancellationToken token)
        {
            return MakeRequest<ClientIndicatorsDto, ClientIndicatorsObject>(() => 
                    ApiService.GetClientIndicators(childId, language, token),
                DtoObjectMappingService.Map<ClientIndicatorsObject>,
                token);
        }

        /// <summary>
        /// schoolType is forwarded and the card list is converted by ClubCardDtoToObjects.
        /// </summary>
        public Task<RequestResult<IEnumerable<ClubCardObject>>> GetClubCards(string schoolType, CancellationToken token)
        {
            return MakeRequest<IEnumerable<ClubCardDto>, IEnumerable<ClubCardObject>>(() =>
                    ApiService.GetClubCards(schoolType, token),
                DataConverters.ClubCardDtoToObjects,
                token);
        }

        /// <summary>
        /// Uses the MakeRequest overload that takes no converter and returns a RequestResult
        /// without a typed payload.
        /// </summary>
        public Task<RequestResult> PostReadPublishingMaterial(int educationMaterialId, CancellationToken token)
        {
	        return MakeRequest(() =>
			        ApiService.PostReadPublishingMaterial(educationMaterialId, token),
		        token);
        }

		/// <summary>
		/// The request DTO is built before the lambda and captured by it, so the same instance is
		/// used whenever the delegate runs.
		/// </summary>
		public Task<RequestResult<object>> SendCoachFeedback(long coachStarId, string review, string messageToCoach, CancellationToken token)
        {
            var dto = new SetCoachCommentRequestDto
            {
                Review = review,
	            CoachStarId = coachStarId,
	            MessageToCoach = messageToCoach
            };
            
            return MakeRequest<object, object>(() =>
                    ApiService.SendCoachFeedback(dto, token),
                a => a,
                token);
        }

        /// <summary>
        /// All eight registration values are copied into one SingleRequestDto with no checks here,
        /// so validation such as phone format or password rules is left to the server.
        /// </summary>
        public Task<RequestResult<object>> Register(int cityId, int schoolId, string name, string childName, string phone,
            int type, string schoolType, string password, CancellationToken token)
        {
            var requestBody = new SingleRequestDto
            {
                CityId = cityId,
                SchoolId = schoolId,
                Name = name,
                ChildName = childName,
                Phone = phone,
                Type = type,
                SchoolType = schoolType,
                Password = password
            };
            
            return MakeRequest<object, object>(() => ApiService.Register(requestBody, token),
                a => a,
                token);
        }

        /// <summary>
        /// The old and new passwords are passed in that order and wrapped in one
        /// ChangePasswordRequestDto; swapping the arguments would send them the wrong way round.
        /// </summary>
        public Task<RequestResult<object>> ChangePassword(string _old, string _new, CancellationToken token)
        {
            var requestDto = new ChangePasswordRequestDto {New = _new, Old = _old};

            return MakeRequest<object, object>(() => ApiService.ChangePassword(requestDto, token),
                a => a,
                token);
        }

        /// <summary>
        /// login is sent as Username; the token reply goes through AccessTokenDtoToObject, which
        /// differs from the converter used by AuthByCard.
        /// </summary>
        public Task<RequestResult<AccessTokenObject>> Authorization(string login, string password, CancellationToken cancellationToken = default)
        {
            var requestDto = new AuthorizationRequestDto
            {
                Username = login,
                Password = password
            };
            return MakeRequest<AccessTokenDto, AccessTokenObject>(() =>
                ApiService.Authorization(requestDto, cancellationToken),
            DataConverters.AccessTokenDtoToObject, 
            cancellationToken);
        }

        /// <summary>
        /// Both answer maps go into one AnswersRequestDto with the test id, and the reply is
        /// converted into SendTestResultObject.
        /// </summary>
        public Task<RequestResult<SendTestResultObject>> SendTestResult(int testId, Dictionary<string, int> multipleAnswers,
            Dictionary<string, string> singleAnswers, CancellationToken token)
        {
            var requestBody = new AnswersRequestDto
            {
                TestId = testId,
                MultipleAnswers = multipleAnswers,
                SingleAnswers = singleAnswers
            };
            return MakeRequest<SendTestResultDto, SendTestResultObject>(() =>
                ApiService.SendTestResult(requestBody, token),
            DataConverters.SendTestResultDtoToObject,
            token);
        }

        /// <summary>
        /// The meeting id and child id are packed into a SignUpMeetingRequestDto; the raw reply is
        /// returned.
        /// </summary>
        public Task<RequestResult<object>> SignUpMeeting(int id, int childId, CancellationToken token)
        {
            var requestBody = new SignUpMeetingRequestDto
            {
                Id = id,
                ChildId = childId
            };
            return MakeRequest<object, object>(() =>
                ApiService.SignUpMeeting(requestBody, token),
                a => a,
                token);
        }

        /// <summary>
        /// The four ids are packed into MeetingTicketPayRequestDto; the argument order differs from
        /// the initializer order, which is harmless because fields are set by name.
        /// </summary>
        public Task<RequestResult<PaymentObject>> MeetingTicketPayDetail(int meetingDateId, int meetingDateToChildId, int childId,
            int ticketСategoryId, CancellationToken token)
        {
            var requestBody = new MeetingTicketPayRequestDto
            {
                ChildId = childId,
                MeetingDateId = meetingDateId,
                MeetingDateToChildId = meetingDateToChildId,
                TicketСategoryId = ticketСategoryId
            };

            return MakeRequest<PaymentDto, PaymentObject>(() => 
                    ApiService.MeetingTicketPayDetail(requestBody, token),
                DtoObjectMappingService.Map<PaymentObject>,
                token);
        }

        /// <summary>
        /// startDate and endDate are strings forwarded as given, unlike CustomInsurance, which
        /// formats DateTime values itself.
        /// </summary>
        public Task<RequestResult<InsuranceSumCalcObject>> InsuranceCalc(string startDate, string endDate, int sum,
            int insurancePeriod, int type, CancellationToken token)
        {
            var dto = new InsuranceSumCalcRequestDto
            {
                Sum = sum,
                Type = type,
                EndDate = endDate,
                InsurancePeriod = insurancePeriod,
                StartDate = startDate
            };

            return MakeRequest<InsuranceSumCalcDto, InsuranceSumCalcObject>(() => 
                    ApiService.InsuranceCalc(dto, token),
                DtoObjectMappingService.Map<InsuranceSumCalcObject>,
                token);
        }

        /// <summary>
        /// Dates are formatted month first with dots as separators using the current culture, and
        /// time of day is dropped; Lessons uses slashes and InvariantCulture instead.
        /// </summary>
        public Task<RequestResult<object>> CustomInsurance(int childId, DateTime startDate, DateTime endDate, CancellationToken token)
        {
            var dto = new CustomInsuranceRequestDto
            {
                ChildId = childId,
                StartDate = startDate.ToString("MM.dd.yyyy"),
                EndDate = endDate.ToString("MM.dd.yyyy")
            };

            return MakeRequest<object, object>(() => ApiService.CustomInsurance(dto, token),
                a => a,
                token);
        }
    }
}
