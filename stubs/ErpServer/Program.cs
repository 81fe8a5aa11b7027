// Stands in for the school's ERP web service: the routes of LanlaLor.DAL's IApiService, served from an in-memory store.
// Run: dotnet run --project stubs/ErpServer -- --urls http://127.0.0.1:5080
// Seeded sign-in: phone +79161234567, password parent-pass1 (two children, store menu); +79160000002 / second-pass1 has a pending offer agreement.
// Test-only routes (no auth; tests use them to act as the bank or to look at the server's state):
//   POST /test/reset                  back to the seed (tests share one server)
//   POST /test/pay/{id|last}          mark a payment paid (the billing stand-in then redirects to …/Success and its effect is applied)
//   GET  /test/payments               the payments made so far (Id, Kind, Sum, Paid, Data)
//   GET  /test/store                  the whole store as JSON
//   GET  /test/reset-code?phone=      the last SMS code sent for a password reset
//   POST /test/token-life?hours=N     lifetime of tokens issued from now on (default 14 days)
//   POST /test/child/{id}?confirmedData=False&groups=11,13&birthday=   set a child's ConfirmedData / groups / birthday (empty: none)
//   POST /test/franchisee/{id}?offlineOnly=True  the shop takes orders without online payment (cart: "Отправить заявку на покупку")
// Payment pages: GET /pay/{id}?… redirects to /pay/{id}/Fail unless /test/pay marked it paid (then /pay/{id}/Success). The Fail page links back to /pay/{id} ("Повторить оплату").
using System.Globalization;
using System.Security.Cryptography;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using Microsoft.AspNetCore.WebUtilities;
using ErpServer;
using static ErpServer.Store;

var builder = WebApplication.CreateBuilder(args);
builder.Logging.SetMinimumLevel(LogLevel.Warning);
builder.Logging.AddFilter("Microsoft.Hosting.Lifetime", LogLevel.Information);
var app = builder.Build();
var api = new Api(new Store(Path.Combine(AppContext.BaseDirectory, "seed.json")));
app.Run(api.Handle);
app.Run();

record R(int Status, JsonNode Json = null, byte[] Bytes = null, string Type = null, string Location = null);

class Api(Store s)
{
    static readonly JsonSerializerOptions Out = new() { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
    static readonly JsonNodeOptions In = new() { PropertyNameCaseInsensitive = true };
    HttpContext h; string key, lang, baseUrl; byte[] body; JsonObject user; JsonNode json; Dictionary<string, string> form;

    public async Task Handle(HttpContext ctx)
    {
        using var ms = new MemoryStream();
        await ctx.Request.Body.CopyToAsync(ms);
        R r; string text = null;
        lock (s)
        {
            h = ctx; body = ms.ToArray(); user = null; json = null; form = null;
            baseUrl = $"{ctx.Request.Scheme}://{ctx.Request.Host}";
            var path = (ctx.Request.Path.Value ?? "/").TrimEnd('/');
            var low = path.ToLowerInvariant();
            Match m;
            if ((m = Regex.Match(low, @"^/api/(?:([a-z]{2})/)?clientapplication/(v1/)?(.+)$")).Success) key = (m.Groups[2].Success ? "v1/" : "ca/") + m.Groups[3].Value;
            else if ((m = Regex.Match(low, @"^/api/(?:([a-z]{2})/)?landingservice/v1/(.+)$")).Success) key = "ls/" + m.Groups[2].Value;
            else key = path; // /token, /pay/…, /files/…, /test/… keep their case (Success/Fail)
            lang = m.Success && m.Groups[1].Success ? m.Groups[1].Value : "ru";
            try { r = Route(ctx.Request.Method); }
            catch (Exception e) { Console.Error.WriteLine(e); r = Bad(e.Message); }
            if (r.Bytes == null && r.Status != 302) text = r.Json == null ? "null" : Expand(r.Json.DeepClone()).ToJsonString(Out);
        }
        ctx.Response.StatusCode = r.Status;
        if (r.Location != null) ctx.Response.Headers.Location = r.Location;
        if (r.Bytes != null) { ctx.Response.ContentType = r.Type ?? "application/octet-stream"; await ctx.Response.Body.WriteAsync(r.Bytes); return; }
        if (r.Status == 302) return;
        ctx.Response.ContentType = "application/json; charset=utf-8";
        await ctx.Response.WriteAsync(text);
    }

    // "~/x" in any string → this server's absolute address.
    JsonNode Expand(JsonNode n)
    {
        JsonNode Abs(JsonNode v) => v is JsonValue jv && jv.GetValueKind() == JsonValueKind.String && jv.GetValue<string>().StartsWith("~/") ? baseUrl + jv.GetValue<string>()[1..] : null;
        if (n is JsonObject o) foreach (var k in o.Select(p => p.Key).ToList()) { if (Abs(o[k]) is { } v) o[k] = v; else Expand(o[k]); }
        else if (n is JsonArray a) for (int i = 0; i < a.Count; i++) { if (Abs(a[i]) is { } v) a[i] = v; else Expand(a[i]); }
        return Abs(n) ?? n;
    }

    // ---- request helpers ----
    string Q(string k) => h.Request.Query.TryGetValue(k, out var v) ? v.ToString() : null;
    bool Has(params string[] ks) => ks.All(k => h.Request.Query.ContainsKey(k));
    int Qi(string k) => int.TryParse(Q(k), NumberStyles.Integer, CultureInfo.InvariantCulture, out var v) ? v : 0;
    long Ql(string k) => long.TryParse(Q(k), NumberStyles.Integer, CultureInfo.InvariantCulture, out var v) ? v : 0;
    double Qd(string k) => double.TryParse(Q(k), NumberStyles.Float, CultureInfo.InvariantCulture, out var v) ? v : 0;
    bool Qb(string k) => bool.TryParse(Q(k), out var v) && v;
    JsonNode Body => json ??= body.Length == 0 ? new JsonObject() : JsonNode.Parse(body, In);
    JsonNode J(string k) => Body is JsonObject o ? o[k] : null;
    string F(string k)
    {
        form ??= QueryHelpers.ParseQuery(Encoding.UTF8.GetString(body)).ToDictionary(p => p.Key, p => p.Value.ToString(), StringComparer.OrdinalIgnoreCase);
        return form.TryGetValue(k, out var v) ? v : null;
    }
    static R Ok(JsonNode n) => new(200, n);
    static R Bad(string msg, int code = 400) => new(code, new JsonObject { ["Message"] = msg });
    static readonly R Done = Ok(JsonValue.Create(true));
    static R NotFound => Bad("Not found", 404);
    int Uid => I(user["Id"]);
    string Fio(JsonObject p) => $"{S(p["LastName"])} {S(p["FirstName"])}".Trim();

    R Route(string m)
    {
        if (m == "POST" && key.Equals("/token", StringComparison.OrdinalIgnoreCase)) return Token();
        if (key.StartsWith("/test/")) return Test(m);
        if (key.StartsWith("/pay/")) return PayPage();
        if (key.StartsWith("/files/")) return FileGet(key);
        // The skills-card image of the school portal, for any known child.
        if (Regex.Match(key, @"^/ru/student/getimageskill/(\d+)$", RegexOptions.IgnoreCase) is { Success: true } sk)
            return s.ById("Children", long.Parse(sk.Groups[1].Value)) != null ? new(200, null, Png, "image/png") : NotFound;
        switch (m + " " + key)
        {
            case "POST v1/tokenviacard": return TokenViaCard();
            case "POST v1/resetpassword": return ResetPassword();
            case "GET ls/checkregisteredphone": return Ok(JsonValue.Create(s.UserByPhone(Q("phone")) != null));
            case "POST ls/singlerequest": return Register();
            case "GET ls/schools" when !Has("schoolId"): return Cities();
            case "GET v1/education" when Has("link"): return Download();
            case "GET v1/thumb": return Thumb();
        }
        if (!Regex.IsMatch(key, "^(v1|ca|ls)/")) return NotFound;
        var auth = h.Request.Headers.Authorization.ToString();
        if (!auth.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase) || !s.Tokens.TryGetValue(auth[7..].Trim(), out var t) || t.Expires < DateTime.Now)
            return Bad("Authorization has been denied for this request.", 401);
        user = s.ById("Users", t.UserId);
        return (m + " " + key) switch
        {
            "GET v1/currentuser" => Ok(UserJson(user)),
            "POST v1/currentuser" => UpdateUser(),
            "POST v1/currentuser/postconfirmchilddata" => ConfirmChild(),
            "GET v1/schooldocs/accept" => Ok(Arr(user["Pending"]!.AsArray().Select(id => C(s.ById("Agreements", L(id)))))),
            "POST v1/schooldocs/accept" => Accept(),
            "GET ca/indicators/getclientindicators" => Indicators(),
            "GET v1/lessons" => Lessons(),
            "POST v1/firebase" => Firebase(true),
            "DELETE v1/firebase" => Firebase(false),
            "GET v1/student" when Has("subscriptionId") => Visits(),
            "GET v1/student" => Child(Ql("id")) is { } c ? Ok(ChildJson(c)) : NotFound,
            "GET v1/clubcards" => Ok(Arr(s.All("ClubCards").Where(x => I(x["UserId"]) == Uid).Select(x => Pick(x, "Number", "StartDateTime", "EndDateTime", "SchoolName")))),
            "GET v1/deposit" => Ok(Arr(s.All("Deposits").Where(x => L(x["ChildId"]) == Ql("childId") && Child(Ql("childId")) != null).Select(x => Pick(x, "SchoolsName", "FranchiseId", "Sum")))),
            "GET ca/subscriptionprice" => SubscriptionPrices(),
            "POST ca/payment" => SubscriptionPayment(),
            // The web form of a new subscription's payment (IXRITORSubscriptionPay): it sends the web view on to the payment page.
            "GET v1/payment/opensubmitforminwebview" => SubscriptionForm(SubscriptionPayment()),
            "GET v1/donate" => Donations(),
            "POST v1/payment" => DonatePayment(),
            "GET v1/lessonplan" when Has("lessonId") => s.ById("Lessons", Ql("lessonId")) is { } l && B(l["HasPlan"]) ? Ok(PlanJson(l)) : NotFound,
            "GET v1/lessonplan" => LessonPlans(),
            "GET v1/childcoaches" => ChildCoaches(),
            "GET v1/coach" => CoachDetail(),
            "GET v1/coachstars" when Has("clientId") => Ok(C(s.All("CoachStars").FirstOrDefault(x => I(x["ClientId"]) == Uid && L(x["CoachId"]) == Ql("coachId")))),
            "GET v1/coachstars" => CoachReviews(),
            "POST v1/coachstars" when Has("coachId") => SetStar(),
            "POST v1/coachstars" => CoachFeedback(),
            "GET v1/normatives" => Ok(Arr(s.All("Normatives").Where(x => L(x["ChildId"]) == Ql("childId") && Child(Ql("childId")) != null).Select(x => Pick(x, "Id", "Name", "Description", "Unit", "NormativeType", "ChartDataSets")))),
            "GET v1/intensivesubscriptions" => VideoLessons(),
            "GET v1/childintensive" => VideoLessonDetail(),
            "GET ca/homework" => HomeworkList(),
            "POST ca/homework" => HomeworkStatus(),
            "GET v1/homework" => s.All("Homework").FirstOrDefault(x => L(x["Id"]) == Ql("homeworkId") && L(x["ChildId"]) == Ql("childId")) is { } hw && Child(Ql("childId")) != null ? Ok(HomeworkJson(hw)) : NotFound,
            "POST v1/homework" => DeleteAnswer(),
            "POST v1/chunkuploadnewfile" => UploadNew(),
            "POST v1/chunkuploadaddfileblock" => UploadBlock(),
            "POST v1/chunkuploadcommit" => UploadCommit(),
            "GET v1/education" => Materials(),
            "POST v1/education" => MaterialLink(),
            "GET v1/education/getslider" => Slider(),
            "POST v1/education/postreadpublishing" => ReadMaterial(),
            "GET v1/tests" when Has("attemptId") => s.All("Attempts").FirstOrDefault(x => I(x["AttemptId"]) == Qi("attemptId") && I(x["UserId"]) == Uid) is { } at ? Ok(Pick(at, "AttemptId", "TestName", "RightAnswers", "TotalQuestions")) : NotFound,
            "GET v1/tests" => TestJson(),
            "POST v1/tests" => SendTest(),
            "GET v1/notification" when Has("id") => s.All("Notifications").FirstOrDefault(x => L(x["Id"]) == Ql("id") && I(x["UserId"]) == Uid) is { } n ? Ok(NotificationJson(n)) : NotFound,
            "GET v1/notification" => Notifications(),
            "POST v1/notification" => ReadNotification(),
            "GET v1/news" => News(),
            "GET ls/schools" => Ok(Arr(s.ById("Schools", Qi("schoolId"))?["Partners"]?.AsArray().Select(C) ?? [])),
            "GET v1/clientsharing" => Ok(new JsonObject { ["SchoolTypes"] = Arr(s.All("PartnerTypes").Select(x => Pick(x, "Id", "Name", "AdDescription", "SiteAddress", "Logo"))), ["UserId"] = Uid }),
            "GET v1/clientsharing/getschools" => PartnerSchools(),
            "POST v1/clientsharing" => Add("PartnerApplications", new JsonObject { ["UserId"] = Uid, ["SchoolId"] = Qi("schoolId"), ["DateTime"] = Iso(DateTime.Now) }),
            "GET v1/qrcard" => Child(Qi("studentId")) is { } qc ? Ok(JsonValue.Create("cardGuid=" + S(qc["CardGuid"]))) : NotFound,
            "POST v1/photo" => Photo(),
            "POST v1/thumb" => SaveThumb(),
            "POST v1/vallefenselection" => Selection(),
            "GET v1/meeting" when Has("id") => s.ById("Meetings", Qi("id")) is { } mt && Child(Qi("childId")) is { } mc ? Ok(MeetingJson(mt, mc)) : NotFound,
            "GET v1/meeting" => Meetings(),
            "POST v1/meeting" => SignUp(),
            "GET v1/meetingpayment" => s.ById("Meetings", Qi("meetingId")) is { } mp && Child(Qi("childId")) is { } pc ? Ok(MeetingJson(mp, pc)) : NotFound,
            "POST v1/meetingpayment" => TicketPayment(),
            "GET v1/insurances" => Ok(Arr(s.All("Insurances").Where(x => L(x["ChildId"]) == Ql("childId") && Child(Ql("childId")) != null).Select(InsuranceJson))),
            "POST v1/insurancecalc" => Ok(new JsonObject { ["InsuranceSum"] = InsuranceSum(Body.AsObject()) }),
            "POST v1/insurances" => InsurancePayment(),
            "POST v1/insuranceouter" => OuterInsurance(),
            "GET v1/store" => StoreGet(),
            "POST v1/store" => StorePost(),
            _ => NotFound
        };
    }

    R Add(string list, JsonObject o) { s.A(list).Add(o); return Done; }
    JsonObject Child(long id) => s.All("Children").FirstOrDefault(c => L(c["Id"]) == id && I(c["ParentId"]) == Uid && !B(c["IsDeleted"]));
    IEnumerable<JsonObject> Children(JsonObject u) => s.All("Children").Where(c => I(c["ParentId"]) == I(u["Id"]));
    IEnumerable<JsonObject> Groups(JsonObject c) => c["Groups"]!.AsArray().Select(g => s.ById("Groups", L(g)));
    IEnumerable<JsonObject> Schools(JsonObject c) => Groups(c).Select(g => s.ById("Schools", L(g["SchoolId"]))).Distinct();

    // ---- sign-in ----
    R Token()
    {
        if (!string.Equals(F("grant_type"), "password", StringComparison.OrdinalIgnoreCase))
            return new(400, new JsonObject { ["error"] = "unsupported_grant_type" });
        var u = s.UserByPhone(F("username"));
        if (u == null || S(u["Password"]) != F("password"))
            return new(400, new JsonObject { ["error"] = "invalid_grant", ["error_description"] = "The user name or password is incorrect." });
        return Ok(TokenJson(u));
    }

    JsonObject TokenJson(JsonObject u)
    {
        var t = s.Issue(I(u["Id"]));
        return new JsonObject
        {
            ["access_token"] = t, ["token_type"] = "bearer", ["expires_in"] = (long)s.TokenLife.TotalSeconds, ["userName"] = S(u["Phone"]),
            [".issued"] = Iso(DateTime.Now), [".expires"] = Iso(s.Tokens[t].Expires)
        };
    }

    R TokenViaCard()
    {
        var c = s.All("Children").FirstOrDefault(x => string.Equals(S(x["CardGuid"]), Q("cardGuid")?.Trim(), StringComparison.OrdinalIgnoreCase));
        if (c == null || S(c["CardPassword"]) != Q("password")) return new(400, new JsonObject { ["error"] = "invalid_grant", ["error_description"] = "Wrong card or card password." });
        return Ok(TokenJson(s.ById("Users", L(c["ParentId"]))));
    }

    R ResetPassword()
    {
        if (Has("newPassword"))
        {
            var u = s.UserByPhone(Q("phone"));
            if (u == null || !s.ResetCodes.TryGetValue(Digits(Q("phone")), out var code) || code != Q("secureKey")?.Trim()) return Bad("Wrong code");
            if (string.IsNullOrEmpty(Q("newPassword")) || Q("newPassword") != Q("passwordConfirm")) return Bad("Passwords differ");
            u["Password"] = Q("newPassword");
            s.ResetCodes.Remove(Digits(Q("phone")));
            return Done;
        }
        var phone = Q("phoneNumber") ?? Q("phone");
        if (s.UserByPhone(phone) == null) return Bad("Unknown phone");
        var sms = RandomNumberGenerator.GetInt32(1000, 10000).ToString();
        s.ResetCodes[Digits(phone)] = sms;
        Console.WriteLine($"SMS to {phone}: password reset code {sms}");
        return Done;
    }

    R Register()
    {
        var b = Body.AsObject();
        if (s.UserByPhone(S(b["Phone"])) != null) return Bad("Phone already registered");
        if (string.IsNullOrEmpty(S(b["Phone"])) || (S(b["Password"]) ?? "").Length < 10) return Bad("Phone and a password of 10 characters are required");
        var school = s.ById("Schools", I(b["SchoolId"]));
        var group = school == null ? null : s.All("Groups").FirstOrDefault(g => I(g["SchoolId"]) == I(school["Id"]));
        int uid = s.NewId(), cid = s.NewId();
        var names = (S(b["Name"]) ?? "").Split(' ', 2);
        var city = s.ById("Cities", I(b["CityId"]));
        s.A("Users").Add(new JsonObject
        {
            ["Id"] = uid, ["Phone"] = S(b["Phone"]), ["Password"] = S(b["Password"]), ["FirstName"] = names[0], ["LastName"] = names.Length > 1 ? names[1] : "",
            ["CityId"] = city == null ? null : I(city["Id"]), ["CityName"] = S(city?["Name"]), ["CountryIsoCode"] = "RU", ["CanSeeStoreMenuItem"] = false,
            ["Children"] = new JsonArray(cid), ["Pending"] = new JsonArray(), ["Fcm"] = new JsonArray()
        });
        var cn = (S(b["ChildName"]) ?? "").Split(' ', 2);
        s.A("Children").Add(new JsonObject
        {
            ["Id"] = cid, ["ParentId"] = uid, ["FirstName"] = cn[0], ["LastName"] = cn.Length > 1 ? cn[1] : "", ["ConfirmedData"] = false,
            ["Groups"] = group == null ? new JsonArray() : new JsonArray(I(group["Id"])), ["CardGuid"] = Guid.NewGuid().ToString(), ["CardPassword"] = RandomNumberGenerator.GetInt32(1000, 10000).ToString()
        });
        return Add("Leads", new JsonObject { ["UserId"] = uid, ["Request"] = C(b), ["DateTime"] = Iso(DateTime.Now) });
    }

    R Cities()
    {
        var type = Q("schoolType");
        return Ok(Arr(s.All("Cities").Select(c => new JsonObject
        {
            ["Id"] = L(c["Id"]), ["Name"] = S(c["Name"]),
            ["Schools"] = Arr(s.All("Schools").Where(x => L(x["CityId"]) == L(c["Id"]) && string.Equals(S(x["SchoolType"]), type, StringComparison.OrdinalIgnoreCase)).Select(SchoolJson))
        }).Where(c => c["Schools"]!.AsArray().Count > 0)));
    }

    R Accept()
    {
        if (Qb("isAccepted")) user["Pending"] = new JsonArray();
        return Done;
    }

    R Firebase(bool add)
    {
        var fcm = user["Fcm"]!.AsArray();
        var t = Q("fcmToken") ?? "";
        foreach (var x in fcm.Where(x => S(x) == t).ToList()) fcm.Remove(x);
        if (add) fcm.Add(t);
        return Done;
    }

    // ---- user and children ----
    JsonObject UserJson(JsonObject u)
    {
        var o = Pick(u, "Id", "PhotoPath", "PreviewPhotoPath", "CityId", "CityName", "Email", "UrlToVk", "UrlToOk", "UrlToFb", "LastName", "FirstName", "MiddleName",
            "CountryIsoCode", "CreatingMethod", "Phone", "Birthday", "CanSeeStoreMenuItem", "ShowMedicalCert");
        var kids = Children(u).Where(c => !B(c["IsDeleted"])).ToList();
        o["Children"] = Arr(kids.Select(ChildJson));
        o["ManagerPhones"] = Arr(kids.SelectMany(Schools).Distinct().Select(x => new JsonObject
        { ["Id"] = "school-" + I(x["Id"]), ["ScholId"] = I(x["Id"]), ["SchoolName"] = S(x["Name"]), ["ManagerPhone"] = S(x["ManagerPhone"]), ["SchoolTypeId"] = 0 }));
        return o;
    }

    JsonObject SchoolJson(JsonObject x) => Pick(x, "Id", "Name", "Address", "Lat", "Lon", "ManagerName", "ManagerPhone", "ManagerEmail", "ContactPhone", "UrlToVk", "UrlToOk",
        "UrlToFb", "UrlToInstagram", "Docs", "Inn", "Ogrn", "FactAddress", "PostAddress", "LegalEntity");

    JsonObject ChildJson(JsonObject c)
    {
        var o = Pick(c, "Id", "FirstName", "LastName", "Patronymic", "PhotoPath", "PreviewPhotoPath", "MedicalCertificateEndDate", "IsAscorbicAllowed", "IsRevitAllowed",
            "IsDeleted", "Birthday", "ThereIsMedicalCertificate", "Location", "ConvenientTime", "ConfirmedData");
        var parent = s.ById("Users", L(c["ParentId"]));
        o["ParentName"] = $"{S(parent["LastName"])} {S(parent["FirstName"])} {S(parent["MiddleName"])}".Trim();
        o["HomeWorks"] = s.All("Homework").Count(x => L(x["ChildId"]) == L(c["Id"]) && !B(x["IsCompleted"]));
        o["Lessons"] = LessonsOf(c, DateTime.Today, DateTime.Today.AddDays(30)).Count();
        o["Schools"] = Arr(Schools(c).Select(SchoolJson));
        o["AllSubscriotions"] = Arr(s.All("Subscriptions").Where(x => L(x["ChildId"]) == L(c["Id"])).Select(SubscriptionJson));
        o["Groups"] = Arr(Groups(c).Select(g => Pick(g, "Id", "Name", "SchoolId")));
        return o;
    }

    JsonObject SubscriptionJson(JsonObject x)
    {
        var o = Pick(x, "Id", "Type", "StartDateTime", "EndDateTime", "LessonsCount", "LeftLessons", "Price", "IsOnCredit", "IsActive", "IsDebtPaymentEnabled", "IsFuture",
            "IsExpired", "IsFrozen", "UsedLessons", "UsedDays", "LeftDays", "Days");
        var g = s.ById("Groups", L(x["GroupId"]));
        o["Group"] = S(g["Name"]);
        o["School"] = S(s.ById("Schools", L(g["SchoolId"]))["Name"]);
        return o;
    }

    R UpdateUser()
    {
        if (Has("email")) user["Email"] = Q("email");
        else if (Has("vk")) user["UrlToVk"] = Q("vk");
        else if (Has("fb")) user["UrlToFb"] = Q("fb");
        else if (Has("ok")) user["UrlToOk"] = Q("ok");
        else if (Has("year", "month", "day")) user["Birthday"] = Iso(new DateTime(Qi("year"), Qi("month"), Qi("day")));
        else if (Has("firstName") || Has("lastName") || Has("middleName"))
        {
            foreach (var (q, f) in new[] { ("firstName", "FirstName"), ("lastName", "LastName"), ("middleName", "MiddleName") }) if (Has(q)) user[f] = Q(q);
        }
        else if (F("Old") != null || F("New") != null)
        {
            if (F("Old") != S(user["Password"])) return Bad("Wrong old password");
            if (string.IsNullOrEmpty(F("New"))) return Bad("Empty password");
            user["Password"] = F("New");
        }
        else return Bad("Nothing to change");
        return Done;
    }

    R ConfirmChild()
    {
        var c = Child(Qi("childId"));
        if (c == null) return NotFound;
        c["FirstName"] = Q("name"); c["LastName"] = Q("lastName"); c["Patronymic"] = Q("patronymic");
        if (Qi("year") > 0) c["Birthday"] = Iso(new DateTime(Qi("year"), Math.Max(1, Qi("month")), Math.Max(1, Qi("day"))));
        c["ConfirmedData"] = true;
        return Done;
    }

    R Photo()
    {
        var forClient = Qb("forClient");
        var p = forClient ? (Ql("personId") == Uid ? user : null) : Child(Ql("personId"));
        if (p == null || body.Length == 0) return Bad("No person or no image");
        var path = $"/files/photo/{(forClient ? "u" : "c")}{Ql("personId")}-{s.NewId()}{Path.GetExtension(Q("fileName") ?? ".jpg")}";
        s.Files[path] = body;
        p["PhotoPath"] = "~" + path; p["PreviewPhotoPath"] = "~" + path;
        return Done;
    }

    R SaveThumb()
    {
        var forChild = Qb("isForChild");
        if ((forChild ? Child(Ql("personId")) : Ql("personId") == Uid ? user : null) == null || body.Length == 0) return Bad("No person or no image");
        s.Files[$"/thumb/{(forChild ? "c" : "u")}{Ql("personId")}"] = body;
        return Done;
    }

    R Thumb() => new(200, null, s.Files.TryGetValue(Has("childId") ? $"/thumb/c{Ql("childId")}" : $"/thumb/u{Ql("userId")}", out var b) ? b : Png, "image/png");

    R Selection()
    {
        if (Has("entityId"))
        {
            var a = s.ById("Selections", Qi("entityId"));
            if (a == null) return NotFound;
            var name = Path.GetFileName(Q("fileName") ?? "file");
            s.Files[$"/files/selection/{Qi("entityId")}/{name}"] = body;
            a["Files"]!.AsArray().Add($"~/files/selection/{Qi("entityId")}/{Uri.EscapeDataString(name)}");
            return Done;
        }
        int id = s.NewId();
        s.A("Selections").Add(new JsonObject { ["Id"] = id, ["UserId"] = Uid, ["Request"] = C(Body), ["Files"] = new JsonArray(), ["DateTime"] = Iso(DateTime.Now) });
        return Ok(id);
    }

    // ---- schedule ----
    IEnumerable<JsonObject> LessonsOf(JsonObject c, DateTime from, DateTime to)
    {
        var gids = Groups(c).Select(g => L(g["Id"])).ToHashSet();
        return s.All("Lessons").Where(l => gids.Contains(L(l["GroupId"])) && D(l["DateTime"]) >= from && D(l["DateTime"]) < to);
    }

    R Lessons()
    {
        var c = Child(Ql("studentId"));
        DateTime? from = ParseDate(Q("fromDate")), to = ParseDate(Q("toDate"));
        if (c == null) return NotFound;
        if (from == null || to == null) return Bad("fromDate and toDate are required (MM/dd/yyyy)");
        var end = to.Value.Date.AddDays(1);
        var paid = s.All("Subscriptions").Any(x => L(x["ChildId"]) == L(c["Id"]) && B(x["IsActive"]));
        var rows = LessonsOf(c, from.Value.Date, end).Select(l =>
        {
            var g = s.ById("Groups", L(l["GroupId"]));
            return new JsonObject
            {
                ["Id"] = I(l["Id"]), ["GroupName"] = S(g["Name"]), ["SchoolName"] = S(s.ById("Schools", L(g["SchoolId"]))["Name"]), ["DateTime"] = S(l["DateTime"]),
                ["IsAttended"] = B(l["Attended"]), ["IsLesson"] = true, ["IsPaid"] = paid, ["SportHall"] = S(g["Hall"]), ["LessonPlanId"] = B(l["HasPlan"]) ? I(l["Id"]) : null,
                ["SignedUp"] = false, ["EventTypeName"] = "Тренировка", ["Visited"] = B(l["Attended"]), ["CanSignedUp"] = false, ["СanBuy"] = false,
                ["LabelType"] = C(l["LabelType"]), ["LabelDescription"] = C(l["LabelDescription"])
            };
        }).ToList();
        var schools = Schools(c).Select(x => L(x["Id"])).ToHashSet();
        foreach (var mt in s.All("Meetings").Where(x => schools.Contains(L(x["SchoolId"])) && D(x["MeetingDate"]) >= from.Value.Date && D(x["MeetingDate"]) < end))
        {
            var su = Signup(mt, c);
            bool future = D(mt["MeetingDate"]) > DateTime.Now, signed = B(su?["SignedUp"]), paidTicket = B(su?["Paid"]);
            rows.Add(new JsonObject
            {
                ["Id"] = I(mt["Id"]), ["GroupName"] = S(mt["Title"]), ["SchoolName"] = S(s.ById("Schools", L(mt["SchoolId"]))["Name"]), ["DateTime"] = S(mt["MeetingDate"]),
                ["IsAttended"] = B(su?["Visited"]), ["IsLesson"] = false, ["IsPaid"] = paidTicket, ["SportHall"] = $"{S(mt["HallName"])}, {S(mt["HallAddress"])}", ["LessonPlanId"] = null,
                ["SignedUp"] = signed, ["EventTypeName"] = S(mt["EventTypeName"]), ["Visited"] = B(su?["Visited"]), ["CanSignedUp"] = future && B(mt["CanSignUp"]) && !signed,
                ["СanBuy"] = future && B(mt["CanBuy"]) && !paidTicket, ["LabelType"] = null, ["LabelDescription"] = null
            });
        }
        return Ok(Arr(rows.OrderBy(r => S(r["DateTime"]))));
    }

    JsonObject PlanJson(JsonObject l)
    {
        var g = s.ById("Groups", L(l["GroupId"]));
        var p = s.ById("Plans", L(g["PlanId"]), "PlanId");
        int lid = I(l["Id"]), pid = I(p["PlanId"]);
        var o = Pick(p, "SchoolType", "PlanId", "UnitOrder", "UnitStages", "MinAge", "MaxAge", "AverageAge", "PrimaryPlanProperties", "PlanProperties", "TrainingsTime",
            "StudentsCount", "TrainingsLevel", "AuthorName", "DanceTasks", "TheoryTasks", "PracticeTasks", "TacticalTasks", "PhysicalTasks", "TechnicalTasks",
            "PrimaryPhysicalQualities", "PhysicalQualities", "PrimaryTechniques", "Techniques");
        o["LessonId"] = lid; o["SchoolName"] = S(s.ById("Schools", L(g["SchoolId"]))["Name"]); o["GroupName"] = S(g["Name"]); o["LessonDateTime"] = S(l["DateTime"]);
        o["UnitsExercises"] = new JsonObject
        {
            ["Id"] = pid, ["CanEdit"] = false, ["UnitOrder"] = C(p["UnitOrder"]), ["UnitStages"] = C(p["UnitStages"]), ["IsTemplatePlan"] = false, ["SchoolTypeId"] = I(p["SchoolType"]), ["LessonId"] = lid,
            ["PlanUnitsExercises"] = Arr(p["Units"]!.AsArray().Cast<JsonObject>().Select(u => new JsonObject
            {
                ["Stage"] = I(u["Stage"]), ["StageName"] = S(u["StageName"]), ["PlanId"] = pid, ["ExercisesTime"] = I(u["ExercisesTime"]), ["NotFoundExercises"] = 0,
                ["Exercises"] = Arr(u["Exercises"]!.AsArray().Cast<JsonObject>().Select((e, i) =>
                {
                    var x = (JsonObject)C(e);
                    x["PlanId"] = pid; x["LessonId"] = lid; x["Order"] = i + 1; x["AuthorId"] = 1; x["AuthorName"] = S(p["AuthorName"]);
                    x["Likes"] = new JsonObject { ["UserSet"] = null, ["Likes"] = 3, ["Dislikes"] = 0 };
                    foreach (var k in new[] { "PhysicalQualities", "PsychologicalQualities", "TacticalQualities", "Stages", "Techniques", "Types", "Tags" }) x[k] ??= new JsonArray();
                    x["IsDisplayIllustration"] = true; x["IsAttachedToPlan"] = true;
                    return x;
                }))
            }))
        };
        return o;
    }

    R LessonPlans()
    {
        var c = Child(Ql("childId"));
        if (c == null) return NotFound;
        return Ok(Arr(LessonsOf(c, DateTime.MinValue, DateTime.MaxValue).Where(l => B(l["HasPlan"])).OrderByDescending(l => S(l["DateTime"])).Select(PlanJson)));
    }

    R Indicators()
    {
        var c = Child(Ql("childId"));
        if (c == null) return NotFound;
        var schools = Schools(c).Select(x => L(x["Id"])).ToHashSet();
        return Ok(new JsonObject
        {
            ["HomeworksCount"] = s.All("Homework").Count(x => L(x["ChildId"]) == L(c["Id"]) && !B(x["IsCompleted"])),
            ["AvailableMeetingsCount"] = s.All("Meetings").Count(x => schools.Contains(L(x["SchoolId"])) && D(x["MeetingDate"]) > DateTime.Now && B(x["CanSignUp"]) && !B(Signup(x, c)?["SignedUp"])),
            ["EducationMaterialsCount"] = s.All("Materials").Count(x => !IsRead(x)),
            ["NotificationsCount"] = s.All("Notifications").Count(x => I(x["UserId"]) == Uid && !B(x["IsRead"])),
            ["NewsCount"] = s.All("News").Count(x => L(x["CityId"]) == L(user["CityId"]) && S(x["Language"]) == lang && D(x["DateTime"]) > DateTime.Now.AddDays(-7)),
        });
    }

    // ---- subscriptions and payments ----
    R Visits()
    {
        var sub = s.ById("Subscriptions", Qi("subscriptionId"));
        var c = sub == null ? null : Child(L(sub["ChildId"]));
        if (c == null) return NotFound;
        int page = Math.Max(1, Qi("page")), size = Qi("pageSize") > 0 ? Qi("pageSize") : 100;
        var visits = s.All("Visits").Where(v => I(v["SubscriptionId"]) == I(sub["Id"])).OrderByDescending(v => S(v["DateTime"])).Skip((page - 1) * size).Take(size);
        return Ok(new JsonObject
        {
            ["SubscriptionId"] = I(sub["Id"]), ["ChildName"] = Fio(c), ["ChildId"] = I(c["Id"]),
            ["Visits"] = Arr(visits.Select(v => { var x = Pick(v, "DateTime", "GroupId", "GroupName", "SchoolId"); x["SchoolName"] = S(s.ById("Schools", L(v["SchoolId"]))["Name"]); return x; }))
        });
    }

    R SubscriptionPrices() => Ok(Arr(Children(user).Where(c => !B(c["IsDeleted"])).Select(c => new JsonObject
    {
        ["Id"] = I(c["Id"]), ["Name"] = Fio(c),
        ["Groups"] = Arr(Groups(c).Select(g => new JsonObject
        {
            ["Id"] = I(g["Id"]), ["Name"] = S(g["Name"]),
            ["SubscriptionPrices"] = Arr(s.All("Prices").Where(p => L(p["GroupId"]) == L(g["Id"])).Select(p => Pick(p, "Id", "SubscriptionType", "Lessons", "Days", "Name", "Price")))
        }))
    })));

    JsonObject NewPayment(string kind, double sum, JsonObject data)
    {
        var p = new JsonObject { ["Id"] = s.NewId(), ["UserId"] = Uid, ["Kind"] = kind, ["Sum"] = sum, ["Paid"] = false, ["Data"] = data, ["Created"] = Iso(DateTime.Now) };
        s.A("Payments").Add(p);
        return p;
    }

    static JsonObject PaymentDetails(JsonObject p) => new()
    {
        ["ShopUrl"] = $"~/pay/{I(p["Id"])}", ["MonetaAccountId"] = 50012345, ["Sum"] = Dbl(p["Sum"]), ["OrderNumber"] = I(p["Id"]).ToString(),
        ["Signature"] = Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes($"{I(p["Id"])}:{Dbl(p["Sum"])}"))).ToLowerInvariant(),
        ["Payment"] = S(p["Kind"]), ["CommissionToClient"] = true, ["CommissionPercent"] = 0.025
    };

    static JsonObject PaymentLink(JsonObject p) => new() { ["ShopUrl"] = $"~/pay/{I(p["Id"])}", ["PaymentUrl"] = $"~/pay/{I(p["Id"])}" };

    R SubscriptionPayment()
    {
        var c = Child(Ql("childId"));
        if (c == null) return NotFound;
        if (Has("subscriptionId"))
        {
            var sub = s.ById("Subscriptions", Ql("subscriptionId"));
            if (sub == null || L(sub["ChildId"]) != L(c["Id"]) || !B(sub["IsDebtPaymentEnabled"])) return Bad("No debt to pay");
            return Ok(PaymentDetails(NewPayment("debt", Dbl(sub["Price"]!["Sum"]), new JsonObject { ["SubscriptionId"] = I(sub["Id"]) })));
        }
        var price = s.ById("Prices", Qi("priceId"));
        if (price == null || L(price["GroupId"]) != Ql("groupId") || !Groups(c).Any(g => L(g["Id"]) == Ql("groupId"))) return Bad("No such price for the child's group");
        return Ok(PaymentDetails(NewPayment("subscription", Dbl(price["Price"]!["Sum"]), new JsonObject
        { ["ChildId"] = I(c["Id"]), ["GroupId"] = Qi("groupId"), ["PriceId"] = Qi("priceId"), ["StartDate"] = Q("startDate"), ["Month"] = Q("month"), ["Type"] = Qi("type") })));
    }

    R SubscriptionForm(R r) => r.Status == 200 ? new(302, Location: baseUrl + r.Json["ShopUrl"]!.GetValue<string>()[1..]) : r;

    R Donations()
    {
        var c = Child(Qi("childId"));
        if (c == null) return NotFound;
        return Ok(new JsonObject
        {
            ["AvailableDonations"] = Arr(Groups(c).Where(g => I(g["Donation"]) > 0).Select(g => new JsonObject
            { ["GroupId"] = I(g["Id"]), ["GroupName"] = S(g["Name"]), ["ChildId"] = I(c["Id"]), ["ChildName"] = Fio(c), ["Sum"] = I(g["Donation"]), ["Amount"] = Money(I(g["Donation"])) }))
        });
    }

    R DonatePayment()
    {
        var c = Child(Qi("childId"));
        if (c == null || !Groups(c).Any(g => I(g["Id"]) == Qi("groupId")) || Qd("sum") <= 0) return Bad("No such donation");
        return Ok(PaymentDetails(NewPayment("donation", Qd("sum"), new JsonObject { ["ChildId"] = I(c["Id"]), ["GroupId"] = Qi("groupId") })));
    }

    // The billing stand-in's page: unpaid → …/Fail, paid (by /test/pay) → …/Success.
    R PayPage()
    {
        var m = Regex.Match(key, @"^/pay/(\d+)(?:/(Success|Fail))?$");
        var p = m.Success ? s.ById("Payments", long.Parse(m.Groups[1].Value)) : null;
        if (p == null) return NotFound;
        if (!m.Groups[2].Success) return new(302, Location: $"{baseUrl}/pay/{I(p["Id"])}/{(B(p["Paid"]) ? "Success" : "Fail")}");
        var ok = m.Groups[2].Value == "Success";
        var html = $"<html><body><h1>{(ok ? "Оплата прошла" : "Оплата не прошла")}</h1><p>Платёж {I(p["Id"])}: {Dbl(p["Sum"]).ToString(CultureInfo.InvariantCulture)} ₽</p>{(ok ? "" : $"<a href=\"/pay/{I(p["Id"])}\">Повторить оплату</a>")}</body></html>";
        return new(200, null, Encoding.UTF8.GetBytes(html), "text/html; charset=utf-8");
    }

    void MarkPaid(JsonObject p)
    {
        if (B(p["Paid"])) return;
        p["Paid"] = true;
        var d = p["Data"]!.AsObject();
        switch (S(p["Kind"]))
        {
            case "debt":
                var sub = s.ById("Subscriptions", L(d["SubscriptionId"]));
                sub["IsOnCredit"] = false; sub["IsDebtPaymentEnabled"] = false;
                break;
            case "subscription":
                var price = s.ById("Prices", L(d["PriceId"]));
                var start = ParseDate(S(d["StartDate"])) ?? DateTime.Today;
                int days = I(price["Days"]) > 0 ? I(price["Days"]) : 30;
                // A month's subscription covers the whole month chosen.
                var month = I(price["SubscriptionType"]) == 2 ? ParseDate(S(d["Month"])) : null;
                if (month != null) { start = new DateTime(month.Value.Year, month.Value.Month, 1); days = DateTime.DaysInMonth(start.Year, start.Month) - 1; }
                s.A("Subscriptions").Add(new JsonObject
                {
                    ["Id"] = s.NewId(), ["ChildId"] = I(d["ChildId"]), ["GroupId"] = I(d["GroupId"]), ["Type"] = I(price["SubscriptionType"]), ["StartDateTime"] = Iso(start),
                    ["EndDateTime"] = Iso(start.AddDays(days)), ["LessonsCount"] = I(price["Lessons"]) > 0 ? I(price["Lessons"]) : null, ["LeftLessons"] = I(price["Lessons"]) > 0 ? I(price["Lessons"]) : null,
                    ["Days"] = I(price["Days"]), ["LeftDays"] = I(price["Days"]), ["Price"] = C(price["Price"]), ["IsActive"] = start <= DateTime.Today, ["IsFuture"] = start > DateTime.Today
                });
                break;
            case "ticket":
                var su = SignupFor(I(d["MeetingDateId"]), I(d["ChildId"]));
                su["SignedUp"] = true; su["Paid"] = true; su["TicketCategoryId"] = I(d["TicketCategoryId"]);
                break;
            case "insurance":
                int iid = s.NewId();
                s.A("Insurances").Add(new JsonObject
                {
                    ["Id"] = iid, ["ChildId"] = I(d["ChildId"]), ["StartDate"] = Iso(ParseDate(S(d["StartDate"])) ?? DateTime.Today),
                    ["EndDate"] = Iso(ParseDate(S(d["EndDate"])) ?? DateTime.Today.AddYears(1)), ["OrderId"] = I(p["Id"]), ["InsuranceLink"] = $"~/files/insurance-{iid}.pdf"
                });
                break;
            case "store":
                foreach (var o in s.All("Orders").Where(o => I(o["PaymentId"]) == I(p["Id"])))
                { o["InCart"] = false; o["State"] = 2; o["IsBeingProcessedByPaymentSystem"] = false; o["DateTime"] = Iso(DateTime.Now); }
                break;
        }
    }

    // ---- coaches ----
    R ChildCoaches()
    {
        var c = Child(Ql("childId"));
        if (c == null) return NotFound;
        var ids = Groups(c).SelectMany(g => g["Coaches"]!.AsArray().Select(L)).Distinct();
        return Ok(Arr(ids.Select(id => Pick(s.ById("Coaches", id), "Id", "Name", "PhotoPath", "PreviewPhotoPath"))));
    }

    R CoachDetail()
    {
        var x = s.ById("Coaches", Qi("coachId"));
        if (x == null) return NotFound;
        return Ok(new JsonObject
        {
            ["CoachId"] = I(x["Id"]), ["CoachName"] = S(x["Name"]), ["CoachPhotoPath"] = S(x["PhotoPath"]), ["CanEdit"] = false, ["Description"] = S(x["Description"]),
            ["Education"] = S(x["Education"]), ["PlaceIsSchoolRating"] = I(x["PlaceIsSchoolRating"]), ["Points"] = I(x["Points"]), ["ReadedEducationMaterials"] = C(x["ReadedEducationMaterials"]) ?? new JsonArray()
        });
    }

    static readonly string[] StarKeys = ["Id", "ClientId", "ClientName", "NumberOfStars", "Review", "CreateDateTime", "LessonDateTime", "MessageToCoach"];

    R CoachReviews()
    {
        int page = Math.Max(1, Qi("page")), size = Qi("pageSize") > 0 ? Qi("pageSize") : 500;
        return Ok(Arr(s.All("CoachStars").Where(x => L(x["CoachId"]) == Ql("coachId")).OrderByDescending(x => S(x["CreateDateTime"])).Skip((page - 1) * size).Take(size).Select(x => Pick(x, StarKeys))));
    }

    R SetStar()
    {
        if (s.ById("Coaches", Ql("coachId")) == null || Qi("stars") < 1 || Qi("stars") > 10) return Bad("No such coach or stars not 1..10");
        var x = s.All("CoachStars").FirstOrDefault(x => I(x["ClientId"]) == Uid && L(x["CoachId"]) == Ql("coachId"));
        if (x == null)
        {
            var last = s.All("Lessons").Where(l => D(l["DateTime"]) < DateTime.Now && s.ById("Groups", L(l["GroupId"]))["Coaches"]!.AsArray().Any(c => L(c) == Ql("coachId")))
                .Select(l => S(l["DateTime"])).DefaultIfEmpty(Iso(DateTime.Now)).Max();
            x = new JsonObject { ["Id"] = s.NewId(), ["CoachId"] = Ql("coachId"), ["ClientId"] = Uid, ["ClientName"] = $"{S(user["FirstName"])} {S(user["LastName"])?[..1]}.", ["Review"] = "", ["MessageToCoach"] = "", ["LessonDateTime"] = last };
            s.A("CoachStars").Add(x);
        }
        x["NumberOfStars"] = Qi("stars");
        x["CreateDateTime"] = Iso(DateTime.Now);
        return Ok(I(x["Id"]));
    }

    R CoachFeedback()
    {
        var x = s.All("CoachStars").FirstOrDefault(x => L(x["Id"]) == long.Parse(F("coachStarId") ?? "0") && I(x["ClientId"]) == Uid);
        if (x == null) return NotFound;
        x["Review"] = F("review"); x["MessageToCoach"] = F("messageToCoach");
        return Done;
    }

    R VideoLessons()
    {
        var c = Child(Qi("childId"));
        if (c == null) return NotFound;
        return Ok(new JsonObject
        {
            ["ClientIntensives"] = Arr(s.All("Intensives").Where(x => x["Children"]!.AsArray().Any(k => L(k) == L(c["Id"]))).Select(x => new JsonObject
            {
                ["IntensiveId"] = I(x["IntensiveId"]),
                ["ActiveSubscriptions"] = new JsonArray(new JsonObject
                {
                    ["PriceId"] = I(x["PriceId"]), ["Price"] = C(x["Price"]), ["Description"] = S(x["Description"]), ["Name"] = S(x["PriceName"]), ["ChildLinkId"] = I(c["Id"]) * 10 + I(x["IntensiveId"]),
                    ["ChildCount"] = 1, ["HaveDescriptionForClient"] = true, ["IsPaid"] = B(x["IsPaid"]), ["IntensiveId"] = I(x["IntensiveId"])
                })
            }))
        });
    }

    R VideoLessonDetail()
    {
        var c = Child(Qi("childId"));
        var x = s.ById("Intensives", Qi("intensiveId"), "IntensiveId");
        if (c == null || x == null || !x["Children"]!.AsArray().Any(k => L(k) == L(c["Id"]))) return NotFound;
        int link = I(c["Id"]) * 10 + I(x["IntensiveId"]);
        var lessons = x["Lessons"]!.AsArray();
        return Ok(new JsonObject
        {
            ["IntensiveModel"] = new JsonObject
            {
                ["ChildLinkId"] = link, ["IntensiveId"] = I(x["IntensiveId"]), ["Price"] = C(x["Price"]), ["PaymentsEnabled"] = true, ["IsPayed"] = B(x["IsPaid"]),
                ["LastPayedPeriod"] = new JsonObject { ["From"] = Iso(DateTime.Today.AddDays(-14)), ["To"] = Iso(DateTime.Today.AddDays(16)), ["IncludeTo"] = Iso(DateTime.Today.AddDays(16)) },
                ["TaskCompleteCount"] = lessons.Count(l => B(l["IsComplete"])), ["SchoolPhone"] = S(x["SchoolPhone"]), ["ChildId"] = I(c["Id"]), ["LastSubscriptionPrice"] = C(x["Price"])
            },
            ["LessonModel"] = new JsonObject
            {
                ["ChildLinkId"] = link, ["ChildName"] = Fio(c), ["IntensiveId"] = I(x["IntensiveId"]), ["CanEdit"] = false, ["ChildId"] = I(c["Id"]), ["Lessons"] = C(lessons),
                ["SubscriptionName"] = S(x["PriceName"]), ["SubscriptionPrice"] = C(x["Price"])
            },
            ["IsSubscriptionActive"] = B(x["IsPaid"]), ["IntensivePrice"] = new JsonObject { ["Id"] = Qi("priceId"), ["Name"] = S(x["PriceName"]) }, ["SuperSkills"] = C(x["SuperSkills"])
        });
    }

    // ---- homework ----
    JsonObject HomeworkJson(JsonObject x)
    {
        var o = Pick(x, "Id", "IsCompleted", "CompleteDate", "IsPersonal", "IsRequiredAnswerFile", "Title", "Text", "TextHtml", "Date", "EndDate", "LessonDate");
        var g = Groups(s.ById("Children", L(x["ChildId"]))).FirstOrDefault();
        o["GroupName"] = S(g?["Name"]); o["SchoolName"] = g == null ? null : S(s.ById("Schools", L(g["SchoolId"]))["Name"]);
        foreach (var k in new[] { "Files", "UploadedByClientFilesFullInfo", "UploadedFilesFullInfo", "VideosFullInfo", "Comments" }) o[k] = C(x[k]) ?? new JsonArray();
        return o;
    }

    JsonObject Homework(long id, long childId) => Child(childId) == null ? null : s.All("Homework").FirstOrDefault(x => L(x["Id"]) == id && L(x["ChildId"]) == childId);

    R HomeworkList()
    {
        if (Child(Ql("childId")) == null) return NotFound;
        int count = Qi("count") > 0 ? Qi("count") : 10;
        return Ok(Arr(s.All("Homework").Where(x => L(x["ChildId"]) == Ql("childId")).OrderByDescending(x => S(x["Date"])).Skip(Qi("skip")).Take(count).Select(HomeworkJson)));
    }

    R HomeworkStatus()
    {
        var x = Homework(Ql("id"), Ql("childId"));
        if (x == null) return NotFound;
        x["IsCompleted"] = Qb("completed");
        x["CompleteDate"] = Qb("completed") ? Iso(DateTime.Now) : null;
        if (!Qb("completed")) x["UploadedByClientFilesFullInfo"] = new JsonArray();
        return Done;
    }

    R DeleteAnswer()
    {
        var x = Homework(Ql("homeworkId"), Ql("childId"));
        var files = x?["UploadedByClientFilesFullInfo"]?.AsArray();
        var f = files?.FirstOrDefault(f => L(f["Id"]) == Ql("fileId"));
        if (f == null) return NotFound;
        files.Remove(f);
        return Done;
    }

    R UploadNew()
    {
        if (string.IsNullOrEmpty(Q("name"))) return Bad("name is required");
        var id = Guid.NewGuid().ToString();
        s.Uploads[id] = (Path.GetFileName(Q("name")), new SortedDictionary<int, byte[]>());
        return Ok(new JsonObject { ["Uuid"] = id });
    }

    R UploadBlock()
    {
        if (!s.Uploads.TryGetValue(Q("fileUuid") ?? "", out var u)) return NotFound;
        u.Blocks[Qi("chunkIndex")] = body;
        return Done;
    }

    R UploadCommit()
    {
        var x = Homework(Ql("homeWorkId"), Ql("childId"));
        if (x == null || !s.Uploads.Remove(Q("fileUuid") ?? "", out var u)) return NotFound;
        var bytes = u.Blocks.Values.SelectMany(b => b).ToArray();
        s.Files[$"/files/answers/{Q("fileUuid")}/{u.Name}"] = bytes;
        (x["UploadedByClientFilesFullInfo"] ??= new JsonArray()).AsArray().Add(new JsonObject
        { ["Id"] = s.NewId(), ["FileName"] = u.Name, ["Title"] = u.Name, ["Path"] = $"~/files/answers/{Q("fileUuid")}/{Uri.EscapeDataString(u.Name)}", ["Hash"] = Convert.ToHexString(SHA1.HashData(bytes)).ToLowerInvariant() });
        return Done;
    }

    // ---- education ----
    JsonArray UserList(string k) => (JsonArray)(user[k] ??= new JsonArray());
    bool IsRead(JsonObject mat) => UserList("ReadMaterials").Any(x => L(x) == L(mat["PublishingId"]));
    int AttemptsUsed(JsonObject mat) => s.All("Attempts").Count(a => I(a["UserId"]) == Uid && I(a["MaterialId"]) == I(mat["Id"]));
    bool Passed(JsonObject mat) => s.All("Attempts").Any(a => I(a["UserId"]) == Uid && I(a["MaterialId"]) == I(mat["Id"]) && I(a["RightAnswers"]) == I(a["TotalQuestions"]));
    int AttemptsLeft(JsonObject mat) => Math.Max(0, I(mat["SliderRemainingTestAttemptsCount"]) - AttemptsUsed(mat));

    R Materials()
    {
        int count = Qi("count") > 0 ? Qi("count") : 50;
        return Ok(Arr(s.All("Materials").OrderByDescending(x => S(x["DateTime"])).Take(count).Select(x =>
        {
            var o = Pick(x, "Id", "Title", "Text", "PublishingId", "DateTime", "Path", "Type", "HtmlContent", "Preview", "FirstSlideImagePath", "IsSliderTestAvailable", "SchoolTypeId", "SchoolTypeName");
            o["IsRead"] = IsRead(x); o["IsSliderTestPassed"] = Passed(x); o["SliderRemainingTestAttemptsCount"] = AttemptsLeft(x);
            return o;
        })));
    }

    R MaterialLink()
    {
        var x = s.ById("Materials", Ql("id"));
        if (x == null || I(x["Type"]) != 0) return NotFound;
        var link = Convert.ToHexString(RandomNumberGenerator.GetBytes(16)).ToLowerInvariant();
        s.Links[link] = (I(x["Id"]), DateTime.Now.AddMinutes(Qi("timeToLive") > 0 ? Qi("timeToLive") : 60));
        return Ok(new JsonObject { ["Link"] = link });
    }

    R Download()
    {
        if (!s.Links.TryGetValue(Q("link") ?? "", out var l) || l.Expires < DateTime.Now) return NotFound;
        return FileGet("/files/" + S(s.ById("Materials", l.MaterialId)["Path"]));
    }

    R Slider()
    {
        var x = s.ById("Materials", Qi("id"));
        if (x == null || I(x["Type"]) != 3) return NotFound;
        return Ok(new JsonObject
        {
            ["Id"] = I(x["Id"]), ["Type"] = I(x["Type"]), ["EducationalLevel"] = I(x["EducationalLevel"]), ["TestId"] = I(x["TestId"]), ["Name"] = S(x["Title"]),
            ["CanPassTest"] = B(x["IsSliderTestAvailable"]) && I(x["TestId"]) > 0 && AttemptsLeft(x) > 0 && !Passed(x), ["Slides"] = C(x["Slides"]) ?? new JsonArray()
        });
    }

    R ReadMaterial()
    {
        var x = s.All("Materials").FirstOrDefault(m => L(m["PublishingId"]) == Ql("id")) ?? s.ById("Materials", Ql("id"));
        if (x == null) return NotFound;
        if (!IsRead(x)) UserList("ReadMaterials").Add(L(x["PublishingId"]));
        return Done;
    }

    R TestJson()
    {
        var t = s.ById("Tests", Qi("testId"));
        if (t == null) return NotFound;
        return Ok(new JsonObject
        {
            ["Id"] = I(t["Id"]),
            ["Test"] = new JsonObject
            {
                ["Name"] = S(t["Name"]),
                ["Questions"] = Arr(t["Questions"]!.AsArray().Cast<JsonObject>().Select(q => { var o = Pick(q, "Id", "Text", "AnswerChoices", "MultipleRightChoices"); o["TestName"] = S(t["Name"]); return o; }))
            }
        });
    }

    R SendTest()
    {
        var b = Body.AsObject();
        var t = s.ById("Tests", I(b["TestId"]));
        if (t == null) return NotFound;
        var multi = b["MultipleAnswers"] as JsonObject ?? new JsonObject();
        var single = b["SingleAnswers"] as JsonObject ?? new JsonObject();
        var qs = t["Questions"]!.AsArray().Cast<JsonObject>().ToList();
        int right = qs.Count(q =>
        {
            var ok = q["Right"]!.AsArray().Select(I).ToHashSet();
            if (B(q["MultipleRightChoices"]))
                return ok.SetEquals(multi.Where(p => I(p.Value) == I(q["Id"])).Select(p => int.Parse(p.Key)));
            var text = single.FirstOrDefault(p => p.Key == I(q["Id"]).ToString()).Value;
            return text != null && q["AnswerChoices"]!.AsArray().Any(c => ok.Contains(I(c["Id"])) && S(c["Text"]) == S(text));
        });
        var mat = s.All("Materials").FirstOrDefault(m => I(m["TestId"]) == I(t["Id"]));
        int id = s.NewId();
        s.A("Attempts").Add(new JsonObject
        { ["AttemptId"] = id, ["UserId"] = Uid, ["TestId"] = I(t["Id"]), ["MaterialId"] = I(mat?["Id"]), ["TestName"] = S(t["Name"]), ["RightAnswers"] = right, ["TotalQuestions"] = qs.Count, ["Answers"] = C(b) });
        return Ok(new JsonObject { ["AttemptId"] = id });
    }

    // ---- notifications and news ----
    static JsonObject NotificationJson(JsonObject n)
    {
        var o = Pick(n, "Id", "DateTime", "Title", "Text", "MainLink");
        o["Html"] = $"<p>{S(n["Text"])}</p>";
        return o;
    }

    R Notifications()
    {
        var type = Q("notificationType") ?? "All";
        var list = s.All("Notifications").Where(n => I(n["UserId"]) == Uid).Where(n => type is "NotRead" or "0" ? !B(n["IsRead"]) : type is "Read" or "1" ? B(n["IsRead"]) : true);
        if (ParseDate(Q("from")) is { } from) list = list.Where(n => D(n["DateTime"]) >= from);
        int count = Qi("count") > 0 ? Qi("count") : 10, page = Math.Max(1, Qi("page"));
        return Ok(Arr(list.OrderByDescending(n => S(n["DateTime"])).Skip((page - 1) * count).Take(count).Select(NotificationJson)));
    }

    R ReadNotification()
    {
        var n = s.All("Notifications").FirstOrDefault(x => L(x["Id"]) == Ql("id") && I(x["UserId"]) == Uid);
        if (n == null) return NotFound;
        n["IsRead"] = true;
        return Done;
    }

    R News()
    {
        int count = Qi("count") > 0 ? Qi("count") : 100, start = Qi("startIndex");
        var city = Has("cityId") ? Ql("cityId") : L(user["CityId"]);
        return Ok(Arr(s.All("News").Where(n => L(n["CityId"]) == city && S(n["Language"]) == lang).OrderByDescending(n => S(n["DateTime"])).Skip(start).Take(count)
            .Select(n => Pick(n, "Id", "Title", "Text", "DateTime", "PreviewPath", "MainImagePath", "AdditionalImagesPaths", "Language"))));
    }

    R PartnerSchools()
    {
        var t = s.ById("PartnerTypes", Qi("schoolTypeId"));
        if (t == null) return NotFound;
        return Ok(new JsonObject
        {
            ["UserId"] = Uid, ["Schools"] = Arr(t["Schools"]!.AsArray().Select(x => { var o = (JsonObject)C(x); o["Docs"] = new JsonArray(); return o; })),
            ["SchoolTypeName"] = S(t["Name"]), ["SchoolTypeSiteAddress"] = S(t["SiteAddress"]), ["SchoolTypeAdDescription"] = S(t["AdDescription"]), ["SchoolTypeLogo"] = S(t["Logo"])
        });
    }

    // ---- meetings ----
    JsonObject Signup(JsonObject mt, JsonObject c) => s.All("Signups").FirstOrDefault(x => L(x["MeetingDateId"]) == L(mt["Id"]) && L(x["ChildId"]) == L(c["Id"]));

    JsonObject SignupFor(int meetingId, int childId)
    {
        var su = s.All("Signups").FirstOrDefault(x => I(x["MeetingDateId"]) == meetingId && I(x["ChildId"]) == childId);
        if (su == null) s.A("Signups").Add(su = new JsonObject { ["Id"] = s.NewId(), ["MeetingDateId"] = meetingId, ["ChildId"] = childId, ["SignedUp"] = false });
        return su;
    }

    JsonObject MeetingJson(JsonObject mt, JsonObject c)
    {
        var su = Signup(mt, c);
        var cats = Arr(mt["Categories"]!.AsArray().Cast<JsonObject>().Select(x =>
        { var o = Pick(x, "Id", "Name", "Price", "PriceMoney", "PriceWithClubCard", "PriceMoneyWithClubCard", "Text"); o["HideFromClientCabinet"] = false; return o; }));
        return new JsonObject
        {
            ["Id"] = I(mt["Id"]), ["Title"] = S(mt["Title"]), ["Description"] = S(mt["Description"]), ["MeetingDate"] = S(mt["MeetingDate"]), ["HallName"] = S(mt["HallName"]),
            ["HallAddress"] = S(mt["HallAddress"]), ["SchoolName"] = S(s.ById("Schools", L(mt["SchoolId"]))["Name"]), ["Price"] = C(mt["Price"]), ["ChildId"] = I(c["Id"]), ["ChildName"] = Fio(c),
            ["SignedUp"] = B(su?["SignedUp"]), ["Paid"] = B(su?["Paid"]), ["TicketСategory"] = cats, ["MeetingDateToChildId"] = I(su?["Id"]), ["MeetingDateId"] = I(mt["Id"]),
            ["TicketСategoryId"] = I(su?["TicketCategoryId"]), ["TicketСategories"] = C(cats)
        };
    }

    R Meetings()
    {
        var c = Child(Qi("childId"));
        if (c == null) return NotFound;
        var schools = Schools(c).Select(x => L(x["Id"])).ToHashSet();
        bool past = Qb("showPast");
        var all = s.All("Meetings").Where(x => schools.Contains(L(x["SchoolId"])) && (D(x["MeetingDate"]) < DateTime.Now) == past);
        all = past ? all.OrderByDescending(x => S(x["MeetingDate"])) : all.OrderBy(x => S(x["MeetingDate"]));
        int total = all.Count(), size = Qi("pageSize") > 0 ? Qi("pageSize") : 10, page = Math.Max(1, Qi("page")), pages = (total + size - 1) / size;
        var items = all.Skip((page - 1) * size).Take(size).ToList();
        return Ok(new JsonObject
        {
            ["Meetings"] = Arr(items.Select(mt =>
            {
                var su = Signup(mt, c);
                bool future = D(mt["MeetingDate"]) > DateTime.Now, signed = B(su?["SignedUp"]), paid = B(su?["Paid"]);
                return new JsonObject
                {
                    ["MeetingDateId"] = I(mt["Id"]), ["Description"] = S(mt["Description"]), ["MeetingName"] = S(mt["Title"]), ["StartDateTime"] = S(mt["MeetingDate"]),
                    ["SportHallString"] = $"{S(mt["HallName"])}, {S(mt["HallAddress"])}", ["Visited"] = B(su?["Visited"]), ["IsSignedUp"] = signed,
                    ["CanSignUp"] = future && B(mt["CanSignUp"]) && !signed, ["PayUrl"] = null, ["SignUpUrl"] = null, ["IsPaid"] = paid, ["CanBuy"] = future && B(mt["CanBuy"]) && !paid,
                    ["SchoolId"] = I(mt["SchoolId"]), ["SchoolName"] = S(s.ById("Schools", L(mt["SchoolId"]))["Name"])
                };
            })),
            ["Pagination"] = new JsonObject
            {
                ["PageCount"] = pages, ["TotalItemCount"] = total, ["PageNumber"] = page, ["PageSize"] = size, ["FirstItemOnPage"] = items.Count == 0 ? 0 : (page - 1) * size + 1,
                ["LastItemOnPage"] = items.Count == 0 ? 0 : (page - 1) * size + items.Count, ["HasPreviousPage"] = page > 1, ["HasNextPage"] = page < pages,
                ["IsFirstPage"] = page == 1, ["IsLastPage"] = page >= pages
            }
        });
    }

    R SignUp()
    {
        var mt = s.ById("Meetings", I(J("Id")));
        var c = Child(I(J("ChildId")));
        if (mt == null || c == null) return NotFound;
        if (!B(mt["CanSignUp"]) || D(mt["MeetingDate"]) < DateTime.Now) return Bad("Sign-up is closed");
        SignupFor(I(mt["Id"]), I(c["Id"]))["SignedUp"] = true;
        return Done;
    }

    R TicketPayment()
    {
        var mt = s.ById("Meetings", I(J("MeetingDateId")));
        var c = Child(I(J("ChildId")));
        if (mt == null || c == null) return NotFound;
        var cats = mt["Categories"]!.AsArray();
        var cat = cats.FirstOrDefault(x => I(x["Id"]) == I(J("TicketСategoryId")));
        if (cat == null && (cats.Count > 0 && Dbl(mt["Price"]!["Sum"]) == 0)) return Bad("A ticket category is required");
        if (!B(mt["CanBuy"]) || D(mt["MeetingDate"]) < DateTime.Now) return Bad("Tickets are not sold");
        var sum = cat != null ? Dbl(cat["Price"]) : Dbl(mt["Price"]!["Sum"]);
        return Ok(PaymentLink(NewPayment("ticket", sum, new JsonObject
        { ["MeetingDateId"] = I(mt["Id"]), ["ChildId"] = I(c["Id"]), ["TicketCategoryId"] = I(cat?["Id"]), ["MeetingDateToChildId"] = I(J("MeetingDateToChildId")) })));
    }

    // ---- insurance ----
    JsonObject InsuranceJson(JsonObject x)
    {
        var o = Pick(x, "Id", "StartDate", "EndDate", "ChildId", "OrderId", "InsuranceLink");
        o["IsActive"] = DateTime.Today <= D(x["EndDate"]); // the app knows two states: active or expired
        o["ChildName"] = Fio(s.ById("Children", L(x["ChildId"])));
        return o;
    }

    // Premium: a year policy costs 1% of the sum; a competition 0.05% and a camp 0.03% of it a day; around the clock ×1.5.
    static double InsuranceSum(JsonObject b)
    {
        DateTime start = ParseDate(S(b["StartDate"])) ?? DateTime.Today, end = ParseDate(S(b["EndDate"])) ?? start;
        int days = Math.Max(1, (int)(end - start).TotalDays + 1);
        double sum = Dbl(b["Sum"]), rate = I(b["InsurancePeriod"]) switch { 10 => 0.0005 * days, 30 => 0.0003 * days, _ => 0.01 };
        return Math.Round(sum * rate * (I(b["Type"]) == 1 ? 1.5 : 1), 2);
    }

    R InsurancePayment()
    {
        var b = Body.AsObject();
        if (Child(I(b["ChildId"])) == null) return NotFound;
        var sum = InsuranceSum(b);
        if (sum <= 0) return Bad("Sum is required");
        return Ok(PaymentLink(NewPayment("insurance", sum, (JsonObject)C(b))));
    }

    R OuterInsurance()
    {
        var c = Child(I(J("ChildId")));
        DateTime? a = ParseDate(S(J("StartDate"))), e = ParseDate(S(J("EndDate")));
        if (c == null) return NotFound;
        if (a == null || e == null || e < a) return Bad("Start and end dates are required, end not before start");
        return Add("Insurances", new JsonObject { ["Id"] = s.NewId(), ["ChildId"] = I(c["Id"]), ["StartDate"] = Iso(a.Value), ["EndDate"] = Iso(e.Value), ["OrderId"] = null, ["InsuranceLink"] = null });
    }

    // ---- store ----
    JsonObject Franchisee => user["FranchiseeId"] == null ? null : s.ById("Franchisees", L(user["FranchiseeId"]), "FranchiseeId");
    IEnumerable<JsonObject> Cart => s.All("Orders").Where(o => I(o["UserId"]) == Uid && B(o["InCart"]));
    static double Total(IEnumerable<JsonObject> lines) => lines.Sum(o => Dbl(o["UnitPrice"]) * I(o["Quantity"]));

    JsonObject OrderJson(JsonObject o)
    {
        var item = s.ById("Items", L(o["ItemId"]));
        var f = s.ById("Franchisees", L(item["FranchiseeId"]), "FranchiseeId");
        return new JsonObject
        {
            ["OrderId"] = I(o["OrderId"]), ["InventoryId"] = I(f["InventoryId"]), ["ItemId"] = I(item["Id"]), ["FranchiseeId"] = I(f["FranchiseeId"]), ["ItemPreviewPath"] = $"~/files/item-{I(item["Id"])}-1.png",
            ["ItemName"] = S(item["Name"]), ["SchoolName"] = S(f["SchoolName"]), ["ItemCharacteristicValues"] = C(o["ItemCharacteristicValues"]) ?? new JsonArray(), ["Quantity"] = I(o["Quantity"]),
            ["TotalCost"] = Money(Dbl(o["UnitPrice"]) * I(o["Quantity"])), ["Price"] = Money(Dbl(o["UnitPrice"])), ["State"] = I(o["State"]), ["DateTime"] = S(o["DateTime"]),
            ["IsBeingProcessedByPaymentSystem"] = B(o["IsBeingProcessedByPaymentSystem"])
        };
    }

    // Unit price of an item with the chosen characteristic values (each value may add to the price).
    (double Price, double Without) ItemPrice(JsonObject item, IEnumerable<int> valueIds)
    {
        var ids = valueIds.ToHashSet();
        var extra = item["Characteristics"]!.AsArray().SelectMany(cid => s.ById("Characteristics", L(cid))["Values"]!.AsArray()).Where(v => ids.Contains(I(v["ValueId"]))).Sum(v => Dbl(v["Extra"]));
        return (Dbl(item["Price"]) + extra, Dbl(item["PriceWithoutDiscount"]) + extra);
    }

    JsonObject Totals(JsonObject line, double unit, double without) => new()
    {
        ["TotalOrderCost"] = Money(line == null ? 0 : Dbl(line["UnitPrice"]) * I(line["Quantity"])), ["TotalCostForAllInventoryOrders"] = Money(Total(Cart)),
        ["TotalOrdersCost"] = Money(Total(Cart)), ["TotalPrice"] = Money(unit), ["TotalPriceWithoutDiscount"] = Money(without)
    };

    R StoreGet()
    {
        var f = Franchisee;
        if (f == null) return Bad("The shop is not connected", 404);
        if (h.Request.Query.Count == 0) return Ok(new JsonArray(new JsonObject { ["FranchiseeId"] = I(f["FranchiseeId"]), ["Name"] = S(f["Name"]) }));
        if (Has("cartId")) return Ok(Cart.Count());
        if (Has("currentState"))
        {
            int page = Math.Max(1, Qi("page"));
            return Ok(new JsonObject
            {
                ["CurrentState"] = Qi("currentState"), ["ShowSchoolName"] = false,
                ["Orders"] = Arr(s.All("Orders").Where(o => I(o["UserId"]) == Uid && !B(o["InCart"]) && I(o["State"]) == Qi("currentState")).OrderByDescending(o => S(o["DateTime"])).Skip((page - 1) * 10).Take(10).Select(OrderJson))
            });
        }
        if (Has("currentId"))
            return Ok(Cart.Any() ? new JsonArray(new JsonObject
            { ["InventoryId"] = I(f["InventoryId"]), ["TotalOrdersCost"] = Money(Total(Cart)), ["Orders"] = Arr(Cart.Select(OrderJson)), ["CanBeOrderedOnline"] = !B(f["OfflineOnly"]), ["DisplayItemsColorWarning"] = false }) : new JsonArray());
        var item = s.ById("Items", Qi("itemId"));
        if (Has("itemId", "inventoryId"))
        {
            if (item == null) return NotFound;
            var p = ItemPrice(item, h.Request.Query["characteristicValueIds"].Select(v => int.TryParse(v, out var i) ? i : 0));
            return Ok(Totals(null, p.Price, p.Without));
        }
        if (Qi("franchiseeId") != I(f["FranchiseeId"])) return NotFound;
        if (Has("itemId"))
        {
            if (item == null) return NotFound;
            return Ok(new JsonObject
            {
                ["ItemId"] = I(item["Id"]), ["Name"] = S(item["Name"]), ["Description"] = S(item["Description"]), ["CustomerId"] = Uid, ["InventoryId"] = I(f["InventoryId"]),
                ["PhotoDtos"] = Arr(Enumerable.Range(1, Math.Max(1, I(item["Photos"]))).Select(n => new JsonObject { ["PreviewPath"] = $"~/files/item-{I(item["Id"])}-{n}.png", ["FullPhotoPath"] = $"~/files/item-{I(item["Id"])}-{n}-full.png" })),
                ["Price"] = Money(Dbl(item["Price"])), ["PriceWithoutDiscount"] = Money(Dbl(item["PriceWithoutDiscount"])),
                ["Characteristics"] = Arr(item["Characteristics"]!.AsArray().Select(cid => { var o = (JsonObject)C(s.ById("Characteristics", L(cid))); o["ValueId"] = 0; o["CustomerValue"] = null; return o; }))
            });
        }
        var cats = s.All("Categories").Where(x => I(x["FranchiseeId"]) == I(f["FranchiseeId"])).ToList();
        if (Has("page"))
        {
            var sel = h.Request.Query["selectedCategories"].Select(v => int.TryParse(v, out var i) ? i : 0).ToHashSet();
            var name = Q("itemName")?.Trim() ?? "";
            int size = Qi("pageSize") > 0 ? Qi("pageSize") : 10, page = Math.Max(1, Qi("page"));
            return Ok(Arr(s.All("Items").Where(x => I(x["FranchiseeId"]) == I(f["FranchiseeId"]))
                .Where(x => sel.Count == 0 || sel.Contains(I(x["CategoryId"])) || sel.Contains(I(cats.FirstOrDefault(c => I(c["Id"]) == I(x["CategoryId"]))?["ParentId"])))
                .Where(x => name.Length == 0 || S(x["Name"]).Contains(name, StringComparison.OrdinalIgnoreCase))
                .Skip((page - 1) * size).Take(size).Select(x => new JsonObject
                { ["Id"] = I(x["Id"]), ["Name"] = S(x["Name"]), ["PreviewPath"] = $"~/files/item-{I(x["Id"])}-1.png", ["Price"] = Money(Dbl(x["Price"])), ["PriceWithoutDiscount"] = Money(Dbl(x["PriceWithoutDiscount"])) })));
        }
        JsonObject Node(JsonObject c) => new()
        { ["Id"] = I(c["Id"]), ["Name"] = S(c["Name"]), ["ParentId"] = C(c["ParentId"]), ["IsSelected"] = false, ["SubFiles"] = Arr(cats.Where(x => L(x["ParentId"]) == L(c["Id"]) && c["Id"] != null && x["ParentId"] != null).Select(Node)) };
        return Ok(Arr(cats.Where(c => c["ParentId"] == null).Select(Node)));
    }

    R StorePost()
    {
        var f = Franchisee;
        if (f == null) return Bad("The shop is not connected", 404);
        if (Has("orderId"))
        {
            var line = Cart.FirstOrDefault(o => I(o["OrderId"]) == Qi("orderId"));
            if (line == null) return NotFound;
            if (Has("quantity") && Qi("quantity") > 0) line["Quantity"] = Qi("quantity");
            else { s.A("Orders").Remove(line); line = null; }
            return Ok(Totals(line, Dbl(line?["UnitPrice"]), Dbl(line?["UnitPrice"])));
        }
        if (Has("inventoryId", "currentId"))
        {
            if (!Cart.Any()) return Bad("The cart is empty");
            var p = NewPayment("store", Total(Cart), new JsonObject { ["Orders"] = Arr(Cart.Select(o => JsonValue.Create(I(o["OrderId"])))) });
            foreach (var o in Cart) o["PaymentId"] = I(p["Id"]);
            return Ok(new JsonObject
            {
                ["SberbankApiToken"] = "", ["PaymentId"] = I(p["Id"]), ["Sum"] = Dbl(p["Sum"]), ["Amount"] = Money(Dbl(p["Sum"])), ["ShopUrl"] = $"~/pay/{I(p["Id"])}", ["PaymentMethod"] = 1,
                ["FranchiseeId"] = I(f["FranchiseeId"]), ["SchoolName"] = S(f["SchoolName"]), ["Orders"] = Arr(Cart.Select(OrderJson))
            });
        }
        if (Has("inventoryId"))
        {
            if (!Cart.Any()) return Bad("The cart is empty");
            foreach (var o in Cart.ToList()) { o["InCart"] = false; o["State"] = 1; o["DateTime"] = Iso(DateTime.Now); }
            return Done;
        }
        if (Has("paymentId"))
        {
            var lines = s.All("Orders").Where(o => I(o["UserId"]) == Uid && I(o["PaymentId"]) == Qi("paymentId")).ToList();
            if (lines.Count == 0) return NotFound;
            foreach (var o in lines.Where(o => B(o["InCart"]))) o["IsBeingProcessedByPaymentSystem"] = true;
            return Done;
        }
        var b = Body.AsObject();
        var item = s.ById("Items", I(b["ItemId"]));
        if (item == null || I(b["Quantity"]) < 1) return Bad("No such item or no quantity");
        var chars = (b["Characteristics"] as JsonArray ?? new JsonArray()).Cast<JsonObject>().ToList();
        var values = new JsonArray();
        foreach (var ch in chars)
        {
            var t = s.ById("Characteristics", I(ch["Id"]));
            if (t == null) continue;
            var v = t["Values"]!.AsArray().FirstOrDefault(v => I(v["ValueId"]) == I(ch["ValueId"]));
            values.Add(new JsonObject { ["Name"] = S(t["Name"]), ["Value"] = v != null ? S(v["Name"]) : S(ch["CustomerValue"]) ?? "" });
        }
        var price = ItemPrice(item, chars.Select(ch => I(ch["ValueId"])));
        return Add("Orders", new JsonObject
        { ["OrderId"] = s.NewId(), ["UserId"] = Uid, ["InCart"] = true, ["ItemId"] = I(item["Id"]), ["Quantity"] = I(b["Quantity"]), ["UnitPrice"] = price.Price, ["ItemCharacteristicValues"] = values, ["State"] = 1, ["DateTime"] = Iso(DateTime.Now) });
    }

    // ---- files and test routes ----
    R FileGet(string path)
    {
        var ext = Path.GetExtension(path).ToLowerInvariant();
        var type = ext switch { ".pdf" => "application/pdf", ".png" => "image/png", ".jpg" or ".jpeg" => "image/jpeg", ".m3u8" => "application/vnd.apple.mpegurl", ".mp4" => "video/mp4", _ => "application/octet-stream" };
        if (s.Files.TryGetValue(path, out var b)) return new(200, null, b, type);
        if (path.StartsWith("/files/answers/") || path.StartsWith("/files/photo/") || path.StartsWith("/files/selection/")) return NotFound;
        return ext switch
        {
            ".pdf" => new(200, null, Pdf(Path.GetFileNameWithoutExtension(path)), type),
            ".png" or ".jpg" or ".jpeg" => new(200, null, Png, type),
            ".m3u8" => new(200, null, Encoding.ASCII.GetBytes($"#EXTM3U\n#EXT-X-TARGETDURATION:10\n#EXTINF:10,\n{Path.GetFileNameWithoutExtension(path)}.ts\n#EXT-X-ENDLIST\n"), type),
            _ => NotFound
        };
    }

    R Test(string m)
    {
        var parts = key.Split('/', StringSplitOptions.RemoveEmptyEntries);
        switch (m + " " + parts[1].ToLowerInvariant())
        {
            case "POST reset":
                s = new Store(Path.Combine(AppContext.BaseDirectory, "seed.json"));
                return Ok(true);
            case "POST pay":
                var p = parts.Length > 2 && parts[2] == "last" ? s.All("Payments").LastOrDefault() : s.ById("Payments", parts.Length > 2 && long.TryParse(parts[2], out var id) ? id : -1);
                if (p == null) return NotFound;
                MarkPaid(p);
                return Ok(C(p));
            case "GET payments": return Ok(C(s.A("Payments")));
            case "GET store": return Ok(C(s.Db));
            case "GET reset-code": return s.ResetCodes.TryGetValue(Digits(Q("phone")), out var code) ? Ok(code) : NotFound;
            case "POST token-life": s.TokenLife = TimeSpan.FromHours(Qd("hours")); return Done;
            case "POST franchisee":
                var f = s.ById("Franchisees", parts.Length > 2 && long.TryParse(parts[2], out var fid) ? fid : -1, "FranchiseeId");
                if (f == null) return NotFound;
                f["OfflineOnly"] = Qb("offlineOnly");
                return Ok(C(f));
            case "POST child":
                var c = s.ById("Children", parts.Length > 2 && long.TryParse(parts[2], out var cid) ? cid : -1);
                if (c == null) return NotFound;
                if (Has("confirmedData")) c["ConfirmedData"] = Qb("confirmedData");
                if (Has("birthday")) c["Birthday"] = ParseDate(Q("birthday")) is { } b ? Iso(b) : null;
                if (Has("groups")) c["Groups"] = new JsonArray(Q("groups").Split(',', StringSplitOptions.RemoveEmptyEntries).Select(g => (JsonNode)long.Parse(g)).ToArray());
                return Ok(C(c));
        }
        return NotFound;
    }
}
