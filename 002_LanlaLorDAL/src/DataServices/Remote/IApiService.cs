/*
 * Declares the HTTP calls of the client application's remote API as a Refit interface, from which
 * Refit generates the implementation. Each method's attribute sets the verb and path. Parameters
 * named in a path or query template fill those placeholders. Other scalar parameters are sent as
 * query-string values, [Body] parameters become the request body, and the CancellationToken aborts
 * the request. Most methods carry a static Authorization header with only the Bearer scheme, while
 * a few carry none: the token, card-login, phone-check, registration, password-reset and city
 * calls. Responses are deserialized into the declared DTO, or into a plain object for
 * Task<object>.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using LanlaLor.DAL.DataServices.Remote.Dto;
using LanlaLor.DAL.DataServices.Remote.Dto.Donate;
using LanlaLor.DAL.DataServices.Remote.Dto.Insurance;
using LanlaLor.DAL.DataServices.Remote.Dto.Meeting;
using LanlaLor.DAL.DataServices.Remote.Dto.Store;
using LanlaLor.DAL.DataServices.Remote.RequestDto;
using LanlaLor.DAL.DataServices.Remote.RequestDto.Insurance;
using LanlaLor.DAL.DataServices.Remote.RequestDto.Meeting;
using LanlaLor.DAL.DataServices.Remote.RequestDto.Selection;
using LanlaLor.DAL.DataServices.Remote.RequestDto.Store;
using LanlaLor.DAL.DataServices.Remote.RequestDto.User;
using LanlaLor.DAL.Enums;
using Refit;

namespace LanlaLor.DAL.DataServices.Remote
{
    /// <summary>
    /// Many methods share one verb and path and differ only in which query keys they send. Refit
    /// takes each key from the C# parameter name, so renaming a parameter changes the request the
    /// server sees, not just the code.
    /// </summary>
    public interface IApiService
    {
        /// <summary>
        /// The dto's public properties are sent as form-urlencoded fields rather than JSON, and the
        /// reply is read as an AccessTokenDto.
        /// </summary>
        [Post("/token")]
        Task<AccessTokenDto> Authorization([Body(BodySerializationMethod.UrlEncoded)]AuthorizationRequestDto dto,
            CancellationToken token);

        /// <summary>
        /// No body is sent: cardGuid and password both travel as query-string values on this POST,
        /// and no Authorization header is attached.
        /// </summary>
        [Post("/api/ru/ClientApplication/v1/TokenViaCard")]
        Task<AccessTokenDto> AuthByCard(string cardGuid, string password, CancellationToken token);

        /// <summary>
        /// The query template names schoolType explicitly. The parameter is nullable and optional,
        /// so callers may leave it out.
        /// </summary>
        [Get("/api/ru/ClientApplication/v1/CurrentUser?schoolType={schoolType}")]
        [Headers("Authorization: Bearer ")]
        Task<UserDto> GetCurrentUser(CancellationToken token, int? schoolType = null);

        /// <summary>
        /// Shares the GET Student path with GetSubscriptionVisit. This call sends only id, while
        /// that one sends subscriptionId, page and pageSize.
        /// </summary>
        [Get("/api/ru/ClientApplication/v1/Student")]
        [Headers("Authorization: Bearer ")]
        Task<ChildDto> GetChildInfo(long id, CancellationToken token);

        /// <summary>
        /// Both subscription payments POST to a Payment path without the v1 segment. This one sends
        /// subscriptionId and childId, while NewSubscriptionPayment sends childId, groupId,
        /// startDate, type, month and priceId.
        /// </summary>
        [Post("/api/ru/ClientApplication/Payment")]
        [Headers("Authorization: Bearer ")]
        Task<PaymentDetailsDto> SubscriptionDebtPayment(long subscriptionId, long childId, CancellationToken token);
        
        /// <summary>
        /// startDate and month are plain strings, so the caller decides their format. Refit only
        /// URL-escapes them.
        /// </summary>
        [Post("/api/ru/ClientApplication/Payment")]
        [Headers("Authorization: Bearer ")]
        Task<PaymentDetailsDto> NewSubscriptionPayment(long childId, long groupId, string startDate, int type, string month, int priceId, CancellationToken token);
        
        /// <summary>
        /// Four methods use the CoachStars path: this GET and GetCoachReviews read reviews, while
        /// SetCoachStar and SendCoachFeedback POST to it.
        /// </summary>
        [Get("/api/ru/ClientApplication/v1/CoachStars")]
        [Headers("Authorization: Bearer ")]
        Task<CoachStarDto> GetCoachReview(long clientId, long coachId, CancellationToken token);

        /// <summary>
        /// This call is a POST, not a GET. id and timeToLive go as query values. A GET on the same
        /// Education path with count is GetEducationMaterials.
        /// </summary>
        [Post("/api/ru/ClientApplication/v1/Education")]
        [Headers("Authorization: Bearer ")]
        Task<EducationMaterialInfoDto> GetMaterialUrl(long id, int timeToLive, CancellationToken token);

        [Get("/api/ru/ClientApplication/v1/LessonPlan")]
        [Headers("Authorization: Bearer ")]
        Task<LessonPlanDto> GetLessonPlan(long lessonId, CancellationToken token);

        /// <summary>
        /// Uses the v1 Homework path, whereas GetHomework and ChangeHomeworkStatus use a Homework
        /// path without v1.
        /// </summary>
        [Get("/api/ru/ClientApplication/v1/Homework")]
        [Headers("Authorization: Bearer ")]
        Task<HomeworkDto> GetChildHomework(long homeworkId, long childId, CancellationToken token);

        /// <summary>
        /// No file bytes are sent here, only the file's name, content type, size and processing
        /// flags as query values. The later block and commit calls refer to the upload by a
        /// fileUuid.
        /// </summary>
        [Post("/api/ru/ClientApplication/v1/ChunkUploadNewFile")]
        [Headers("Authorization: Bearer ")]
        Task<ChunkUploadNewFileDto> ChunkUploadNewFile(string name, string contentType,long fileSize, bool toCompress, bool needVideoEncoding, CancellationToken token);

        [Get("/api/ru/ClientApplication/v1/Education/GetSlider")]
        [Headers("Authorization: Bearer ")]
        Task<EducationMaterialSlideDto> EducationMaterialGetSlider(int id, CancellationToken token);
        
        /// <summary>
        /// GetTest and GetTestAttemptResult hit the same GET path, so only the query key (testId or
        /// attemptId) separates them.
        /// </summary>
        [Get("/api/ru/ClientApplication/v1/Tests")]
        [Headers("Authorization: Bearer ")]
        Task<TestDto> GetTest(int testId, CancellationToken token);
        
        /// <summary>
        /// POSTs to the Tests path with the answers model serialized as the request body.
        /// </summary>
        [Post("/api/ru/ClientApplication/v1/Tests")]
        [Headers("Authorization: Bearer ")]
        Task<SendTestResultDto> SendTestResult([Body]AnswersRequestDto model, CancellationToken token);

        [Get("/api/ru/ClientApplication/v1/Tests")]
        [Headers("Authorization: Bearer ")]
        Task<TestAttemptResultDto> GetTestAttemptResult(int attemptId, CancellationToken token);
        
        [Get("/api/ru/ClientApplication/v1/Coach")]
        [Headers("Authorization: Bearer ")]
        Task<CoachDetailDto> GetCoachDetail(int coachId, CancellationToken token);

        [Get("/api/ru/ClientApplication/v1/ClientSharing")]
        [Headers("Authorization: Bearer ")]
        Task<PartnerSchoolsDto> GetSchoolTypes(CancellationToken token);
        
        [Get("/api/ru/ClientApplication/v1/ClientSharing/GetSchools")]
        [Headers("Authorization: Bearer ")]
        Task<PartnerSchoolDto> GetPartnerSchools(int schoolTypeId, CancellationToken token);

        // внести средства на ребенок
        [Get("/api/ru/ClientApplication/v1/Donate")]
        [Headers("Authorization: Bearer ")]
        Task<DonateDto> GetAvailableDonations(int childId, CancellationToken token);

        /// <summary>
        /// Unlike the two subscription payments, this one targets the v1 Payment path, with sum
        /// sent as a query value.
        /// </summary>
        [Post("/api/ru/ClientApplication/v1/Payment")]
        [Headers("Authorization: Bearer ")]
        Task<PaymentDetailsDto> DonatePaymentDetail(int childId, int groupId, double sum, CancellationToken token);

        [Get("/api/ru/ClientApplication/v1/IntensiveSubscriptions")]
        [Headers("Authorization: Bearer ")]
        Task<VideoLessonsDto> GetVideoLessons(int childId,  CancellationToken token);
        
        [Get("/api/ru/ClientApplication/v1/ChildIntensive")]
        [Headers("Authorization: Bearer ")]
        Task<VideoLessonDetailDto> GetVideoLessonDetail(int childId, int intensiveId, int priceId, CancellationToken token);

        /// <summary>
        /// GetNotification sends id, GetNotifications sends paging fields, and ReadNotification
        /// POSTs id to the same path.
        /// </summary>
        [Get("/api/ru/ClientApplication/v1/Notification")]
        [Headers("Authorization: Bearer ")]
        Task<NotificationDto> GetNotification(int id, CancellationToken token);

        [Get("/api/ru/ClientApplication/v1/Student")]
        [Headers("Authorization: Bearer ")]
        Task<SubscriptionVisitDto> GetSubscriptionVisit(int subscriptionId, int page, int pageSize, CancellationToken token);

        /// <summary>
        /// GetMeeting and GetMeetings share this GET path. id selects one meeting, while page,
        /// pageSize and showPast request a list.
        /// </summary>
        [Get("/api/ru/ClientApplication/v1/Meeting")]
        [Headers("Authorization: Bearer ")]
        Task<MeetingDto> GetMeeting(int id, int childId, CancellationToken token);

        /// <summary>
        /// The GET on MeetingPayment returns a MeetingDto, while the POST with a request model
        /// returns a PaymentDto.
        /// </summary>
        [Get("/api/ru/ClientApplication/v1/MeetingPayment")]
        [Headers("Authorization: Bearer ")]
        Task<MeetingDto> GetMeetingTicket(int meetingId, int childId, CancellationToken token);

        [Post("/api/ru/ClientApplication/v1/MeetingPayment")]
        [Headers("Authorization: Bearer ")]
        Task<PaymentDto> MeetingTicketPayDetail(MeetingTicketPayRequestDto model, CancellationToken token);

        [Post("/api/ru/ClientApplication/v1/InsuranceCalc")]
        [Headers("Authorization: Bearer ")]
        Task<InsuranceSumCalcDto> InsuranceCalc(InsuranceSumCalcRequestDto model, CancellationToken token);

        [Post("/api/ru/ClientApplication/v1/Insurances")]
        [Headers("Authorization: Bearer ")]
        Task<PaymentDto> InsurancePayment(InsuranceRequestDto model, CancellationToken token);

        [Get("/api/ru/ClientApplication/v1/Meeting")]
        [Headers("Authorization: Bearer ")]
        Task<MeetingsDto> GetMeetings(int childId, int page, int pageSize, bool showPast, CancellationToken token);

        /// <summary>
        /// Every store call uses the same Store path. Only the query keys tell them apart, for
        /// example franchiseeId and itemId here versus currentState and page in GetStoreOrders.
        /// </summary>
        [Get("/api/ru/ClientApplication/v1/Store")]
        [Headers("Authorization: Bearer ")]
        Task<StoreItemDetailDto> GetStoreItem(int franchiseeId, int itemId, CancellationToken token);

        [Get("/api/ru/ClientApplication/v1/Store")]
        [Headers("Authorization: Bearer ")]
        Task<StoreOrdersDto> GetStoreOrders(int currentState, int page, CancellationToken token);

        [Post("/api/ru/ClientApplication/v1/Store")]
        [Headers("Authorization: Bearer ")]
        Task<StoreItemPriceChangedDto> StoreItemCartQuantityChange(int orderId, int quantity, CancellationToken token);

        /// <summary>
        /// Sends only orderId to the same POST as StoreItemCartQuantityChange, which also sends
        /// quantity. Whether quantity is present is the only difference.
        /// </summary>
        [Post("/api/ru/ClientApplication/v1/Store")]
        [Headers("Authorization: Bearer ")]
        Task<StoreItemPriceChangedDto> DeleteItemToCart(int orderId, CancellationToken token);

        /// <summary>
        /// CollectionFormat.Multi repeats the key for each element. For {3, 7} the query holds
        /// characteristicValueIds=3&amp;characteristicValueIds=7 next to itemId and inventoryId.
        /// </summary>
        [Get("/api/ru/ClientApplication/v1/Store")]
        [Headers("Authorization: Bearer ")]
        Task<StoreItemPriceChangedDto> StoreItemCharacteristicPrice(int itemId, int inventoryId, [Query(CollectionFormat.Multi)]int[] characteristicValueIds, CancellationToken token);

        [Post("/api/ru/ClientApplication/v1/Store")]
        [Headers("Authorization: Bearer ")]
        Task<StoreConfirmPaymentDto> ConfirmStorePayment(int inventoryId, int currentId, CancellationToken token);
        
        /// <summary>
        /// With a Task&lt;object&gt; return, a non-success status comes back from Refit as an
        /// exception rather than a value. No bearer header is sent.
        /// </summary>
        [Get("/api/ru/landingservice/v1/CheckRegisteredPhone?phone={phone}")]
        Task<object> CheckRegisteredPhone(string phone, CancellationToken token);

        /// <summary>
        /// The dto is serialized as the body by Refit's content serializer, with no Authorization
        /// header.
        /// </summary>
        [Post("/api/ru/landingservice/v1/SingleRequest")]
        Task<object> Register([Body]SingleRequestDto dto, CancellationToken token);

        /// <summary>
        /// The stream is sent as the raw request body. id, childId, completed, withFile and
        /// fileName all travel as query values.
        /// </summary>
        [Post("/api/ru/ClientApplication/Homework")]
        [Headers("Authorization: Bearer ")]
        Task<object> ChangeHomeworkStatus(
            long id,
            long childId, 
            bool completed, bool withFile, string fileName, 
            [Body]Stream stream, 
            CancellationToken token);

        /// <summary>
        /// All four values, dummy included, go as query keys on this POST.
        /// </summary>
        [Post("/api/ru/ClientApplication/v1/Homework")]
        [Headers("Authorization: Bearer ")]
        Task<object> DeleteHomeworkClientFile(
            long childId,
            long homeworkId,
            long fileId,
            string dummy,
            CancellationToken token);
        
        [Post("/api/ru/ClientApplication/v1/CoachStars")]
        [Headers("Authorization: Bearer ")]
        Task<object> SetCoachStar(long coachId, int stars, CancellationToken token);


        /// <summary>
        /// Every profile update here POSTs to the same CurrentUser path with only its own query
        /// keys, so the keys present show which field is meant. ChangePassword uses the same path
        /// with a form body.
        /// </summary>
        [Post("/api/ru/ClientApplication/v1/CurrentUser")]
        [Headers("Authorization: Bearer ")]
        Task<object> UpdateUserPersonalInfo(string firstName, string lastName, string middleName,
            CancellationToken token);

        [Post("/api/ru/ClientApplication/v1/CurrentUser")]
        [Headers("Authorization: Bearer ")]
        Task<object> UpdateUserEmail(string email, CancellationToken token);

        [Post("/api/ru/ClientApplication/v1/CurrentUser")]
        [Headers("Authorization: Bearer ")]
        Task<object> UpdateUserVk(string vk, CancellationToken token);

        [Post("/api/ru/ClientApplication/v1/CurrentUser")]
        [Headers("Authorization: Bearer ")]
        Task<object> UpdateUserFb(string fb, CancellationToken token);

        [Post("/api/ru/ClientApplication/v1/CurrentUser")]
        [Headers("Authorization: Bearer ")]
        Task<object> UpdateUserOk(string ok, CancellationToken token);

        [Post("/api/ru/ClientApplication/v1/CurrentUser")]
        [Headers("Authorization: Bearer ")]
        Task<object> UpdateUserBirthday(int year, int month, int day, CancellationToken token);

        [Post("/api/ru/ClientApplication/v1/Notification")]
        [Headers("Authorization: Bearer ")]
        Task<object> ReadNotification(long id, CancellationToken token);

        /// <summary>
        /// Three methods POST to ResetPassword without a bearer header. This one sends phone,
        /// ResetPasswordGenerateCode sends phoneNumber, and the four-argument overload adds
        /// newPassword, passwordConfirm and secureKey.
        /// </summary>
        [Post("/api/ru/ClientApplication/v1/ResetPassword")]
        Task<object> ResetPassword(string phone, CancellationToken token);

        /// <summary>
        /// The image bytes are the raw body. personId, fileName and forClient are query values.
        /// </summary>
        [Post("/api/ru/ClientApplication/v1/Photo")]
        [Headers("Authorization: Bearer ")]
        Task<object> UploadImages(long personId, string fileName, bool forClient, [Body]Stream stream, CancellationToken token);

        /// <summary>
        /// Unlike SetCoachStar's query values, the feedback dto is sent as form-urlencoded fields.
        /// </summary>
        [Post("/api/ru/ClientApplication/v1/CoachStars")]
        [Headers("Authorization: Bearer ")]
        Task<object> SendCoachFeedback(
            [Body(BodySerializationMethod.UrlEncoded)] SetCoachCommentRequestDto dto, CancellationToken token);
        
        /// <summary>
        /// POST registers fcmToken with a project number. DeleteFirebaseToken sends fcmToken on a
        /// DELETE to the same path.
        /// </summary>
        [Post("/api/ru/ClientApplication/v1/Firebase")]
        [Headers("Authorization: Bearer ")]
        Task<object> SendFirebaseToken(string fcmToken, int project, CancellationToken token);
        
        [Post("/api/ru/ClientApplication/v1/CurrentUser")]
        [Headers("Authorization: Bearer ")]
        Task<object> ChangePassword([Body(BodySerializationMethod.UrlEncoded)]ChangePasswordRequestDto dto,  CancellationToken token);
        
        /// <summary>
        /// Each call carries one block as the raw body. fileUuid, chunkTotalCount, chunkIndex,
        /// chunkSize and fromStream travel as query values.
        /// </summary>
        [Post("/api/ru/ClientApplication/v1/ChunkUploadAddFileBlock")]
        [Headers("Authorization: Bearer ")]
        Task<object> ChunkUploadAddFileBlock(string fileUuid, int chunkTotalCount, int chunkIndex, int chunkSize, bool fromStream, [Body]Stream stream, CancellationToken token);

        /// <summary>
        /// Takes the same fileUuid with contentType and the homework and child ids. The query key
        /// is homeWorkId with a capital W, taken from the parameter name.
        /// </summary>
        [Post("/api/ru/ClientApplication/v1/ChunkUploadCommit")]
        [Headers("Authorization: Bearer ")]
        Task<object> ChunkUploadCommit(string fileUuid, string contentType, long homeWorkId, long childId,  CancellationToken token);
        
        [Post("/api/ru/ClientApplication/v1/ResetPassword")]
        Task<object> ResetPasswordGenerateCode(string phoneNumber, CancellationToken token);

        [Post("/api/ru/ClientApplication/v1/ResetPassword")]
        Task<object> ResetPassword(string phone, string newPassword, string passwordConfirm, string secureKey, CancellationToken token);
        
        [Post("/api/ru/ClientApplication/v1/CurrentUser/PostConfirmChildData")]
        [Headers("Authorization: Bearer ")]
        Task<object> ConfirmChildData(int childId, string name, string lastName, int year, int month, int day, string patronymic, CancellationToken token);

        [Post("/api/ru/ClientApplication/v1/ClientSharing")]
        [Headers("Authorization: Bearer ")]
        Task<object> PostPartnerSchool(int schoolId, int userId,  CancellationToken token);
        
        [Get("/api/ru/ClientApplication/v1/QRCard")]
        [Headers("Authorization: Bearer ")]
        Task<object> GetStudentQrCards(int studentId, CancellationToken token);

        /// <summary>
        /// The two SendSelection overloads share this POST. This one sends a file stream as the
        /// body with entityId and fileName in the query, and the other sends a SelectionRequestDto.
        /// </summary>
        [Post("/api/ru/ClientApplication/v1/VallefenSelection")]
        [Headers("Authorization: Bearer ")]
        Task<object> SendSelection(int entityId, string fileName, [Body]Stream stream, CancellationToken token);
        
        [Post("/api/ru/ClientApplication/v1/VallefenSelection")]
        [Headers("Authorization: Bearer ")]
        Task<object> SendSelection(
            SelectionRequestDto model,
            CancellationToken token);

        [Post("/api/ru/ClientApplication/v1/Thumb")]
        [Headers("Authorization: Bearer ")]
        Task<object> UploadThumbnail(int personId, bool isForChild, string fileName, [Body]Stream stream, CancellationToken token);
        
        /// <summary>
        /// Reaches the same path and query key as PostReadPublishingMaterial. Here id is added as
        /// an unmatched parameter, while there the template names it.
        /// </summary>
        [Post("/api/ru/ClientApplication/v1/Education/PostReadPublishing")]
        [Headers("Authorization: Bearer ")]
        Task<object> ReadEducationMaterial(int id, CancellationToken token);

        [Post("/api/ru/ClientApplication/v1/Meeting")]
        [Headers("Authorization: Bearer ")]
        Task<object> SignUpMeeting(SignUpMeetingRequestDto model, CancellationToken token);

        [Post("/api/ru/ClientApplication/v1/InsuranceOuter")]
        [Headers("Authorization: Bearer ")]
        Task<object> CustomInsurance(CustomInsuranceRequestDto dto, CancellationToken token);

        [Post("/api/ru/ClientApplication/v1/Store")]
        [Headers("Authorization: Bearer ")]
        Task<object> AddItemToCart(AddItemToCartRequestDto model, CancellationToken token);

        [Post("/api/ru/ClientApplication/v1/Store")]
        [Headers("Authorization: Bearer ")]
        Task<object> StoreCreateNewOrder(int inventoryId, CancellationToken token);

        [Post("/api/ru/ClientApplication/v1/Store")]
        [Headers("Authorization: Bearer ")]
        Task<object> SetOrdersToProcessedState(int paymentId, CancellationToken token);

        [Get("/api/ru/ClientApplication/v1/Normatives")]
        [Headers("Authorization: Bearer ")]
        Task<IEnumerable<NormativesDto>> GetNormatives(long childId, CancellationToken token);

        /// <summary>
        /// The language parameter fills the path segment rather than the query. No Authorization
        /// header is sent.
        /// </summary>
        [Get("/api/{language}/landingservice/v1/schools?schoolType={schoolType}")]
        Task<IEnumerable<CityDto>> GetCities(string schoolType, string language, CancellationToken token);

        /// <summary>
        /// fromDate and toDate are caller-formatted strings placed through the template, and
        /// language fills the path segment.
        /// </summary>
        [Get("/api/{language}/ClientApplication/v1/Lessons?studentId={studentId}&fromDate={fromDate}&toDate={toDate}")]
        [Headers("Authorization: Bearer ")]
        Task<IEnumerable<LessonDto>> Lessons(long studentId, string fromDate, string toDate, string language, CancellationToken token);

        /// <summary>
        /// The @ only escapes the identifier. The parameter's name, and so its query key, is from.
        /// </summary>
        [Get("/api/ru/ClientApplication/v1/Notification")]
        [Headers("Authorization: Bearer ")]
        Task<IEnumerable<NotificationDto>> GetNotifications(
            DateTime? @from, 
            int count, 
            int page, 
            NotificationStatus notificationType, 
            CancellationToken token);

        [Get("/api/ru/ClientApplication/v1/Education")]
        [Headers("Authorization: Bearer ")]
        Task<IEnumerable<EducationMaterialDto>> GetEducationMaterials(int count, CancellationToken token);

        /// <summary>
        /// startIndex is a string, so any paging offset must be formatted by the caller.
        /// </summary>
        [Get("/api/{language}/ClientApplication/v1/News")]
        [Headers("Authorization: Bearer ")]
        Task<IEnumerable<NewsDto>> GetNews(string schoolType, long cityId, int count, string language, string startIndex, CancellationToken token);

        [Get("/api/ru/ClientApplication/v1/ChildCoaches")]
        [Headers("Authorization: Bearer ")]
        Task<IEnumerable<CoachDto>> GetChildCoaches(long childId, CancellationToken token);

        [Get("/api/ru/ClientApplication/v1/CoachStars")]
        [Headers("Authorization: Bearer ")]
        Task<IEnumerable<CoachStarDto>> GetCoachReviews(int coachId, int page, int pageSize, CancellationToken token);

        [Get("/api/ru/ClientApplication/Homework")]
        [Headers("Authorization: Bearer ")]
        Task<IEnumerable<HomeworkDto>> GetHomework(long childId, int count, int skip, CancellationToken token);

        [Get("/api/ru/ClientApplication/SubscriptionPrice")]
        [Headers("Authorization: Bearer ")]
        Task<IEnumerable<SubscriptionInfoDto>> GetSubscriptionPrice(CancellationToken token);
        
        [Get("/api/ru/ClientApplication/v1/LessonPlan")]
        [Headers("Authorization: Bearer ")]
        Task<IEnumerable<LessonPlanDto>> GetLessonPlans(long childId, CancellationToken token);

        [Get("/api/ru/ClientApplication/v1/Insurances")]
        [Headers("Authorization: Bearer ")]
        Task<IEnumerable<InsuranceDto>> GetInsurances(long childId, CancellationToken token);

        [Get("/api/ru/ClientApplication/v1/Store")]
        [Headers("Authorization: Bearer ")]
        Task<IEnumerable<StoreSchoolDto>> GetStoreSchools(CancellationToken token);

        [Get("/api/ru/ClientApplication/v1/Store")]
        [Headers("Authorization: Bearer ")]
        Task<IEnumerable<StoreItemDto>> GetStoreItems(int franchiseeId, [Query(CollectionFormat.Multi)]int[] selectedCategories, string itemName, int page, int pageSize, CancellationToken token);

        [Get("/api/ru/ClientApplication/v1/Store")]
        [Headers("Authorization: Bearer ")]
        Task<IEnumerable<StoreCategoryDto>> GetCategoriesTree(int franchiseeId,  CancellationToken token);

        [Get("/api/ru/ClientApplication/v1/Store")]
        [Headers("Authorization: Bearer ")]
        Task<IEnumerable<StoreCartDto>> GetStoreCart(int currentId, CancellationToken token);
        
        /// <summary>
        /// Another GET on the Store path, told apart by the cartId key. The count comes back as an
        /// untyped object.
        /// </summary>
        [Get("/api/ru/ClientApplication/v1/Store")]
        [Headers("Authorization: Bearer ")]
        Task<object> GetNumberOfOrdersInCart(int cartId, CancellationToken token);
        
        [Get("/api/{language}/ClientApplication/Indicators/GetClientIndicators?childId={childId}")]
        [Headers("Authorization: Bearer ")]
        Task<ClientIndicatorsDto> GetClientIndicators(long childId, string language, CancellationToken token);
        
        /// <summary>
        /// This call and both SchoolDocs calls omit the language segment after /api.
        /// </summary>
        [Get("/api/ClientApplication/v1/Deposit?childId={childId}")]
        [Headers("Authorization: Bearer ")]
        Task<IEnumerable<DepositDto>> GetDeposit(long childId, CancellationToken token);

        /// <summary>
        /// Accepted offer agreements
        /// </summary>
        /// <param name="token"></param>
        /// <returns>List of offerAgreements</returns>
        [Get("/api/ClientApplication/v1/SchoolDocs/Accept")]
        [Headers("Authorization: Bearer ")]
        Task<IEnumerable<OfferAgreementDto>> GetOfferAgreements(CancellationToken token);

        /// <summary>
        /// Posts accepted offer
        /// </summary>
        /// <param name="isAccepted"></param>
        /// <param name="token"></param>
        [Post("/api/ClientApplication/v1/SchoolDocs/Accept?isAccepted={isAccepted}")]
        [Headers("Authorization: Bearer ")]
        Task<object> AcceptOfferAgreements(bool isAccepted, CancellationToken token);

        [Post("/api/ru/ClientApplication/v1/Education/PostReadPublishing?id={id}")]
        [Headers("Authorization: Bearer ")]
        Task<object> PostReadPublishingMaterial(int id , CancellationToken token);

        // club cards
        [Get("/api/ru/ClientApplication/v1/ClubCards?schoolType={schoolType}")]
        [Headers("Authorization: Bearer ")]
        Task<IEnumerable<ClubCardDto>> GetClubCards(string schoolType, CancellationToken token);

        [Delete("/api/ru/ClientApplication/v1/Firebase")]
        [Headers("Authorization: Bearer ")]
        Task<object> DeleteFirebaseToken(string fcmToken, CancellationToken token);

        /// <summary>
        /// Carries a bearer header, unlike the other landing-service calls in this interface.
        /// </summary>
        [Get("/api/ru/LandingService/v1/Schools?schoolId={schoolId}")]
        [Headers("Authorization: Bearer ")]
        Task<IEnumerable<SchoolPartnerDto>> GetSchoolPartners(int schoolId, CancellationToken token);
    }
}
