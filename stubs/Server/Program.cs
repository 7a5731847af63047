// Replacement for the app's web servers (stand-in; not the real service).
// One ASP.NET Core minimal API that answers for every host the app names. The app reaches it through
// the http_proxy setting, so requests arrive in proxy form (absolute URI + Host header) and are routed
// by host + path. Catalogue data comes from data.json (see Data.cs); everything the app changes
// (logins, favourites, works, SMS codes, like/click counts) lives in memory until the process ends.
// Start: dotnet bin/Debug/net10.0/Server.dll --urls http://127.0.0.1:5599 [--data PATH]
//        (or SERVER_DATA=PATH; SERVER_SMS_INTERVAL=seconds between two SMS to one phone, default 60).
using System.Globalization;
using System.IO.Compression;
using System.Security.Cryptography;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using StubServer;
using P = System.Collections.Generic.Dictionary<string, string>;

var builder = WebApplication.CreateBuilder(args);
builder.Logging.SetMinimumLevel(LogLevel.Warning);
var app = builder.Build();
var dataPath = builder.Configuration["data"] ?? Environment.GetEnvironmentVariable("SERVER_DATA")
               ?? Path.Combine(AppContext.BaseDirectory, "data.json");
var api = new Api(Store.Load(dataPath));
Console.WriteLine($"[server] data: {Path.GetFullPath(dataPath)}");

// One line per request on stdout: method, host, path+query, status.
app.Use(async (ctx, next) =>
{
    await next();
    Console.WriteLine($"[http] {ctx.Request.Method} {ctx.Request.Host.Host}{ctx.Request.Path}{ctx.Request.QueryString} -> {ctx.Response.StatusCode}");
});
app.Map("/{**path}", (Delegate)((HttpContext ctx) => api.Handle(ctx)));
app.Lifetime.ApplicationStarted.Register(() => Console.WriteLine("[server] listening on " + string.Join(" ", app.Urls)));
app.Run();

namespace StubServer
{
    public class Api
    {
        readonly Store d;
        readonly object gate = new();
        HttpContext current;                                                  // the request being answered (under gate)
        readonly Dictionary<string, Func<P, IResult>> routes = new();
        static readonly string[] ShopHosts = { "api.shop-service.example", "test-api.shop-service.example", "api.store.example", "api.example" };
        const string Img = "http://assets.shop-storage.example/upload/";
        static readonly JsonSerializerOptions Out = new() { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
        static readonly byte[] Png = MakePng(16, 16, 0xC8, 0xC8, 0xC8);

        // In-memory state.
        readonly Dictionary<string, string> tokens = new();                 // login token -> user id
        readonly Dictionary<string, Sms> sms = new();                       // phone -> last code
        readonly Dictionary<string, HashSet<string>> deviceFavs = new();    // device -> liked product/picture codes
        readonly Dictionary<string, int> clicks = new();
        readonly List<string> feedback = new();
        readonly int smsInterval = int.TryParse(Environment.GetEnvironmentVariable("SERVER_SMS_INTERVAL"), out var s) ? s : 60;
        class Sms { public string Code, Purpose; public DateTime Sent; public List<DateTime> History = new(); }

        public Api(Store store)
        {
            d = store;
            // api.shop-service.example/master/... (the shop catalogue)
            Shop("version", MasterVersion); Shop("getconfig", GetConfig); Shop("gethotbannerlist", Banners);
            Shop("gethotproductlist", HotList); Shop("getfurnituregroup", Suite); Shop("getpicturedetails", PictureDetails);
            Shop("getsellerlist", Sellers); Shop("getproductlist", SellerItems); Shop("search", Search);
            Shop("searcharea", SearchArea); Shop("goodscategory", Categories); Shop("getproduct", ProductDetails);
            Shop("get_collect", GetCollect); Shop("addfavorite", AddFavorite); Shop("feedback", Feedback); Shop("clickproduct", Click);
            // vroom.example/app1/... (accounts and houses)
            Vroom("index/login", Login); Vroom("index/register", p => Register(p, false)); Vroom("index/pwsd_back", p => Register(p, true));
            Vroom("index/version", VroomVersion); Vroom("sendsms/send_yzm", SendCode);
            Vroom("house/house_detail", p => HouseDetail(p, true)); Vroom("qrcode/code_house", p => HouseDetail(p, false));
            Vroom("virtual/virtual_list", VirtualList); Vroom("virtual/person_virtual", p => UserList(p, u => u.Virtual));
            Vroom("virtual/virtual_more_del", p => UserRemove(p, u => u.Virtual)); Vroom("design/design_list", p => UserList(p, u => u.Works));
            Vroom("design/design_more_del", p => UserRemove(p, u => u.Works)); Vroom("collection/collect_list", CollectList);
            Vroom("collection/collect_add", p => Collect(p, true)); Vroom("collection/collect_delete", p => Collect(p, false));
        }

        void Shop(string name, Func<P, IResult> h) => routes["shop:/master/" + name] = p =>
            // A device token (TokenCreator format) is checked whenever a shop call sends one.
            p.TryGetValue("token", out var t) && !DeviceTokenOk(t)
                ? Results.Json(new { code = "2", message = "token invalid" }, Out, statusCode: 403) : h(p);
        void Vroom(string name, Func<P, IResult> h) => routes["vroom:/app1/" + name] = h;

        public async Task<IResult> Handle(HttpContext ctx)
        {
            var req = ctx.Request;
            string host = req.Host.Host.ToLowerInvariant();
            string path = NormPath(req.Path.Value ?? "/");
            var p = new P(StringComparer.OrdinalIgnoreCase);
            foreach (var q in req.Query) p[q.Key] = q.Value.ToString();
            if (req.HasFormContentType)
                foreach (var f in await req.ReadFormAsync()) p[f.Key] = f.Value.ToString();
            string site = ShopHosts.Contains(host) ? "shop" : host == "vroom.example" ? "vroom" : "files";
            lock (gate)
            {
                current = ctx;
                return routes.TryGetValue(site + ":" + path.ToLowerInvariant(), out var h) ? h(p) : Files(path);
            }
        }

        // "//app1/x", "/./upload/x", "/Master/x/" all become one form.
        static string NormPath(string path)
        {
            var parts = path.Split('/', StringSplitOptions.RemoveEmptyEntries).Where(s => s != ".");
            return "/" + string.Join("/", parts);
        }

        // ---------- helpers ----------
        static string G(P p, params string[] keys)
        {
            foreach (var k in keys) if (p.TryGetValue(k, out var v) && v.Trim() != "") return v.Trim();
            return "";
        }
        static int Int(string s, int def) => int.TryParse(s, out var v) ? v : def;
        static IResult J(object o) => Results.Text(JsonSerializer.Serialize(o, Out), "application/json; charset=utf-8");
        static IResult Code(string code, string message) => J(new { code, message });
        static IResult NullBody() => Results.Text("null", "application/json; charset=utf-8");

        // from/to are 1-based and inclusive (from=1&to=10 is the first ten).
        static List<T> Slice<T>(List<T> all, P p)
        {
            int from = Math.Max(1, Int(G(p, "from"), 1)), to = Int(G(p, "to"), from + 9);
            return to < from ? new List<T>() : all.Skip(from - 1).Take(to - from + 1).ToList();
        }
        // The shop lists: code "0", message = number of rows; an empty page is the literal body "null"
        // (what the list screens test for) unless the caller parses the body unconditionally.
        static IResult Feed(List<JsonObject> page, bool nullWhenEmpty = true) =>
            page.Count == 0 && nullWhenEmpty ? NullBody() : J(new { code = "0", message = page.Count.ToString(), data = page });

        static bool Has(string hay, string needle) => hay != null && hay.Contains(needle, StringComparison.OrdinalIgnoreCase);

        // Versions compare as decimals when both look like "2.25"; otherwise part by part ("5.1.0").
        static int CompareVersion(string a, string b)
        {
            var inv = CultureInfo.InvariantCulture;
            if (a.Count(c => c == '.') <= 1 && b.Count(c => c == '.') <= 1
                && decimal.TryParse(a, NumberStyles.Number, inv, out var x) && decimal.TryParse(b, NumberStyles.Number, inv, out var y))
                return x.CompareTo(y);
            var pa = a.Split('.'); var pb = b.Split('.');
            for (int i = 0; i < Math.Max(pa.Length, pb.Length); i++)
            {
                int c = Int(i < pa.Length ? pa[i] : "0", 0).CompareTo(Int(i < pb.Length ? pb[i] : "0", 0));
                if (c != 0) return c;
            }
            return 0;
        }
        Version Newest() => d.Versions.Aggregate((a, b) => CompareVersion(a.Number, b.Number) >= 0 ? a : b);
        static object VersionJson(Version v) => new
        {
            version_id = v.Id, version_name = v.Name, version_number = v.Number, content = v.Content, url = v.Url, publish_time = v.Time
        };

        // FeedbackSubmit's token (TokenCreator): code1(2) + md5(code1*100+code2 + dev + utcHour)[8..24] + code2(2) + dev + len(dev) (2 digits).
        static bool DeviceTokenOk(string t)
        {
            if (t.Length < 23 || !int.TryParse(t[^2..], out int n) || t.Length != 22 + n) return false;
            if (!int.TryParse(t[..2], out int a) || !int.TryParse(t[18..20], out int b)) return false;
            string md = t[2..18], dev = t[20..(20 + n)];
            long hour = DateTimeOffset.UtcNow.ToUnixTimeSeconds() / 3600 * 3600;
            for (long h = hour - 3600; h <= hour + 3600; h += 3600)
                if (Convert.ToHexStringLower(MD5.HashData(Encoding.UTF8.GetBytes($"{a * 100 + b}{dev}{h}")))[8..24] == md) return true;
            return false;
        }

        // ---------- shop catalogue JSON (key names as JsonParse / ProductInfoParse / WelvoRaDetail read them) ----------
        Seller SellerOf(string id) => d.Sellers.FirstOrDefault(s => s.Id == id) ?? new Seller { Id = id, Name = id };

        JsonObject ProductJson(Product x)
        {
            var s = SellerOf(x.Seller);
            bool view = x.Model != null;
            return new JsonObject
            {
                ["type"] = "0", ["productCode"] = x.Code, ["productId"] = x.Code, ["productName"] = x.Name,
                ["productImageName"] = x.Code, ["productImage"] = Img + "product/" + x.Code + ".png", ["productIcon"] = Img + "product/" + x.Code + ".png",
                ["bannerImage"] = Img + "banner/" + x.Code + ".jpg",
                ["sellerId"] = s.Id, ["sellerName"] = s.Name, ["seller"] = s.Name, ["sellerPhone"] = s.Phone, ["storePhone"] = s.Phone,
                ["sellerMobile"] = s.Mobile, ["storeMobile"] = s.Mobile, ["sellerAddress"] = s.Address, ["storeAddress"] = s.Address,
                ["storeLogo"] = Img + "seller/" + s.Id + ".png",
                ["status"] = x.Status, ["isdelete"] = x.Status == "offline", ["productMaterial"] = x.Material, ["marque"] = x.Marque,
                ["style"] = x.Style, ["area"] = x.Area, ["category"] = x.Cat,
                ["productLength"] = x.Size[0].ToString(), ["productWidth"] = x.Size[1].ToString(), ["productHeight"] = x.Size[2].ToString(),
                ["productDescript"] = x.Desc, ["favorite"] = x.Fav.ToString(),
                ["hasRealView"] = view, ["hasView"] = view, ["hasComplete"] = view && !x.Wip, ["modelName"] = x.Model ?? "",
            };
        }

        JsonObject PictureJson(Picture x)
        {
            var s = SellerOf(x.Seller);
            var o = new JsonObject
            {
                ["type"] = "1", ["pictureCode"] = x.Code, ["pictureName"] = x.Name, ["description"] = x.Desc,
                ["pictureUrl"] = Img + "picture/" + x.Code + ".jpg", ["pictureIcon"] = Img + "picture/" + x.Code + "_s.jpg",
                ["banner_img"] = Img + "banner/" + x.Code + ".jpg",
                ["sellerId"] = s.Id, ["sellerName"] = s.Name, ["sellerPhone"] = s.Phone, ["sellerMobile"] = s.Mobile, ["sellerAddress"] = s.Address,
                ["style"] = x.Style, ["productMaterial"] = x.Material, ["shape"] = x.Shape, ["area"] = x.Area, ["category"] = x.Cat,
                ["pictureWidth"] = x.W.ToString(), ["pictureHeight"] = x.H.ToString(), ["favorite"] = x.Fav.ToString(),
                ["status"] = x.Status, ["isdelete"] = x.Status == "offline", ["hasPictureFrame"] = x.Frame != null,
            };
            if (x.Frame != null)
                o["frameList"] = new JsonObject
                {
                    ["pictureFrameCode"] = x.Frame, ["pictureFrameUrl"] = Img + "frame/" + x.Frame + ".png",
                    ["frameWidth"] = x.Fw.ToString(), ["frameHeight"] = x.Fh.ToString(),
                };
            return o;
        }

        JsonObject SuiteJson(Suite x)
        {
            var s = SellerOf(x.Seller);
            string img = Img + "suite/" + x.Code + ".jpg";
            return new JsonObject
            {
                ["type"] = "2", ["furnitureGroupCode"] = x.Code, ["furnitureGroupName"] = x.Name, ["furnitureGroupImage"] = img,
                ["furnitureGroupDes"] = x.Desc, ["seller"] = s.Name, ["storeAddress"] = s.Address, ["storeMobile"] = s.Mobile, ["storePhone"] = s.Phone,
                // the same set under the "product*" keys that JsonParse.GetFurnitureSuiturl reads
                ["productCode"] = x.Code, ["productName"] = x.Name, ["productIcon"] = img, ["productDesc"] = x.Desc,
                ["productSeller"] = s.Name, ["productAddress"] = s.Address, ["productMobile"] = s.Mobile, ["productPhone"] = s.Phone,
                ["bannerImage"] = Img + "banner/" + x.Code + ".jpg",
            };
        }

        JsonObject SellerJson(Seller s) => new()
        {
            ["sellerId"] = s.Id, ["sellerName"] = s.Name, ["sellerIcon"] = Img + "seller/" + s.Id + ".png", ["sellerPhone"] = s.Phone,
            ["sellerMobile"] = s.Mobile, ["sellerAddress"] = s.Address, ["Describe"] = s.Desc, ["storeBanner"] = Img + "seller/" + s.Id + "_banner.jpg",
        };

        // Any catalogue code (P.., PIC.., G..) as a list row.
        JsonObject ItemJson(string code) =>
            d.Products.FirstOrDefault(x => x.Code == code) is { } pr ? ProductJson(pr)
            : d.Pictures.FirstOrDefault(x => x.Code == code) is { } pi ? PictureJson(pi)
            : d.Suites.FirstOrDefault(x => x.Code == code) is { } su ? SuiteJson(su) : null;

        IEnumerable<JsonObject> Goods(Func<Product, bool> pf, Func<Picture, bool> xf) =>
            d.Products.Where(pf).Select(ProductJson).Concat(d.Pictures.Where(xf).Select(PictureJson));

        // ---------- shop endpoints ----------
        IResult MasterVersion(P p)   // APIConnection: 1000 bad request, 1001 up to date, 1002 newer version in data
        {
            string v = G(p, "version_number");
            if (v == "") return Code("1000", "version_number required");
            var n = Newest();
            return CompareVersion(v, n.Number) >= 0 ? Code("1001", "already the newest version")
                : J(new { code = "1002", message = "new version " + n.Number, data = VersionJson(n) });
        }

        IResult GetConfig(P p)
        {
            string os = G(p, "os").ToLowerInvariant();
            if (os != "android" && os != "ios") return Code("1", "os must be android or ios");
            var n = Newest();
            return J(new
            {
                code = "0", message = "ok",
                data = new
                {
                    os, version_number = n.Number, update_url = n.Url,
                    product_url = "http://api.shop-service.example/master/getproduct?", feedback_url = "http://api.shop-service.example/master/feedback",
                },
            });
        }

        IResult Banners(P p) => Feed(Slice(d.Banners.Select(ItemJson).Where(x => x != null).ToList(), p), false);
        IResult HotList(P p) => Feed(Slice(d.Hot.Select(ItemJson).Where(x => x != null).ToList(), p));

        IResult Suite(P p)   // with code: the suite's products (WelvoRaDetail format); without: all suites, paged
        {
            string c = G(p, "code", "id", "furnitureGroupCode");
            if (c == "") return Feed(Slice(d.Suites.Select(SuiteJson).ToList(), p));
            var su = d.Suites.FirstOrDefault(x => x.Code.Equals(c, StringComparison.OrdinalIgnoreCase));
            if (su == null) return NullBody();
            return Feed(su.Items.Select(i => d.Products.FirstOrDefault(x => x.Code == i)).Where(x => x != null).Select(ProductJson).ToList());
        }

        // getproduct / getpicturedetails: "0" found, "4" delisted (offline), body "null" unknown code.
        IResult Detail(string status, JsonObject data) =>
            data == null ? NullBody() : status == "offline" ? Code("4", "delisted") : J(new { code = "0", message = "ok", data });

        IResult ProductDetails(P p)
        {
            string c = G(p, "code", "pid");
            var x = d.Products.FirstOrDefault(x => x.Code.Equals(c, StringComparison.OrdinalIgnoreCase) || x.Label == c);
            return Detail(x?.Status, x == null ? null : ProductJson(x));
        }

        IResult PictureDetails(P p)
        {
            string c = G(p, "code", "pid");
            if (c == "") return Feed(Slice(d.Pictures.Select(PictureJson).ToList(), p));
            var x = d.Pictures.FirstOrDefault(x => x.Code.Equals(c, StringComparison.OrdinalIgnoreCase));
            return Detail(x?.Status, x == null ? null : PictureJson(x));
        }

        IResult Sellers(P p)
        {
            string id = G(p, "sellerId", "id");
            if (id != "")
            {
                var s = d.Sellers.FirstOrDefault(x => x.Id.Equals(id, StringComparison.OrdinalIgnoreCase));
                return s == null ? NullBody() : J(new { code = "0", message = "1", data = SellerJson(s) });
            }
            return Feed(Slice(d.Sellers.Select(SellerJson).ToList(), p));
        }

        IResult SellerItems(P p)   // getproductlist?brandid=SELLER: the seller's products, then pictures
        {
            string b = G(p, "brandid", "sellerId");
            var s = d.Sellers.FirstOrDefault(x => x.Id.Equals(b, StringComparison.OrdinalIgnoreCase) || x.Name == b);
            if (s == null) return NullBody();
            return Feed(Slice(Goods(x => x.Seller == s.Id, x => x.Seller == s.Id).ToList(), p));
        }

        // Every word of the keyword must appear in one of the row's texts.
        static bool Match(string keyword, params string[] texts) =>
            keyword.Split(' ', StringSplitOptions.RemoveEmptyEntries).All(w => texts.Any(t => Has(t, w)));

        IResult Search(P p)
        {
            string k = G(p, "keyword");
            switch (G(p, "type").ToLowerInvariant())
            {
                case "product":
                    return Feed(Slice(Goods(
                        x => Match(k, x.Name, x.Code, SellerOf(x.Seller).Name, x.Material, x.Marque, x.Style, x.Area, x.Cat, x.Desc),
                        x => Match(k, x.Name, x.Code, SellerOf(x.Seller).Name, x.Material, x.Style, x.Shape, x.Area, x.Cat, x.Desc)).ToList(), p));
                case "seller":
                    return Feed(Slice(d.Sellers.Where(s => Match(k, s.Name, s.Id, s.Desc, s.Address)).Select(SellerJson).ToList(), p));
                default:
                    return NullBody();
            }
        }

        IResult SearchArea(P p)   // place = first-level category (name or id), type = its sub-category (name or id; empty = all)
        {
            string place = G(p, "place"), type = G(p, "type");
            var area = d.Categories.FirstOrDefault(c => c.Name == place || c.Id == place);
            if (area == null) return NullBody();
            var sub = area.Sub.FirstOrDefault(c => c.Name == type || c.Id == type);
            if (type != "" && sub == null) return NullBody();
            bool ok(string a, string c) => a == area.Name && (sub == null || c == sub.Name);
            return Feed(Slice(Goods(x => ok(x.Area, x.Cat), x => ok(x.Area, x.Cat)).ToList(), p));
        }

        IResult Categories(P p)   // AreaClassifyUI2/3: PreUIData then ClassifyCategory, all strings; 1001 ok, 1002 none
        {
            if (d.Categories.Count == 0) return Code("1002", "no categories");
            object cat(Category c, string parent) => new
            {
                area_id = c.Id, name = c.Name, beid = parent, img_url = "/upload/area/" + c.Id + ".png", add_time = "2018-01-01 00:00:00",
            };
            var list = d.Categories.Select(c => new
            {
                area_id = c.Id, name = c.Name, beid = "0", img_url = "/upload/area/" + c.Id + ".png", add_time = "2018-01-01 00:00:00",
                sub_cat = c.Sub.Select(s => cat(s, c.Id)).ToList(),
            });
            return J(new { code = "1001", message = "ok", data = new { list } });
        }

        // get_collect: each form field is a code, its value "0" (product) or "1" (picture). Replies in
        // lanravan.ProductListStruct / PictureListStruct form: code is an int there, every row field a string.
        IResult GetCollect(P p)
        {
            var rows = new List<object>();
            foreach (var (k, v) in p)
            {
                if (v == "0" && d.Products.FirstOrDefault(x => x.Code == k) is { } pr)
                    rows.Add(new { productCode = pr.Code, modelName = pr.Model ?? "", type = "0", status = pr.Status, favorite = pr.Fav.ToString() });
                else if (v == "1" && d.Pictures.FirstOrDefault(x => x.Code == k) is { } pi)
                    rows.Add(new { pictureCode = pi.Code, type = "1", status = pi.Status, favorite = pi.Fav.ToString(), pictureUrl = Img + "picture/" + pi.Code + ".jpg" });
            }
            return J(new { code = rows.Count > 0 ? 0 : 1, message = rows.Count.ToString(), data = rows });
        }

        // addfavorite?code=X[&favorite=0 to take the like back][&userCode=DEVICE]: one like per device.
        IResult AddFavorite(P p)
        {
            string c = G(p, "code", "pid", "productCode", "pictureCode", "id");
            var pr = d.Products.FirstOrDefault(x => x.Code == c);
            var pi = pr == null ? d.Pictures.FirstOrDefault(x => x.Code == c) : null;
            if (pr == null && pi == null) return Code("1", "unknown code " + c);
            bool add = G(p, "favorite", "status", "add", "isadd") != "0";
            string dev = G(p, "userCode", "deviceid", "device_id", "user_id");
            if (dev == "") dev = "anonymous";
            if (!deviceFavs.TryGetValue(dev, out var set)) deviceFavs[dev] = set = new HashSet<string>();
            bool changed = add ? set.Add(c) : set.Remove(c);
            int delta = changed ? (add ? 1 : -1) : 0;
            int fav = pr != null ? (pr.Fav = Math.Max(0, pr.Fav + delta)) : (pi.Fav = Math.Max(0, pi.Fav + delta));
            return J(new { code = "0", message = changed ? "ok" : "unchanged", data = new { code = c, favorite = fav.ToString(), isFavorite = set.Contains(c) } });
        }

        IResult Feedback(P p)
        {
            string msg = G(p, "msg", "Suggestion");   // Ui_Start posts Email_Address and Suggestion
            if (msg == "") return Results.Json(new { code = "1", message = "msg required" }, Out, statusCode: 400);
            feedback.Add(msg);
            Console.WriteLine($"[feedback #{feedback.Count}] type={G(p, "type")} contact={G(p, "contact", "Email_Address")} device={G(p, "userCode")}: {msg}");
            return J(new { code = "0", message = "ok", data = new { id = feedback.Count.ToString() } });
        }

        IResult Click(P p)
        {
            string c = G(p, "code", "pid", "productCode", "pictureCode", "id");
            if (!d.Products.Any(x => x.Code == c) && !d.Pictures.Any(x => x.Code == c)) return Code("1", "unknown code " + c);
            clicks[c] = clicks.GetValueOrDefault(c) + 1;
            return J(new { code = "0", message = "ok", data = new { productCode = c, clickNum = clicks[c].ToString() } });
        }

        // ---------- vroom accounts ----------
        // Codes the app branches on (UILogin, UIRegistered). Token refusal: 1007 no token, 1008 unknown
        // token, 1009 token of another user; every caller shows UIReLoginDialog for all three.
        (User, IResult) Auth(P p)
        {
            string t = G(p, "token");
            if (t == "") return (null, Code("1007", "token required, please log in"));
            if (!tokens.TryGetValue(t, out var uid)) return (null, Code("1008", "token invalid or expired, please log in again"));
            string claimed = G(p, "user_id");
            if (claimed != "" && claimed != uid) return (null, Code("1009", "token does not belong to user " + claimed));
            return (d.Users.First(u => u.Id == uid), null);
        }

        IResult Login(P p)
        {
            string name = G(p, "user_name"), pw = G(p, "password");
            if (name == "" || pw == "") return Code("1000", "user_name and password required");
            var u = d.Users.FirstOrDefault(x => x.Name == name);
            if (u == null) return Code("1003", "user does not exist");
            if (u.Password != pw) return Code("1002", "wrong password");
            string token = Convert.ToHexStringLower(RandomNumberGenerator.GetBytes(16));
            tokens[token] = u.Id;
            current.Response.Cookies.Append("session", token);             // the client's session: calls that send no token
            return J(new
            {
                code = "1001", message = "login ok",
                data = new
                {
                    user_id = u.Id, user_name = u.Name, status = "1", user_rank = u.Rank ?? "1",
                    headimg = "Uploads/head/" + u.Id + ".png", token, default_img = "Uploads/head/default.png",
                },
            });
        }

        static bool IsPhone(string s) => s.Length == 11 && s[0] == '1' && s.All(char.IsDigit);

        // send_yzm: 1000 phone already registered (phone_type 1) / not registered (2), 1001 wait the interval,
        // 1002 more than 5 in an hour, 1003 sent (the code goes to this server's stdout), 1004 bad phone.
        IResult SendCode(P p)
        {
            string phone = G(p, "mobile_phone"), kind = G(p, "phone_type") == "2" ? "reset" : "register";
            if (!IsPhone(phone)) return Code("1004", "send failed: not a mobile number");
            bool known = d.Users.Any(u => u.Name == phone);
            if (kind == "register" && known) return Code("1000", "phone already registered");
            if (kind == "reset" && !known) return Code("1000", "phone not registered");
            var now = DateTime.UtcNow;
            if (!sms.TryGetValue(phone, out var s)) sms[phone] = s = new Sms();
            if (s.Code != null && (now - s.Sent).TotalSeconds < smsInterval) return Code("1001", $"retry after {smsInterval} seconds");
            s.History.RemoveAll(t => (now - t).TotalHours >= 1);
            if (s.History.Count >= 5) return Code("1002", "too many codes for this phone, try later");
            s.Code = RandomNumberGenerator.GetInt32(0, 1000000).ToString("D6");
            s.Purpose = kind; s.Sent = now; s.History.Add(now);
            Console.WriteLine($"[SMS] to {phone}: verification code {s.Code} ({kind}, valid 10 minutes)");
            return Code("1003", "code sent");
        }

        // register (reset=false): 1000 empty, 1001 no code sent to this phone, 1002 code not 6 digits, 1003 wrong code,
        //   1004 expired, 1005 passwords differ, 1006 registered, 1007 failed (phone already registered).
        // pwsd_back (reset=true): same 1000..1005, 1006 phone not registered, 1007 password changed, 1008 failed (same password).
        IResult Register(P p, bool reset)
        {
            string phone = G(p, "mobile_phone"), code = G(p, "input_yzm"), pw = G(p, "password"), pw2 = G(p, "re_password");
            if (phone == "" || code == "" || pw == "" || pw2 == "") return Code("1000", "all fields required");
            var user = d.Users.FirstOrDefault(u => u.Name == phone);
            if (reset && user == null) return Code("1006", "phone not registered");
            if (!sms.TryGetValue(phone, out var s) || s.Code == null || s.Purpose != (reset ? "reset" : "register"))
                return Code("1001", "no code was sent to this phone");
            if (code.Length != 6 || !code.All(char.IsDigit)) return Code("1002", "code must be 6 digits");
            if (code != s.Code) return Code("1003", "wrong code");
            if ((DateTime.UtcNow - s.Sent).TotalMinutes > 10) return Code("1004", "code expired");
            if (pw != pw2) return Code("1005", "passwords differ");
            if (!reset)
            {
                if (user != null) return Code("1007", "register failed: phone already registered");
                d.Users.Add(new User { Id = (d.Users.Select(u => Int(u.Id, 0)).DefaultIfEmpty(0).Max() + 1).ToString(), Name = phone, Password = pw, Rank = "1" });
                s.Code = null;
                return Code("1006", "registered");
            }
            if (user.Password == pw) return Code("1008", "failed: new password equals the old one");
            user.Password = pw; s.Code = null;
            foreach (var t in tokens.Where(t => t.Value == user.Id).Select(t => t.Key).ToList()) tokens.Remove(t);   // old sessions end
            return Code("1007", "password changed");
        }

        IResult VroomVersion(P p)   // UIAboutMe: 1000 bad request, 1001 newest, 1002 newer (AppVersionData); token checked when sent
        {
            if (G(p, "token") != "") { var (_, err) = Auth(p); if (err != null) return err; }
            string v = G(p, "version_number");
            if (v == "") return Code("1000", "version_number required");
            var n = Newest();
            return CompareVersion(v, n.Number) >= 0 ? Code("1001", "already the newest version")
                : J(new { code = "1002", message = "new version " + n.Number, data = VersionJson(n) });
        }

        // ---------- vroom houses ----------
        House HouseOf(string id) => d.Houses.FirstOrDefault(h => h.Id == id);
        static object HouseRow(House h) => new
        {
            house_id = h.Id, name = h.Name, area = h.Area, shi_num = h.Rooms[0].ToString(), ting_num = h.Rooms[1].ToString(),
            wei_num = h.Rooms[2].ToString(), chu_num = h.Rooms[3].ToString(), img_house = "Uploads/house/" + h.Id + ".jpg",
        };

        // HouseListData: page is 0-based, page_num rows per page (default 10); 1002 when the page is empty.
        static IResult HouseList(IEnumerable<House> houses, P p)
        {
            var all = houses.Where(h => h != null).ToList();
            int size = Math.Max(1, Int(G(p, "page_num"), 10)), page = Math.Max(0, Int(G(p, "page"), 0));
            var rows = all.Skip(page * size).Take(size).Select(HouseRow).ToList();
            if (rows.Count == 0) return Code("1002", "no data");
            return J(new { code = "1001", message = "ok", data = new { count = rows.Count.ToString(), total_num = all.Count.ToString(), list = rows } });
        }

        IResult VirtualList(P p)   // the public show houses; search_name (part of the name), search_style
        {
            var (_, err) = Auth(p); if (err != null) return err;
            string n = G(p, "search_name", "search"), st = G(p, "search_style");
            return HouseList(d.Houses.Where(h => h.Hot && (n == "" || Has(h.Name, n)) && (st == "" || Has(h.Style, st))), p);
        }

        IResult UserList(P p, Func<User, List<string>> list)
        {
            var (u, err) = Auth(p); if (err != null) return err;
            string n = G(p, "search");
            return HouseList(list(u).Select(HouseOf).Where(h => h != null && (n == "" || Has(h.Name, n))), p);
        }

        IResult UserRemove(P p, Func<User, List<string>> list)   // house_ids: one id or several, comma separated
        {
            var (u, err) = Auth(p); if (err != null) return err;
            var ids = G(p, "house_ids", "house_id").Split(new[] { ',', ' ', ';' }, StringSplitOptions.RemoveEmptyEntries);
            if (ids.Length == 0) return Code("1000", "house_ids required");
            int removed = list(u).RemoveAll(ids.Contains);
            return removed > 0 ? Code("1001", $"removed {removed}") : Code("1002", "nothing to remove");
        }

        IResult CollectList(P p)   // type 1 floor plans, 2 picture sets, 3 decorated houses ("" = all)
        {
            var (u, err) = Auth(p); if (err != null) return err;
            string type = G(p, "type"), n = G(p, "search");
            return HouseList(u.Favs.Where(f => type == "" || f[0] == type).Select(f => HouseOf(f[1]))
                .Where(h => h != null && (n == "" || Has(h.Name, n))), p);
        }

        // collect_add / collect_delete: 1000 missing id, 1001 done, 1002 already in that state, 1003 unknown house.
        IResult Collect(P p, bool add)
        {
            var (u, err) = Auth(p); if (err != null) return err;
            string id = G(p, "id", "house_id"), type = G(p, "type");
            if (id == "") return Code("1000", "id required");
            if (HouseOf(id) == null) return Code("1003", "unknown house " + id);
            if (add)
            {
                if (type == "") type = "1";
                if (u.Favs.Any(f => f[0] == type && f[1] == id)) return Code("1002", "already collected");
                u.Favs.Add(new List<string> { type, id });
                return Code("1001", "collected");
            }
            int n = u.Favs.RemoveAll(f => f[1] == id && (type == "" || f[0] == type));
            return n > 0 ? Code("1001", "removed") : Code("1002", "not collected");
        }

        // house_detail (token) and qrcode/code_house (none; the login's session cookie names the user): 1000 missing house_id, 1001 HouseDetailsJson, 1002 unknown house.
        IResult HouseDetail(P p, bool auth)
        {
            User u = null;
            if (auth) { (u, var err) = Auth(p); if (err != null) return err; }
            else if (current.Request.Cookies.TryGetValue("session", out var s) && tokens.TryGetValue(s, out var uid)) u = d.Users.First(x => x.Id == uid);
            string id = G(p, "house_id", "id");
            if (id == "") return Code("1000", "house_id required");
            var h = HouseOf(id);
            if (h == null) return Code("1002", "no house " + id);
            string scene = "house_" + h.Id;
            var mes = new JsonObject
            {
                ["house_id"] = h.Id, ["name"] = h.Name, ["content"] = h.Content,
                ["asset_android"] = "Uploads/asset_android/" + scene + ".assetBundle", ["asset_ios"] = "Uploads/asset_ios/" + scene + ".assetBundle",
                ["asset_win"] = "Uploads/asset_win/" + scene + ".assetBundle", ["android_name"] = scene, ["ios_name"] = scene, ["win_name"] = scene,
                ["type_name"] = h.Type, ["style"] = h.Style, ["paintdatajson"] = "", ["outline"] = "", ["area"] = h.Area, ["update_time"] = h.Updated,
            };
            // house_json: the furnished design (HouseDesignContent) as a JSON string; bare houses have none.
            var placed = h.Items.Select(c => d.Products.FirstOrDefault(x => x.Code == c)).Where(x => x?.Model != null).ToList();
            string design = placed.Count == 0 ? "" : JsonSerializer.Serialize(new
            {
                housemessage = mes.DeepClone(),
                firstpersondata = new { position = new[] { 0.0, 1.6, 0.0 }, rotation = new[] { 0.0, 0.0, 0.0, 1.0 }, scale = new[] { 1.0, 1.0, 1.0 } },
                productinstancelist = placed.Select((x, i) => new
                {
                    productid = x.Code, datatype = 3, modelname = x.Model,
                    objinstance = new[] { new { name = x.Model + "_0", position = new[] { 1.5 * i - 1.5, 0.0, 2.0 }, rotation = new[] { 0.0, 0.0, 0.0, 1.0 }, scale = new[] { 1.0, 1.0, 1.0 } } },
                }),
                preProductInfoList = Array.Empty<object>(),
            }, Out);
            mes["house_json"] = design;
            return J(new
            {
                code = "1001", message = "ok",
                data = new
                {
                    house_mes = mes,
                    if_collect = u != null && u.Favs.Any(f => f[1] == h.Id) ? "1" : "0",
                    cover = "Uploads/house/" + h.Id + ".jpg",
                    house_img_effect = Enumerable.Range(1, h.Eff).Select(i => new
                    {
                        effect_id = $"{h.Id}{i:D2}", effect_img_big = $"Uploads/effect/{h.Id}_{i}.jpg", effect_img_small = $"Uploads/effect/{h.Id}_{i}_s.jpg",
                    }),
                    house_img_panorama = Enumerable.Range(1, h.Pano).Select(i => new
                    {
                        panoram_id = $"{h.Id}{i:D2}", panorama_img = $"Uploads/panorama/{h.Id}_{i}.jpg", panorama_img_small = $"Uploads/panorama/{h.Id}_{i}_s.jpg",
                    }),
                },
            });
        }

        // ---------- files: images, asset bundles, version files, recognition data ----------
        IResult Files(string path)
        {
            string name = path[(path.LastIndexOf('/') + 1)..], ext = Path.GetExtension(name).ToLowerInvariant(), lower = path.ToLowerInvariant();
            if (d.Missing.Any(m => m.Equals(name, StringComparison.OrdinalIgnoreCase) || lower.EndsWith("/" + m.ToLowerInvariant())))
                return Results.Json(new { code = "404", message = "file missing: " + name }, Out, statusCode: 404);
            switch (ext)
            {
                case ".png": case ".jpg": case ".jpeg": case ".gif": case ".bmp":
                    // Every image request, whatever its name or extension, gets the same 16×16
                    // grey PNG built once at startup, sent as image/png even for .jpg or .gif
                    // paths; the real file host serves each picture's own bytes.
                    return Results.Bytes(Png, "image/png", enableRangeProcessing: true);
                case ".assetbundle": case ".unity3d": case ".bundle":
                    // Stand-in bundle: one line per asset or scene. House scene bundles name one scene.
                    string stem = Path.GetFileNameWithoutExtension(name);
                    bool scene = lower.Contains("/asset_android/") || lower.Contains("/asset_ios/") || lower.Contains("/asset_win/")
                                 || d.Houses.Any(h => "house_" + h.Id == stem);
                    string text = scene ? $"scene: Assets/Scenes/{stem}.unity\n" : $"asset: {stem}\n";
                    return Results.Bytes(Encoding.UTF8.GetBytes(text), "application/octet-stream", enableRangeProcessing: true);
                case ".txt" when lower.Contains("/versionfile/"):
                    return GetConfig(new P { ["os"] = Path.GetFileNameWithoutExtension(name) });
                case ".xml" when lower.Contains("/recodata/"):
                    string target = Path.GetFileNameWithoutExtension(name);
                    return Results.Text($"<?xml version=\"1.0\" encoding=\"UTF-8\"?>\n<QCARConfig><Tracking><ImageTarget name=\"{target}\" size=\"0.15 0.07\" /></Tracking></QCARConfig>\n", "text/xml");
                // The .dat body is one text line naming the file, whereas a recognition dataset
                // .dat that goes with a QCARConfig XML is binary target data.
                case ".dat" when lower.Contains("/recodata/"):
                    return Results.Bytes(Encoding.UTF8.GetBytes("dataset: " + name + "\n"), "application/octet-stream", enableRangeProcessing: true);
            }
            return Results.Json(new { code = "404", message = "not found: " + path }, Out, statusCode: 404);
        }

        // A valid RGB PNG of one colour, built in code.
        static byte[] MakePng(int w, int h, byte r, byte g, byte b)
        {
            var raw = new MemoryStream();
            for (int y = 0; y < h; y++) { raw.WriteByte(0); for (int x = 0; x < w; x++) { raw.WriteByte(r); raw.WriteByte(g); raw.WriteByte(b); } }
            var z = new MemoryStream();
            using (var zs = new ZLibStream(z, CompressionLevel.Optimal, true)) zs.Write(raw.ToArray());
            var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            void Chunk(string type, byte[] data)
            {
                var body = Encoding.ASCII.GetBytes(type).Concat(data).ToArray();
                png.Write(BE(data.Length)); png.Write(body); png.Write(BE((int)Crc(body)));
            }
            Chunk("IHDR", BE(w).Concat(BE(h)).Concat(new byte[] { 8, 2, 0, 0, 0 }).ToArray());
            Chunk("IDAT", z.ToArray());
            Chunk("IEND", Array.Empty<byte>());
            return png.ToArray();
        }
        static byte[] BE(int v) => new[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v };
        static uint Crc(byte[] data)
        {
            uint c = 0xFFFFFFFF;
            foreach (var bt in data) { c ^= bt; for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320 ^ (c >> 1) : c >> 1; }
            return c ^ 0xFFFFFFFF;
        }
    }
}
