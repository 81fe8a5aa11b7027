/*
 * Declares the asynchronous remote calls for the account side of the app: sign-in, the current
 * user and children, payments and subscriptions, homework, tests, coaches, meetings, insurance,
 * news, notifications, push tokens and file uploads. Every call returns a Task of RequestResult.
 * All but PostReadPublishingMaterial type it by payload. Most write calls yield
 * RequestResult<object>, so a caller needing data from them must cast. A chunked upload runs in
 * three steps: ChunkUploadNewFile opens it, ChunkUploadAddFileBlock sends each block under its
 * uuid, and ChunkUploadCommit finishes it.
 */
using LanlaLor.DAL.DataObjects;
using LanlaLor.DAL.DataObjects.Donate;
using LanlaLor.DAL.DataObjects.Insurance;
using LanlaLor.DAL.DataObjects.Meeting;
using LanlaLor.DAL.DataServices.Remote.RequestDto.Insurance;
using LanlaLor.DAL.DataServices.Remote.RequestDto.Selection;
using LanlaLor.DAL.Enums;
using Refit;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace LanlaLor.DAL.DataServices.Remote.Interfaces
{
    public interface IAccountDataService
    {
        /// <summary>
        /// Authorization and AuthByCard both yield an AccessTokenObject. Here the token may be
        /// omitted and defaults to CancellationToken.None.
        /// </summary>
        Task<RequestResult<AccessTokenObject>> Authorization(string login, string password, CancellationToken cancellationToken = default);

        /// <summary>
        /// The token precedes the optional schoolType because optional parameters must come last;
        /// omitting schoolType passes null. School type is an int? here but a string in
        /// GetClubCards, GetCities, GetNews and Register, so callers convert between the forms.
        /// </summary>
        Task<RequestResult<UserObject>> CurrentUser(CancellationToken cancellationToken, int? schoolType = null);

        /// <summary>
        /// Child ids are long here and in GetHomework, but int in GetVideoLessons,
        /// GetAvailableDonations, GetMeeting and others. An unchecked cast of a long id above
        /// int.MaxValue wraps, e.g. 2147483648 becomes -2147483648.
        /// </summary>
        Task<RequestResult<ChildObject>> GetChildInfo(long id, CancellationToken token);

        Task<RequestResult<PaymentDetailsObject>> SubscriptionDebtPayment(long subscriptionId, long childId, CancellationToken token);

        /// <summary>
        /// startDate and month are strings, so the signature fixes no format. type and priceId are
        /// plain ints.
        /// </summary>
        Task<RequestResult<PaymentDetailsObject>> NewSubscriptionPayment(long childId, long groupId, string startDate, int type, string month, int priceId, CancellationToken token);

        Task<RequestResult<CoachStarObject>> GetCoachReview(long clientId, long coachId, CancellationToken token);

        /// <summary>
        /// timeToLive is a plain int whose unit the signature does not fix.
        /// </summary>
        Task<RequestResult<EducationMaterialInfoObject>> GetMaterialUrl(long id, int timeToLive, CancellationToken token);

        Task<RequestResult<AccessTokenObject>> AuthByCard(string cardGuid, string password, CancellationToken cancellationToken);

        Task<RequestResult<LessonPlanObject>> GetLessonPlan(long lessonId, CancellationToken token);

        Task<RequestResult<HomeworkObject>> GetChildHomework(long homeworkId, long childId, CancellationToken token);

        /// <summary>
        /// This call gets the whole file's name, MIME type and size, plus compression and
        /// video-encoding flags, before any block is sent.
        /// </summary>
        Task<RequestResult<ChunkUploadNewFileObject>> ChunkUploadNewFile(string fileName, string mimetype, long filesize, bool toCompress,
            bool needVideoEncoding, CancellationToken token);

        Task<RequestResult<EducationMaterialSlideObject>> EducationMaterialGetSlider(int id, CancellationToken token);

        Task<RequestResult<TestObject>> GetTest(int testId, CancellationToken token);

        /// <summary>
        /// Answers go as two string-keyed dictionaries, one with int values and one with string
        /// values.
        /// </summary>
        Task<RequestResult<SendTestResultObject>> SendTestResult(int testId,
            Dictionary<string, int> multipleAnswers,
            Dictionary<string, string> singleAnswers,
            CancellationToken token);

        Task<RequestResult<TestAttemptResultObject>> GetTestAttemptResult(int attemptId, CancellationToken token);

        Task<RequestResult<VideoLessonsObject>> GetVideoLessons(int childId, CancellationToken token);

        Task<RequestResult<VideoLessonDetailObject>> GetVideoLessonDetail(int childId, int intensiveId, int priceId, CancellationToken token);

        Task<RequestResult<CoachDetailObject>> GetCoachDetail(int coachId, CancellationToken token);

        Task<RequestResult<PartnerSchoolsObject>> GetSchoolTypes(CancellationToken token);

        Task<RequestResult<PartnerSchoolObject>> GetPartnerSchools(int schoolTypeId, CancellationToken token);

        Task<RequestResult<DonateObject>> GetAvailableDonations(int childId, CancellationToken token);

        Task<RequestResult<PaymentDetailsObject>> DonatePaymentDetail(int childId, int groupId, double sum, CancellationToken token);

        Task<RequestResult<NotificationObject>> GetNotification(int id, CancellationToken token);

        /// <summary>
        /// Paging differs across calls, so each needs its own arithmetic. This one takes page and
        /// pageSize, GetHomework count and skip, GetNotifications count and page, and GetNews count
        /// with a string startIndex.
        /// </summary>
        Task<RequestResult<SubscriptionVisitObject>> GetSubscriptionVisit(int subscriptionId, int page, int pageSize, CancellationToken token);

        Task<RequestResult<MeetingObject>> GetMeeting(int id, int childId, CancellationToken token);

        Task<RequestResult<MeetingObject>> GetMeetingTicket(int meetingId, int childId, CancellationToken token);

        Task<RequestResult<PaymentObject>> MeetingTicketPayDetail(int meetingDateId, int meetingDateToChildId, int childId, int ticketСategoryId, CancellationToken token);

        Task<RequestResult<InsuranceSumCalcObject>> InsuranceCalc(string startDate, string endDate, int sum, int insurancePeriod, int type, CancellationToken token);

        Task<RequestResult<PaymentObject>> InsurancePayment(InsuranceRequestDto model, CancellationToken token);

        /// <summary>
        /// The token precedes the optional page, pageSize and showPast, which default to 1, 30 and
        /// false. A call with only childId and the token asks for page 1 of size 30 with showPast
        /// false.
        /// </summary>
        Task<RequestResult<MeetingsObject>> GetMeetings(int childId, CancellationToken token, int page = 1, int pageSize = 30, bool showPast = false);

        Task<RequestResult<IEnumerable<DepositObject>>> GetDeposit(long childId, CancellationToken token);

        Task<RequestResult<IEnumerable<ClubCardObject>>> GetClubCards(string schoolType, CancellationToken token);

        Task<RequestResult<IEnumerable<CityObject>>> GetCities(string schoolType, string language, CancellationToken cancellationToken);

        Task<RequestResult<IEnumerable<LessonObject>>> Lessons(long studentId, DateTime fromDate, DateTime toDate, string language, CancellationToken cancellationToken);

        /// <summary>
        /// notificationType is a NotificationStatus: NotRead 0, Read 1 or All 2. from may be null.
        /// </summary>
        Task<RequestResult<IEnumerable<NotificationObject>>> GetNotifications(DateTime? from, int count, int page, NotificationStatus notificationType, CancellationToken token);

        Task<RequestResult<IEnumerable<SubscriptionInfoObject>>> GetSubscriptionPrice(CancellationToken token);

        Task<RequestResult<IEnumerable<HomeworkObject>>> GetHomework(long childId, int count, int skip, CancellationToken token);

        Task<RequestResult<IEnumerable<CoachObject>>> GetChildCoaches(long childId, CancellationToken token);

        Task<RequestResult<IEnumerable<CoachStarObject>>> GetCoachReviews(int coachId, int page, int pageSize, CancellationToken token);

        Task<RequestResult<IEnumerable<EducationMaterialObject>>> GetEducationMaterials(int count, CancellationToken token);

        Task<RequestResult<IEnumerable<NewsObject>>> GetNews(string schoolType, long cityId, int count, string language, string startIndex, CancellationToken token);

        Task<RequestResult<IEnumerable<NormativesObject>>> GetNormatives(long childId, CancellationToken token);

        Task<RequestResult<IEnumerable<LessonPlanObject>>> GetLessonPlans(long childId, CancellationToken token);

        Task<RequestResult<IEnumerable<InsuranceObject>>> GetInsurances(long childId, CancellationToken token);

        Task<RequestResult<ClientIndicatorsObject>> GetClientIndicators(long childId, string language, CancellationToken token);

        Task<RequestResult<IEnumerable<OfferAgreementObject>>> GetOfferAgreements(CancellationToken token = default);

        Task<RequestResult<IEnumerable<SchoolPartnerObject>>> GetSchoolPartners(int schoolId, CancellationToken token);

        Task<RequestResult<object>> AcceptOfferAgreements(bool isAccepted, CancellationToken token);

        /// <summary>
        /// This is the only call returning a non-generic RequestResult, so it has no payload type.
        /// ReadEducationMaterial is a separate call returning RequestResult&lt;object&gt;.
        /// </summary>
        Task<RequestResult> PostReadPublishingMaterial(int educationMaterialId, CancellationToken token);

        Task<RequestResult<object>> DeleteHomeworkClientFile(long childId, long homeworkId, long fileId, string dummy, CancellationToken token);

        /// <summary>
        /// This is the only call whose payload is a bool.
        /// </summary>
        Task<RequestResult<bool>> CheckRegisteredPhone(string phone, CancellationToken cancellationToken);

        Task<RequestResult<object>> Register(int cityId, int schoolId, string name, string childName, string phone, int type, string schoolType, string password, CancellationToken token);

        /// <summary>
        /// The file is passed whole as a byte array with a withFile flag, not in blocks as in the
        /// chunked upload calls.
        /// </summary>
        Task<RequestResult<object>> ChangeHomeworkStatus(long id, long childId, bool completed, bool withFile, string fileName, byte[] fileBytes, CancellationToken token);

        Task<RequestResult<object>> SetCoachStar(long coachId, int stars, CancellationToken token);

        Task<RequestResult<object>> UpdateUserPersonalInfo(string firstName, string lastName, string middleName, CancellationToken token);

        Task<RequestResult<object>> UpdateUserEmail(string email, CancellationToken token);

        Task<RequestResult<object>> UpdateUserVk(string vk, CancellationToken token);

        Task<RequestResult<object>> UpdateUserFb(string fb, CancellationToken token);

        Task<RequestResult<object>> UpdateUserOk(string ok, CancellationToken token);

        /// <summary>
        /// The date is split into three ints, so no DateTime checks the combination before the
        /// call. ConfirmChildData splits its date the same way.
        /// </summary>
        Task<RequestResult<object>> UpdateUserBirthday(int year, int month, int day, CancellationToken token);

        Task<RequestResult<object>> ReadNotification(long id, CancellationToken token);

        /// <summary>
        /// The stream carries Refit's Body attribute, which marks it as the request body when Refit
        /// builds the call from this signature.
        /// </summary>
        Task<RequestResult<object>> UploadImages(long personId, string fileName, bool forClient, [Body] Stream stream, CancellationToken token);

        Task<RequestResult<object>> SendCoachFeedback(long coachStarId, string review, string messageToCoach, CancellationToken token);

        /// <summary>
        /// project defaults to 1 and the token to CancellationToken.None, so passing just the FCM
        /// token is valid. DeleteFirebaseToken takes no project.
        /// </summary>
        Task<RequestResult<object>> SendFirebaseToken(string fcmToken, int project = 1, CancellationToken token = default);

        Task<RequestResult<object>> ChangePassword(string Old, string New, CancellationToken token);

        /// <summary>
        /// Sends one block of an upload started by ChunkUploadNewFile. blockOffset places the block
        /// within blockCount blocks under the same uuid.
        /// </summary>
        Task<RequestResult<object>> ChunkUploadAddFileBlock(string uuid, int blockCount, int blockOffset, int blockSize, bool fromStream, byte[] fileBytes, CancellationToken token);

        /// <summary>
        /// This is the last upload step: fileUuid names the upload whose blocks were sent. A
        /// homework id and a child id go with it.
        /// </summary>
        Task<RequestResult<object>> ChunkUploadCommit(string fileUuid, string contentType, long homeWorkId, long childId, CancellationToken token);

        Task<RequestResult<object>> ResetPasswordGenerateCode(string phoneNumber, CancellationToken token);

        Task<RequestResult<object>> ResetPassword(string phone, string newPassword, string passwordConfirm, string secureKey, CancellationToken token);

        Task<RequestResult<object>> ConfirmChildData(int childId, string name, string lastName, int year, int month, int day, string patronymic, CancellationToken token);

        Task<RequestResult<object>> PostPartnerSchool(int schoolId, int userId, CancellationToken token);

        /// <summary>
        /// This call returns RequestResult&lt;object&gt; although it fetches data, so the caller
        /// must cast the payload.
        /// </summary>
        Task<RequestResult<object>> GetStudentQrCards(int studentId, CancellationToken token);

        /// <summary>
        /// This overload sends an entity id with a file as name and bytes; the next one takes a
        /// SelectionRequestDto. The compiler picks between them by argument types.
        /// </summary>
        Task<RequestResult<object>> SendSelection(int entityId, string fileName, byte[] fileBytes, CancellationToken token);

        Task<RequestResult<object>> SendSelection(SelectionRequestDto model, CancellationToken token);

        /// <summary>
        /// personId is int here, but long in UploadImages, which also takes a Stream instead of a
        /// byte array.
        /// </summary>
        Task<RequestResult<object>> UploadThumbnail(int personId, bool isForChild, string fileName, byte[] fileBytes, CancellationToken token);

        Task<RequestResult<object>> ReadEducationMaterial(int id, CancellationToken token);

        Task<RequestResult<object>> SignUpMeeting(int id, int childId, CancellationToken token);

        /// <summary>
        /// The dates here are DateTime, whereas InsuranceCalc takes its start and end dates as
        /// strings.
        /// </summary>
        Task<RequestResult<object>> CustomInsurance(int childId, DateTime startDate, DateTime endDate, CancellationToken token);

        Task<RequestResult<object>> DeleteFirebaseToken(string fcmToken, CancellationToken token = default);
    }
}
