// Stands in for the school's ERP web service: the in-memory store (seeded from seed.json) and its JSON helpers.
using System.Globalization;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;

namespace ErpServer;

public class Store
{
    public JsonObject Db;
    public readonly Dictionary<string, (int UserId, DateTime Expires)> Tokens = new();
    public readonly Dictionary<string, byte[]> Files = new(StringComparer.OrdinalIgnoreCase); // uploaded files by served path
    public readonly Dictionary<string, (int MaterialId, DateTime Expires)> Links = new();
    public readonly Dictionary<string, (string Name, SortedDictionary<int, byte[]> Blocks)> Uploads = new();
    public readonly Dictionary<string, string> ResetCodes = new();
    public TimeSpan TokenLife = TimeSpan.FromDays(14);
    int _next = 100000;
    public int NewId() => ++_next;
    public static readonly DateTime Today = DateTime.Today;

    public Store(string seedPath)
    {
        Db = JsonNode.Parse(File.ReadAllText(seedPath), new JsonNodeOptions { PropertyNameCaseInsensitive = true }, new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip })!.AsObject();
        Resolve(Db);
        // Lessons: every weekday of a group's timetable, four weeks back and forward.
        var lessons = A("Lessons");
        foreach (var g in A("Groups").Cast<JsonObject>())
        {
            var days = g["Days"]!.AsArray().Select(I).ToHashSet();
            var time = TimeSpan.Parse(S(g["Time"]));
            for (int d = -28; d <= 28; d++)
            {
                var day = Today.AddDays(d);
                if (!days.Contains((int)day.DayOfWeek)) continue;
                int id = I(g["Id"]) * 1000 + d + 100;
                lessons.Add(new JsonObject
                {
                    ["Id"] = id, ["GroupId"] = I(g["Id"]), ["DateTime"] = Iso(day + time),
                    ["HasPlan"] = g["PlanId"] != null && d % 2 == 0 && d > -15,
                    ["Attended"] = d < 0 && id % 4 != 0,
                    ["LabelType"] = d < 0 && id % 4 == 0 ? 0 : null, ["LabelDescription"] = d < 0 && id % 4 == 0 ? "Болезнь" : null,
                });
            }
        }
        // Past events of the seed's series.
        var pm = Db["PastMeetings"]!.AsObject();
        for (int i = 1; i <= I(pm["Count"]); i++)
        {
            int id = 650 + i;
            A("Meetings").Add(new JsonObject
            {
                ["Id"] = id, ["SchoolId"] = I(pm["SchoolId"]), ["Title"] = string.Format(S(pm["Title"]), i), ["Description"] = "Турнир среди групп школы.",
                ["MeetingDate"] = Iso(Today.AddDays(-7 * i).AddHours(11)), ["HallName"] = S(pm["HallName"]), ["HallAddress"] = S(pm["HallAddress"]),
                ["EventTypeName"] = S(pm["EventTypeName"]), ["Price"] = Money(0), ["CanSignUp"] = true, ["CanBuy"] = false, ["Categories"] = new JsonArray(),
            });
            if (i % 2 == 1) A("Signups").Add(new JsonObject { ["Id"] = NewId(), ["MeetingDateId"] = id, ["ChildId"] = 101, ["SignedUp"] = true, ["Visited"] = i % 4 == 1 });
        }
        // Visits of each subscription, on its group's lesson days back from its end or today, within its period.
        foreach (var s in A("Subscriptions").Cast<JsonObject>())
        {
            var g = ById("Groups", I(s["GroupId"]))!;
            var days = g["Days"]!.AsArray().Select(I).ToHashSet();
            var last = Min(D(s["EndDateTime"]) ?? Today, Today.AddDays(-1));
            int count = I(s["VisitCount"]);
            for (var day = last; count > 0 && day >= D(s["StartDateTime"]); day = day.AddDays(-1))
            {
                if (!days.Contains((int)day.DayOfWeek)) continue;
                A("Visits").Add(new JsonObject { ["SubscriptionId"] = I(s["Id"]), ["DateTime"] = Iso(day + TimeSpan.Parse(S(g["Time"]))), ["GroupId"] = I(g["Id"]), ["GroupName"] = S(g["Name"]), ["SchoolId"] = I(g["SchoolId"]) });
                count--;
            }
        }
        // A notification marked "LessonPlan:<group>" links to the latest past lesson of that group that has a plan.
        foreach (var n in A("Notifications").Cast<JsonObject>().Where(n => S(n["MainLink"])?.StartsWith("LessonPlan:") == true))
        {
            int gid = int.Parse(S(n["MainLink"])[11..]);
            var l = lessons.Cast<JsonObject>().Where(l => I(l["GroupId"]) == gid && B(l["HasPlan"]) && D(l["DateTime"]) < DateTime.Now).OrderByDescending(l => D(l["DateTime"])).First();
            n["MainLink"] = $"/ClientApplication/LessonPlan/{I(l["Id"])}";
            n["DateTime"] = Iso(D(l["DateTime"])!.Value.AddHours(2));
        }
    }

    static DateTime Min(DateTime a, DateTime b) => a < b ? a : b;

    // '@N' / '@N HH:mm' → today + N days as ISO local time.
    static readonly Regex Rel = new(@"^@(-?\d+)(?: (\d{1,2}):(\d{2}))?$");
    static void Resolve(JsonNode n)
    {
        if (n is JsonObject o) foreach (var k in o.Select(p => p.Key).ToList()) Fix(o[k], v => o[k] = v);
        else if (n is JsonArray a) for (int i = 0; i < a.Count; i++) { int j = i; Fix(a[j], v => a[j] = v); }
    }
    static void Fix(JsonNode n, Action<JsonNode> set)
    {
        if (n is JsonValue v && v.GetValueKind() == JsonValueKind.String && Rel.Match(v.GetValue<string>()) is { Success: true } m)
            set(Iso(Today.AddDays(int.Parse(m.Groups[1].Value)).AddHours(m.Groups[2].Success ? int.Parse(m.Groups[2].Value) : 0).AddMinutes(m.Groups[3].Success ? int.Parse(m.Groups[3].Value) : 0)));
        else if (n != null) Resolve(n);
    }

    public JsonArray A(string name) => (JsonArray)(Db[name] ??= new JsonArray());
    public IEnumerable<JsonObject> All(string name) => A(name).Cast<JsonObject>();
    public JsonObject ById(string name, long id, string key = "Id") => All(name).FirstOrDefault(o => L(o[key]) == id);

    public static string Iso(DateTime d) => d.ToString("yyyy-MM-dd'T'HH:mm:ss", CultureInfo.InvariantCulture);
    public static double Dbl(JsonNode n) => n == null ? 0 : n.GetValueKind() switch
    {
        JsonValueKind.Number => double.Parse(n.ToJsonString(), CultureInfo.InvariantCulture),
        JsonValueKind.String => double.TryParse(n.GetValue<string>(), NumberStyles.Float, CultureInfo.InvariantCulture, out var d) ? d : 0,
        _ => 0
    };
    public static int I(JsonNode n) => (int)Dbl(n);
    public static long L(JsonNode n) => (long)Dbl(n);
    public static string S(JsonNode n) => n == null ? null : n.GetValueKind() == JsonValueKind.String ? n.GetValue<string>() : n.ToJsonString();
    public static bool B(JsonNode n) => n != null && n.GetValueKind() == JsonValueKind.True;
    public static DateTime? D(JsonNode n) => n == null || n.GetValueKind() != JsonValueKind.String ? null : DateTime.Parse(n.GetValue<string>(), CultureInfo.InvariantCulture);
    public static JsonObject Money(double sum) => new() { ["Sum"] = sum, ["Currency"] = 0 };
    public static JsonNode C(JsonNode n) => n?.DeepClone();
    public static JsonArray Arr(IEnumerable<JsonNode> items) => new(items.ToArray());

    // A copy of the named keys of o (missing keys left out).
    public static JsonObject Pick(JsonObject o, params string[] keys)
    {
        var r = new JsonObject();
        foreach (var k in keys) if (o.TryGetPropertyValue(k, out var v)) r[k] = C(v);
        return r;
    }

    // Dates the app sends: MM/dd/yyyy, MM.dd.yyyy (any separator), or ISO yyyy-MM-dd.
    public static DateTime? ParseDate(string s)
    {
        if (string.IsNullOrWhiteSpace(s)) return null;
        var m = Regex.Match(s, @"^(\d{1,2})\D(\d{1,2})\D(\d{4})");
        if (m.Success) return new DateTime(int.Parse(m.Groups[3].Value), int.Parse(m.Groups[1].Value), int.Parse(m.Groups[2].Value));
        return DateTime.TryParse(s, CultureInfo.InvariantCulture, DateTimeStyles.None, out var d) ? d : null;
    }

    public static string Digits(string phone) => new((phone ?? "").Where(char.IsDigit).ToArray());
    public JsonObject UserByPhone(string phone) { var d = Digits(phone); return d.Length == 0 ? null : All("Users").FirstOrDefault(u => Digits(S(u["Phone"])) == d); }

    public string Issue(int userId)
    {
        var t = Convert.ToHexString(Guid.NewGuid().ToByteArray()) + Convert.ToHexString(Guid.NewGuid().ToByteArray());
        Tokens[t] = (userId, DateTime.Now + TokenLife);
        return t;
    }

    // The small PDF served for documents and policies.
    public static byte[] Pdf(string title)
    {
        var text = Regex.Replace(title, @"[^A-Za-z0-9 .\-_]", "_");
        var objs = new[] { "<< /Type /Catalog /Pages 2 0 R >>", "<< /Type /Pages /Kids [3 0 R] /Count 1 >>",
            "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 300 144] /Contents 4 0 R /Resources << /Font << /F1 5 0 R >> >> >>",
            null, "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica >>" };
        var stream = $"BT /F1 12 Tf 20 70 Td ({text}) Tj ET";
        objs[3] = $"<< /Length {stream.Length} >>\nstream\n{stream}\nendstream";
        var sb = new System.Text.StringBuilder("%PDF-1.4\n");
        var offs = new List<int>();
        for (int i = 0; i < objs.Length; i++) { offs.Add(sb.Length); sb.Append($"{i + 1} 0 obj\n{objs[i]}\nendobj\n"); }
        int xref = sb.Length;
        sb.Append($"xref\n0 {objs.Length + 1}\n0000000000 65535 f \n");
        foreach (var o in offs) sb.Append($"{o:D10} 00000 n \n");
        sb.Append($"trailer\n<< /Size {objs.Length + 1} /Root 1 0 R >>\nstartxref\n{xref}\n%%EOF\n");
        return System.Text.Encoding.ASCII.GetBytes(sb.ToString());
    }

    public static readonly byte[] Png = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNkYPhfDwAChwGA60e6kgAAAABJRU5ErkJggg==");
}
