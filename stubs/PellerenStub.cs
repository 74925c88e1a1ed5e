// Stand-in for the exchange-availability web API that PellerenService calls, which cannot be
// reached here. It answers the phone, exchange-code and geo-range lookups from the made-up
// exchanges in exchanges.xml, behind basic credentials. Not the real service.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using System.Xml.Linq;

public class PellerenStub
{
    readonly HttpListener listener = new HttpListener();
    readonly string user, password;
    readonly List<XElement> data = XDocument.Load(Path.Combine(AppContext.BaseDirectory, "exchanges.xml")).Root.Elements("exchange").ToList();

    public PellerenStub(int port, string user, string password)
    {
        this.user = user;
        this.password = password;
        listener.Prefixes.Add($"http://127.0.0.1:{port}/");
        listener.AuthenticationSchemes = AuthenticationSchemes.Basic;
    }

    public static void Main(string[] args)
    {
        new PellerenStub(int.Parse(args[0]), args[1], args[2]).Start();
        Console.WriteLine($"http://127.0.0.1:{args[0]}");
        Thread.Sleep(Timeout.Infinite);
    }

    public void Start()
    {
        listener.Start();
        Task.Run(async () =>
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try { context = await listener.GetContextAsync(); }
                catch (Exception) { return; } // Stop() ends the wait
                Answer(context);
            }
        });
    }

    public void Stop() => listener.Close();

    void Answer(HttpListenerContext context)
    {
        var identity = (HttpListenerBasicIdentity)context.User.Identity;
        var form = HttpUtility.ParseQueryString(new StreamReader(context.Request.InputStream).ReadToEnd());
        string[] path = context.Request.Url.AbsolutePath.Split('/');
        string route = path.Length == 4 ? path[1] + "/" + path[2] : null;
        string items = route != null ? Uri.UnescapeDataString(path[3]) : null;
        var response = context.Response;
        IEnumerable<XElement> found = null;
        if (identity.Name != user || identity.Password != password)
            response.StatusCode = 401;
        else if (form["output_format"] != "xml" || form["version"] is not (null or "2011.203" or "2011.322"))
            response.StatusCode = 400;
        else if (route == "availability/phone")
            found = items.Split(',').Select(FindPhone).ToList();
        else if (route == "availability/exchange")
            found = items.Split(',').Select(FindCode).ToList();
        else if (route == "search/geo-range")
            found = FindInRange(items);
        else
            response.StatusCode = 404;
        if (found != null)
        {
            byte[] body = Encoding.UTF8.GetBytes(new XElement("exchanges", found).ToString());
            response.ContentType = "text/xml; charset=utf-8";
            response.OutputStream.Write(body, 0, body.Length);
        }
        response.Close();
    }

    XElement FindPhone(string number)
    {
        if (!Regex.IsMatch(number, @"^\d{10}$"))
            return Error(number, 3, "Phone number must be 10 digits");
        XElement exact = data.FirstOrDefault(e => e.Element("exact_phone_match_list").Value.Split(',').Contains(number));
        if (exact != null)
            return Found(exact, number, 1);
        XElement byPrefix = data
            .SelectMany(e => e.Elements("prefix").Where(p => number.StartsWith(p.Value)).Select(p => (e, p.Value.Length)))
            .OrderByDescending(m => m.Length).Select(m => m.e).FirstOrDefault();
        return byPrefix != null ? Found(byPrefix, number, 0) : Error(number, 1, "No exchange serves this number");
    }

    XElement FindCode(string code)
    {
        if (!Regex.IsMatch(code, "^[A-Za-z0-9]+$"))
            return Error(code, 4, "Exchange code must be letters and digits");
        XElement exchange = data.FirstOrDefault(e => e.Element("code").Value == code);
        return exchange != null ? Found(exchange, code, null) : Error(code, 1, "No exchange has this code");
    }

    IEnumerable<XElement> FindInRange(string range)
    {
        double[] box = range.Split(',').Select(v => double.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out double d) ? d : double.NaN).ToArray();
        if (box.Length != 4 || box.Any(double.IsNaN))
            return new[] { Error(range, 5, "Range must be four numbers") };
        // neLng, neLat, swLng, swLat
        return data.Where(e => e.Element("location") is XElement l
                && (double)l.Element("longitude") <= box[0] && (double)l.Element("latitude") <= box[1]
                && (double)l.Element("longitude") >= box[2] && (double)l.Element("latitude") >= box[3])
            .Select(e => Found(e, range, null)).ToList();
    }

    XElement Found(XElement exchange, string queryMatch, int? exactPhoneMatch)
    {
        string code = exchange.Element("code").Value, parent = exchange.Element("parent_code").Value;
        bool located = exchange.Element("location") != null;
        XElement reply = Nested(exchange);
        reply.Add(new XElement("querymatch", queryMatch),
            exactPhoneMatch == null ? null : new XElement("exact_phone_match", exactPhoneMatch),
            new XElement("errorcode", located ? 0 : 2),
            new XElement("message", located ? "Found" : "Found, location unknown"),
            new XElement("child_exchanges", data.Where(e => e.Element("parent_code").Value == code).Select(Nested)),
            new XElement("grouped_exchanges", data.Where(e => e != exchange && e.Element("parent_code").Value == parent).Select(Nested)));
        return reply;
    }

    static XElement Nested(XElement exchange) => new XElement("exchange", exchange.Elements().Where(e => e.Name != "prefix"));

    static XElement Error(string queryMatch, int errorCode, string message) =>
        new XElement("exchange", new XElement("querymatch", queryMatch), new XElement("errorcode", errorCode), new XElement("message", message));
}
