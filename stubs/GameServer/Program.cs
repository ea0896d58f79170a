// Stands in for the game's server: users kept in memory, seeded from users.json beside it, served on the loopback
// URL given as the first argument. Each request is a form POST; each answer is JSON, with "error" when refused.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json.Nodes;
using System.Web;

string url = args.Length > 0 ? args[0] : "http://127.0.0.1:8765/";
JsonObject seed = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "users.json"))).AsObject();
JsonArray users = seed["users"].AsArray(), transfers = seed["transfers"].AsArray();
Dictionary<string, JsonObject> sessions = new Dictionary<string, JsonObject>();
Random random = new Random();
// A win is the bet times one of these; past 10 times it is "big", past 25 "mega".
int[] multiples = { 0, 0, 0, 0, 0, 1, 1, 2, 3, 5, 10, 30 };
string[] symbols = { "A", "K", "Q", "J", "S", "W" };

HttpListener listener = new HttpListener();
listener.Prefixes.Add(url);
listener.Start();
Console.WriteLine("listening on " + url);
while (true)
{
    HttpListenerContext context = listener.GetContext();
    string body = new StreamReader(context.Request.InputStream).ReadToEnd();
    NameValueCollection form = HttpUtility.ParseQueryString(body);
    string path = context.Request.Url.AbsolutePath.Substring(new Uri(url).AbsolutePath.Length);
    Console.WriteLine(path + " " + HttpUtility.UrlDecode(body));
    JsonObject me = form["session"] != null && sessions.TryGetValue(form["session"], out JsonObject found) ? found : null;
    JsonObject answer;
    try { answer = path == "login" ? Login(form) : me == null ? Error("not_logged_in") : Handle(path, form, me); }
    catch (Exception e) { answer = Error(e.Message); }
    context.Response.OutputStream.Write(Encoding.UTF8.GetBytes(answer.ToJsonString()));
    context.Response.Close();
}

JsonObject Error(string error) => new JsonObject { ["error"] = error };

JsonObject Account(JsonObject me) => new JsonObject { ["account"] = me.DeepClone() };

JsonObject Find(string id) => users.Select(u => u.AsObject()).FirstOrDefault(u => u["id"].ToString() == id);

JsonObject Login(NameValueCollection form)
{
    JsonObject me = users.Select(u => u.AsObject()).FirstOrDefault(u => (string)u["device_id"] == form["device_id"]);
    if (me == null)
    {
        me = seed["new_user"].DeepClone().AsObject();
        me["id"] = users.Max(u => (int)u["id"]) + 1;
        me["nickname"] = "Player " + me["id"];
        me["device_id"] = form["device_id"];
        users.Add(me);
    }
    me["locale"] = form["locale"] ?? (string)me["locale"];
    string session = Guid.NewGuid().ToString();
    sessions[session] = me;
    JsonObject answer = Account(me);
    answer["session"] = session;
    answer["settings"] = seed["settings"].DeepClone();
    return answer;
}

JsonObject Handle(string path, NameValueCollection form, JsonObject me)
{
    switch (path)
    {
        case "account":
            foreach (string key in new[] { "nickname", "slogan", "avatar", "locale" })
                if (form[key] != null) me[key] = form[key];
            return Account(me);
        case "bind":
            if (form["type"] == "email" && (string.IsNullOrEmpty(form["email"]) || string.IsNullOrEmpty(form["password"]))) return Error("invalid_email");
            me["account_type"] = form["type"];
            if (form["type"] == "email") me["email"] = form["email"];
            else me[form["type"] + "_id"] = form["token"];
            return Account(me);
        case "logout":
            sessions.Remove(form["session"]);
            return new JsonObject();
        case "users":
            JsonObject user = Find(form["id"]);
            return user == null ? Error("user_not_found") : new JsonObject { ["user"] = user.DeepClone() };
        case "messages":
            return new JsonObject();
        case "ranks":
            return new JsonObject { ["ranks"] = new JsonArray(users.OrderByDescending(u => (long)u["coin"]).Take(10).Select(u => u.DeepClone()).ToArray()) };
        case "transfer":
            JsonObject receiver = Find(form["receiver"]);
            long amount = long.TryParse(form["amount"], out long parsed) ? parsed : 0;
            if (receiver == null) return Error("user_not_found");
            if (amount <= 0 || amount > (long)me["coin"]) return Error("not_enough_coin");
            me["coin"] = (long)me["coin"] - amount;
            transfers.Add(new JsonObject { ["id"] = transfers.Max(t => (int)t["id"]) + 1, ["from"] = me["id"].DeepClone(), ["to"] = receiver["id"].DeepClone(), ["amount"] = amount, ["collected"] = false });
            return Account(me);
        case "transfer/receive":
            JsonNode transfer = transfers.FirstOrDefault(t => t["id"].ToString() == form["id"] && !(bool)t["collected"]);
            if (transfer == null) return Error("transfer_not_found");
            transfer["collected"] = true;
            me["coin"] = (long)me["coin"] + (long)transfer["amount"];
            return Account(me);
        case "purchase":
            JsonNode item = seed["settings"]["store"].AsArray().FirstOrDefault(i => (string)i["id"] == form["item"]);
            if (item == null) return Error("item_not_found");
            string balance = (string)item["kind"] == "gem" ? "gems" : "coin";
            me[balance] = (long)me[balance] + (long)item["amount"];
            return Account(me);
        case "spin":
            return Spin(long.Parse(form["bet"]), form["feature"] ?? "", me);
        default:
            return Error("unknown_request");
    }
}

JsonObject Spin(long bet, string feature, JsonObject me)
{
    bool freeSpin = (int)me["free_spins"] > 0;
    if (!freeSpin && bet > (long)me["coin"]) return Error("not_enough_coin");
    int multiple = feature == "big" ? 10 : feature == "mega" ? 30 : multiples[random.Next(multiples.Length)];
    long win = bet * multiple;
    me["coin"] = (long)me["coin"] - (freeSpin ? 0 : bet) + win;
    JsonArray events = new JsonArray(new JsonObject { ["type"] = "score", ["win"] = win, ["win_type"] = multiple >= 25 ? "mega" : multiple >= 10 ? "big" : "normal" });
    if (freeSpin)
    {
        me["free_spin_win"] = (long)me["free_spin_win"] + win;
        me["free_spins"] = (int)me["free_spins"] - 1;
        if ((int)me["free_spins"] == 0) events.Add(new JsonObject { ["type"] = "free_spin_end", ["total_win"] = (long)me["free_spin_win"] });
    }
    switch (feature)
    {
        case "free_spin":
            me["free_spins"] = 5;
            me["free_spin_win"] = 0L;
            events.Add(new JsonObject { ["type"] = "free_spin_begin", ["times"] = 5, ["scatters"] = new JsonArray(new JsonArray(0, 0), new JsonArray(2, 1), new JsonArray(4, 2)) });
            break;
        case "bonus_game":
            me["coin"] = (long)me["coin"] + bet * 5;
            events.Add(new JsonObject { ["type"] = "bonus_game", ["win"] = bet * 5 });
            break;
        case "mission_complete":
        case "ad":
            events.Add(new JsonObject { ["type"] = feature });
            break;
        case "webpage":
            events.Add(new JsonObject { ["type"] = "webpage", ["url"] = "news.html", ["size"] = "L", ["title"] = "news", ["canClose"] = true });
            break;
    }
    JsonObject answer = Account(me);
    answer["events"] = events;
    answer["reels"] = new JsonArray(Enumerable.Range(0, 5).Select(r => (JsonNode)new JsonArray(Enumerable.Range(0, 3).Select(c => (JsonNode)symbols[random.Next(symbols.Length)]).ToArray())).ToArray());
    return answer;
}
