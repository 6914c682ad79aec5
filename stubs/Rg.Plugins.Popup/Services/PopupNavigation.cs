// Stands in for Rg.Plugins.Popup's PopupNavigation (the library is not served): keeps the stack of
// shown popups; a pushed page gets Appearing, a popped one Disappearing, as on a device. The screen
// (the device emulator) shows the top of PopupStack.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Pages;

namespace Rg.Plugins.Popup.Services
{
    public static class PopupNavigation
    {
        private static readonly List<PopupPage> Stack = new List<PopupPage>();

        /// <summary>The shown popups, bottom first (a copy).</summary>
        public static IReadOnlyList<PopupPage> PopupStack => Stack.ToArray();

        public static Task PushAsync(PopupPage page, bool animate = true)
        {
            Stack.Add(page);
            page.SendAppearing();
            return Task.CompletedTask;
        }

        public static Task PopAsync(bool animate = true)
        {
            if (Stack.Count == 0)
                throw new InvalidOperationException("PopupStack is empty");
            var page = Stack[Stack.Count - 1];
            Stack.RemoveAt(Stack.Count - 1);
            page.SendDisappearing();
            return Task.CompletedTask;
        }
    }
}
