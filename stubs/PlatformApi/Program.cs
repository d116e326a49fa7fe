// Stand-in for the platform's web API server, its image storage and its sign-in: answers the client's calls from data.json and from what the client sent before.
using MarketingPlatform.Client;
using MarketingPlatform.Client.Model;
using System.Collections.Concurrent;
using System.ComponentModel;
using System.Text;
using System.Text.Json;

var builder = WebApplication.CreateBuilder(args);
builder.Services.ConfigureHttpJsonOptions(o => o.SerializerOptions.PropertyNamingPolicy = null);
var app = builder.Build();

var data = JsonSerializer.Deserialize<PlatformData>(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "data.json")), new JsonSerializerOptions { ReadCommentHandling = JsonCommentHandling.Skip });
var user = data.User;
var images = new ConcurrentDictionary<string, byte[]>();

// Sign-in stand-in: one token for its user, the Base64 of "<user id>\t<nonce>" as Util.GetToken reads it.
var token = Convert.ToBase64String(Encoding.UTF8.GetBytes($"{data.UserId}\t{Guid.NewGuid():N}"));
app.Lifetime.ApplicationStarted.Register(() =>
{
    var url = app.Urls.First().TrimEnd('/') + "/";
    Console.WriteLine($"token: {token}");
    Console.WriteLine($"client: Main.exe /token:{token} /server:{url}");
});

IResult Reply<T>(int code, string msg, T result = default) => Results.Json(new BaseModel<T> { Code = code, Msg = msg, Result = result });
// The keyword service is a purchase: this user has none, and nothing here sells one.
IResult NoService() => Reply<object>((int)ResultCode.Error_NotFindOrder, "没有开通服务");
string Describe(Enum value) => value.GetType().GetField(value.ToString())?.GetCustomAttributes(typeof(DescriptionAttribute), false).OfType<DescriptionAttribute>().FirstOrDefault()?.Description;

var api = app.MapGroup("/api").AddEndpointFilter(async (context, next) =>
    context.HttpContext.Request.Headers["token"] == token ? await next(context) : Reply<object>((int)ResultCode.Error_User_NotFindUser, "账号不存在"));

api.MapGet("common/getuserinfo", () =>
{
    lock (user)
    {
        user.Audit.StateDesc = Describe((UserStatus)user.Audit.State);
        return Reply(0, "", user);
    }
});

api.MapPost("user/center/edituser", async (HttpRequest request) =>
{
    var form = await request.ReadFormAsync();
    lock (user)
    {
        user.UserInfo = new UserInfo { Name = form["contacts"], Sex = form["sex"], Tel = form["tel"], Mobile = form["mobile"], MobileBackup = form["mobilebackup"], QQ = form["qq"] };
        user.CompanyInfo = new CompanyInfo
        {
            Name = form["company"], Industry = form["industryid"], Website = form["website"], Address = form["address"],
            CompanyLogo = form["companylogo"], QRCode = form["qrcode"], CompanyLicense = form["companylicense"], Introduce = form["introduce"],
        };
        if (bool.TryParse(form["isdraft"], out var isDraft) && isDraft)
        {
            user.Audit.State = (int)UserStatus.Draft;
        }
    }
    return Reply<object>(0, "");
});

api.MapGet("user/center/checkuser", () =>
{
    lock (user)
    {
        if (string.IsNullOrWhiteSpace(user.CompanyInfo.Name))
        {
            return Reply<object>(1, "请填写公司名称");
        }
        if (FindPath(data.Industries, user.CompanyInfo.Industry) == null)
        {
            return Reply<object>(1, "请选择所属行业");
        }
        user.Audit.State = (int)UserStatus.ToAudit;
        user.Audit.StateMsg = "";
        return Reply<object>(0, "");
    }
});

api.MapGet("common/getindustrychildrenbyid", (string industryid) =>
{
    var children = industryid == "0" ? data.Industries : FindPath(data.Industries, industryid)?.Last().Children ?? new List<IndustryNode>();
    var rows = children.Select(p => p.ToTreeNode()).ToArray();
    return Reply(0, "", new IndustryCategoriesModel { Count = rows.Length, Rows = rows });
});

api.MapGet("common/getindustrybykeywords", (string keywords) =>
{
    var words = (keywords ?? "").Split(' ', StringSplitOptions.RemoveEmptyEntries);
    var rows = Paths(data.Industries, new List<IndustryNode>())
        .Where(p => words.Length > 0 && words.All(w => p.Last().Name.Contains(w, StringComparison.OrdinalIgnoreCase)))
        .Select(p => p.Select(n => n.ToTreeNode()).ToArray()).ToArray();
    return Reply(0, "", new IndustrySearchResultModel { Rows = rows });
});

api.MapGet("keyword/getkeywordservice", () =>
{
    foreach (var plan in data.Plans)
    {
        plan.ButtonState = (int)ServicePurchaseType.Purchase;
    }
    return Reply(0, "", new KeywordsServicesModel { Buy = 0, Rows = data.Plans });
});

api.MapPost("common/reportexception", async (HttpRequest request) =>
{
    Console.WriteLine("client report: " + (await request.ReadFormAsync())["content"]);
    return Reply<object>(0, "");
});

// Every other call of the keyword module needs the service.
api.Map("keyword/{**rest}", NoService);
api.Map("keywords/{**rest}", NoService);

// Image storage: the client puts a picture under its name and reads it back by its address.
app.MapPut("/images/{name}", async (string name, HttpRequest request) =>
{
    using var stream = new MemoryStream();
    await request.Body.CopyToAsync(stream);
    images[name] = stream.ToArray();
    return Results.Ok();
});
app.MapGet("/images/{name}", (string name) => images.TryGetValue(name, out var bytes) ? Results.File(bytes, "image/jpeg") : Results.NotFound());

app.Run();

// The nodes from the root to the node of the id, or null.
static List<IndustryNode> FindPath(List<IndustryNode> nodes, string id) => Paths(nodes, new List<IndustryNode>()).FirstOrDefault(p => p.Last().Id == id);

static IEnumerable<List<IndustryNode>> Paths(List<IndustryNode> nodes, List<IndustryNode> parents)
{
    foreach (var node in nodes ?? new List<IndustryNode>())
    {
        var path = new List<IndustryNode>(parents) { node };
        yield return path;
        foreach (var child in Paths(node.Children, path))
        {
            yield return child;
        }
    }
}

class PlatformData
{
    public int UserId { get; set; }

    public UserModel User { get; set; }

    public List<IndustryNode> Industries { get; set; }

    public KeywordsService[] Plans { get; set; }
}

class IndustryNode
{
    public string Id { get; set; }

    public string Name { get; set; }

    public List<IndustryNode> Children { get; set; }

    public TreeNode ToTreeNode() => new TreeNode { Id = Id, Name = Name, HasChildren = Children?.Count > 0 };
}
