// Stands in for an Android phone, its screen and its user: launches the app's MainLauncher activity
// on the single UI thread, reads one command a line from standard input, waits until the app is idle
// and prints the screen: one numbered line per visible element (see design.md "The device").
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using Android.App;
using Android.Content;
using Android.Graphics;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;
using Page = Xamarin.Forms.Page;
using FormsApplication = Xamarin.Forms.Application;

static class Phone
{
    static readonly object subscriber = new object();
    static readonly List<string> lines = new List<string>();
    static readonly Dictionary<int, Action> taps = new Dictionary<int, Action>();
    static readonly Dictionary<int, Action<string>> types = new Dictionary<int, Action<string>>();
    static readonly Dictionary<VisualElement, IVisualElementRenderer> renderers = new Dictionary<VisualElement, IVisualElementRenderer>();
    /// <summary>
    /// A cell goes in here once and is never removed, so each cell raises appearing at most once in
    /// the whole run, while on a device it does so again each time it scrolls back into view.
    /// </summary>
    static readonly HashSet<Cell> appeared = new HashSet<Cell>();
    static AlertArguments alert;
    static bool newlyAppeared;

    static NotificationManager Notifications => (NotificationManager)Android.App.Application.Context.GetSystemService(Context.NotificationService);

    static void Main()
    {
        Console.OutputEncoding = System.Text.Encoding.UTF8;
        MessagingCenter.Subscribe<Page, AlertArguments>(subscriber, Page.AlertSignalName, (page, args) =>
        {
            alert = args;
            Interlocked.Increment(ref MainThread.UserWaits);
        });
        Run(() => ActivitySystem.Launch(typeof(Zalvadex.Mobile.Client.Droid.SplashActivity).Assembly));
        Screen();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Console.WriteLine("> " + line);
            var words = line.Trim().Split(' ', 4, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) continue;
            if (words[0] == "quit") break;
            if (words[0] == "notifications") { ListNotifications(); continue; }
            Run(() => Command(words));
            Screen();
        }
    }

    static void Run(Action action)
    {
        try { MainThread.Run(action); }
        catch (Exception e) { Console.WriteLine("! " + e.GetBaseException().GetType().Name + ": " + e.GetBaseException().Message); }
    }

    static int Number(string[] words) => words.Length > 1 && int.TryParse(words[1], out var n) ? n : -1;

    static void Command(string[] words)
    {
        var n = Number(words);
        switch (words[0])
        {
            case "tap":
                if (taps.TryGetValue(n, out var tap)) tap(); else Console.WriteLine("! nothing to tap at " + n);
                break;
            case "type":
                if (types.TryGetValue(n, out var type)) type(string.Join(" ", words.Skip(2))); else Console.WriteLine("! nothing to type in at " + n);
                break;
            case "back":
                // While an alert is shown, back answers it with false, the same result as its
                // cancel button.
                if (alert != null) Answer(false); else ActivitySystem.Back();
                break;
            case "menu":
                if (FormsApplication.Current?.MainPage is MasterDetailPage md) md.IsPresented = !md.IsPresented;
                break;
            case "push":
                if (words.Length < 4) { Console.WriteLine("! push TYPE TITLE DATA"); break; }
                Android.App.Application.Context.SendBroadcast(new Intent(Gcm.Client.Constants.INTENT_FROM_GCM_MESSAGE)
                    .PutExtra("type", words[1]).PutExtra("title", words[2]).PutExtra("data", words[3]));
                break;
            case "open":
                var posted = Notifications.GetActiveNotifications();
                if (n < 1 || n > posted.Length) { Console.WriteLine("! no notification " + n); break; }
                var notification = posted[n - 1];
                notification.Notification.ContentIntent.Send();
                if (notification.Notification.Flags.HasFlag(NotificationFlags.AutoCancel)) Notifications.Cancel(notification.Id);
                break;
            case "sleep": ActivitySystem.Sleep(); break;
            case "resume":
                if (ActivitySystem.Top == null) ActivitySystem.Launch(typeof(Zalvadex.Mobile.Client.Droid.SplashActivity).Assembly);
                else ActivitySystem.Wake();
                break;
            case "screen": break;
            default: Console.WriteLine("! commands: tap N, type N text, back, menu, push TYPE TITLE DATA, notifications, open N, sleep, resume, screen, quit"); break;
        }
    }

    static void Answer(bool accept)
    {
        var args = alert;
        alert = null;
        Interlocked.Decrement(ref MainThread.UserWaits);
        args.SetResult(accept);
    }

    static void ListNotifications()
    {
        var posted = Notifications.GetActiveNotifications();
        Console.WriteLine("== Notifications ==");
        for (int i = 0; i < posted.Length; i++)
            Console.WriteLine($"{i + 1}. {posted[i].Notification.Extras.GetString(Notification.ExtraTitle)} | {posted[i].Notification.Extras.GetString(Notification.ExtraText)}");
    }

    /// <summary>Renders until no list item newly appears (a newly shown item may load more), then prints.</summary>
    static void Screen()
    {
        for (int i = 0; i < 5; i++)
        {
            newlyAppeared = false;
            Run(Render);
            if (!newlyAppeared) break;
        }
        foreach (var line in lines) Console.WriteLine(line);
        Console.Out.Flush();
    }

    static void Add(string text, Action tap = null, Action<string> type = null)
    {
        int n = lines.Count(l => char.IsDigit(l[0])) + 1;
        lines.Add($"{n}. {text}");
        if (tap != null) taps[n] = tap;
        if (type != null) types[n] = type;
    }

    static void Render()
    {
        lines.Clear(); taps.Clear(); types.Clear();
        var main = FormsApplication.Current?.MainPage;
        if (ActivitySystem.Top == null || main == null) { lines.Add("== (no app on screen) =="); return; }
        var popup = PopupNavigation.PopupStack.LastOrDefault();
        if (popup != null) { Show(popup, "popup"); return; }
        if (alert != null)
        {
            var args = alert;
            lines.Add("== Alert: " + args.Title + " ==");
            if (!string.IsNullOrEmpty(args.Message)) Add(args.Message);
            if (args.Accept != null) Add("[" + args.Accept + "]", () => Answer(true));
            if (args.Cancel != null) Add("[" + args.Cancel + "]", () => Answer(false));
            return;
        }
        var page = main;
        while (true)
        {
            Attach(page);
            if (page is MasterDetailPage md)
                page = md.IsPresented ? md.Master : md.Detail;
            else if (page is NavigationPage nav)
                page = nav.CurrentPage;
            else break;
        }
        Show(page, main is MasterDetailPage md2 ? md2.GetType().Name + (md2.IsPresented ? ", menu open" : "") : null);
    }

    static void Show(Page page, string note)
    {
        lines.Add($"== {page.GetType().Name}{(string.IsNullOrEmpty(page.Title) ? "" : ": " + page.Title)}{(note == null ? "" : " (in " + note + ")")} ==");
        Walk(page);
    }

    /// <summary>Creates the registered renderer of a shown element once, then lays it out and draws it.</summary>
    static void Attach(VisualElement element)
    {
        try
        {
            if (!renderers.TryGetValue(element, out var renderer))
            {
                renderer = Platform.CreateRendererWithContext(element, Forms.Context);
                renderers[element] = renderer;
            }
            if (renderer == null) return;
            var context = renderer.View.Context ?? Forms.Context;
            // An element not yet sized gets 360 by 48 dp, turned into pixels with the context's
            // density, in place of a measured size; for example Width 0 and Height 100 lay out at
            // ToPixels(360) by ToPixels(100).
            int width = (int)context.ToPixels(element.Width > 0 ? element.Width : 360), height = (int)context.ToPixels(element.Height > 0 ? element.Height : 48);
            renderer.View.Layout(0, 0, width, height);
            renderer.View.Draw(new Canvas(width, height));
        }
        catch (Exception e)
        {
            lines.Add($"! renderer of {element.GetType().Name}: {e.GetBaseException().Message}");
        }
    }

    static void Walk(Element element)
    {
        if (element is VisualElement visual)
        {
            if (!visual.IsVisible) return;
            Attach(visual);
        }
        if (element is View view && Describe(view)) return;
        if (element is ListView list) { ShowList(list); return; }
        foreach (var child in element.LogicalChildren.ToList()) Walk(child);
    }

    static string Clean(string text) => text == null ? "" : Regex.Replace(text, @"\s+", " ").Trim();

    /// <summary>Adds the line of a leaf element (true), or of a tappable container before its children (false).</summary>
    static bool Describe(View view)
    {
        switch (view)
        {
            case Label label:
                var text = Clean(label.FormattedText?.ToString() ?? label.Text);
                if (text.Length > 0) Add((TapOf(view) == null ? "" : "[tap] ") + text, TapOf(view));
                return true;
            case Entry entry:
                // Typing replaces the whole text at once and raises Completed straight away,
                // whereas on a device text arrives key by key and Completed only when the user
                // finishes with the return key.
                Add($"[entry {entry.Placeholder}] {(entry.IsPassword ? new string('*', entry.Text?.Length ?? 0) : entry.Text)}{(entry.IsEnabled ? "" : " (disabled)")}",
                    null, t => { entry.Text = t; entry.SendCompleted(); });
                return true;
            case Button button:
                Add($"[button {Clean(button.Text)}]{(button.IsEnabled ? "" : " (disabled)")}", () => { if (button.IsEnabled) button.SendClicked(); });
                return true;
            case Switch toggle:
                Add($"[switch {(toggle.IsToggled ? "on" : "off")}]", () => toggle.IsToggled = !toggle.IsToggled);
                return true;
            case Image image:
                var source = image.Source is FileImageSource file ? file.File : image.Source?.GetType().Name;
                if (source != null) Add($"[image {source}]", TapOf(view));
                return true;
            case WebView web:
                var html = (web.Source as HtmlWebViewSource)?.Html;
                var plain = Clean(System.Net.WebUtility.HtmlDecode(Regex.Replace(html ?? "", "<[^>]+>", " ")));
                Add("[web] " + (plain.Length > 300 ? plain.Substring(0, 300) + "…" : plain));
                return true;
            case ActivityIndicator busy:
                if (busy.IsRunning) Add("[loading]");
                return true;
            case Zalvadex.Mobile.Client.View.Controls.RatingView rating:
                Add($"[rating {rating.Value}]");
                return true;
        }
        var tapAction = TapOf(view);
        if (tapAction != null) Add($"[tap {view.GetType().Name}]", tapAction);
        return false;
    }

    static Action TapOf(View view)
    {
        var tap = view.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault();
        return tap == null ? null : () => tap.SendTapped(view);
    }

    static void ShowList(ListView list)
    {
        var items = list.TemplatedItems;
        if (list.IsGroupingEnabled)
        {
            for (int g = 0; g < items.Count; g++)
            {
                var group = ((ITemplatedItemsList<Cell>)items).GetGroup(g);
                ShowCell(list, group.HeaderContent, null);
                for (int i = 0; i < group.Count; i++)
                {
                    int gi = g, ii = i;
                    ShowCell(list, group[i], () => list.NotifyRowTapped(gi, ii, group[ii]));
                }
            }
        }
        else
            for (int i = 0; i < items.Count; i++)
            {
                int ii = i;
                ShowCell(list, items[i], () => list.NotifyRowTapped(ii, items[ii]));
            }
    }

    static void ShowCell(ListView list, Cell cell, Action select)
    {
        if (cell == null) return;
        // Every row counts as appearing the first time it is rendered, whether or not it would fit
        // on a screen, while group headers, which have no select action, never do.
        if (select != null && appeared.Add(cell)) { list.SendCellAppearing(cell); newlyAppeared = true; }
        int first = lines.Count;
        Walk(((ViewCell)cell).View);
        if (select == null) return;
        // The row's first line takes the selection as its tap, so "7. Order 15" becomes "7. [item]
        // Order 15". A row that shows nothing, or whose first line already taps something, gets
        // its own "[item]" line instead.
        if (lines.Count > first && int.TryParse(lines[first].Split('.')[0], out var n) && !taps.ContainsKey(n))
        {
            lines[first] = $"{n}. [item] {lines[first].Substring(n.ToString().Length + 2)}";
            taps[n] = select;
        }
        else Add("[item]", select);
    }
}
