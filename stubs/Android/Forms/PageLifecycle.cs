// Stands in for what Xamarin.Forms.Platform.Android's page renderers do when pages are attached to
// and detached from the window: after each piece of UI-thread work, the pages now on screen (the
// main page, a master-detail's master and detail, a navigation page's current page) get Appearing
// and IsPlatformEnabled, the ones gone get Disappearing.
using System.Collections.Generic;
using System.Linq;

namespace Xamarin.Forms
{
    static class PageLifecycle
    {
        static List<Page> shown = new List<Page>();

        static IEnumerable<Page> OnScreen(Page page)
        {
            if (page == null) yield break;
            yield return page;
            var inner = page is MasterDetailPage md ? OnScreen(md.Master).Concat(OnScreen(md.Detail))
                : page is NavigationPage nav ? OnScreen(nav.CurrentPage)
                : Enumerable.Empty<Page>();
            foreach (var p in inner) yield return p;
        }

        public static void Sync()
        {
            var now = OnScreen(Application.Current?.MainPage).ToList();
            foreach (var page in Enumerable.Reverse(shown).Except(now).ToList())
                page.SendDisappearing();
            var appearing = now.Except(shown).ToList();
            shown = now;
            foreach (var page in appearing)
            {
                page.IsPlatformEnabled = true;
                page.SendAppearing();
            }
        }
    }
}
