/*
 * Keeps the page's last HTML and the name-value pairs a browser would submit from it. Read
 * rebuilds both from every HTML reply, so state passes from one post to the next only through
 * Fields, which tests edit directly or with Tick.
 */
using System.Net;
using System.Text.RegularExpressions;

namespace MarkMod.Tests;

// The report page as a browser sees it: opened with a GET, then posted back with its form's fields.
sealed class CamPage {
    public const string Prefix = "ctl00$MainContent$";
    const string Url = "http://127.0.0.1:8080/MarkMod/IndividualStudentCamReport.aspx";
    static readonly HttpClient Client = new();

    public string Html { get; private set; }
    public Dictionary<string, string> Fields { get; } = new();

    public static async Task<CamPage> Open() {
        var page = new CamPage();
        page.Read(await Client.GetStringAsync(Url));
        return page;
    }

    // Posts the form back as the auto-postback control named, or as a click on the button named.
    public async Task<HttpResponseMessage> Post(string control, bool click = false) {
        // ASP.NET raises the change event of the control named in __EVENTTARGET; for a click that
        // target is empty, and the button's own name in the form marks it as pressed.
        var form = new Dictionary<string, string>(Fields) { ["__EVENTTARGET"] = click ? "" : Prefix + control };
        if (click) {
            form[Prefix + control] = "";
        }
        HttpResponseMessage response = await Client.PostAsync(Url, new FormUrlEncodedContent(form));
        // A reply that is not HTML, such as the .xls download, leaves Html and Fields as they
        // were.
        if (response.Content.Headers.ContentType.MediaType == "text/html") {
            Read(await response.Content.ReadAsStringAsync());
        }
        return response;
    }

    public void Tick(string checkBox, bool ticked) {
        if (ticked) {
            Fields[Prefix + checkBox] = "on";
        } else {
            Fields.Remove(Prefix + checkBox);
        }
    }

    public string[] Options(string list) {
        string select = Regex.Match(Html, "<select name=\"" + Regex.Escape(Prefix + list) + "\".*?</select>", RegexOptions.Singleline).Value;
        return Regex.Matches(select, ">([^<]*)</option>").Select(option => WebUtility.HtmlDecode(option.Groups[1].Value)).ToArray();
    }

    void Read(string html) {
        Html = html;
        Fields.Clear();
        foreach (Match input in Regex.Matches(html, "<input [^>]*>")) {
            string type = Attribute(input.Value, "type");
            // Submit buttons are never kept, so only the button that Post adds is sent; && binds
            // tighter than ||, so the checked test applies only to checkboxes.
            if (type == "hidden" || type == "text" || type == "checkbox" && Attribute(input.Value, "checked") != null) {
                Fields[Attribute(input.Value, "name")] = Attribute(input.Value, "value") ?? (type == "checkbox" ? "on" : "");
            }
        }
        foreach (Match select in Regex.Matches(html, "<select name=\"([^\"]*)\".*?</select>", RegexOptions.Singleline)) {
            Match[] options = Regex.Matches(select.Value, "<option[^>]*>").ToArray();
            // As in a browser, a list with no selected option posts its first one, and an empty
            // list posts nothing.
            Match chosen = options.FirstOrDefault(option => Attribute(option.Value, "selected") != null) ?? options.FirstOrDefault();
            if (chosen != null) {
                Fields[select.Groups[1].Value] = Attribute(chosen.Value, "value");
            }
        }
    }

    static string Attribute(string tag, string name) {
        Match match = Regex.Match(tag, " " + name + "=\"([^\"]*)\"");
        return match.Success ? WebUtility.HtmlDecode(match.Groups[1].Value) : null;
    }
}
