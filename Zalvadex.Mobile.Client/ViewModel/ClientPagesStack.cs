/*
 * Tracks navigation as a stack of page types with MainPage at the bottom, and announces the page
 * to show through the CreatePage event. PushPage and PopPage change the stack and then raise the
 * event with the new top. The other two methods raise the event without touching the stack.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using Zalvadex.Mobile.Client.View;
using Zalvadex.Mobile.Control.Resx;

namespace Zalvadex.Mobile.Client.ViewModel
{
    public class ClientPagesStack
    {
        private Stack<Type> _PagesStack = new Stack<Type>();

        public ClientPagesStack()
        {
            this._PagesStack.Push(typeof(View.Order.MainPage));
        }

        /// <summary>
        /// Starts with an empty handler, so raising it never needs a null check.
        /// </summary>
        public event EventHandler<CreatePageEventArgs> CreatePage = (s, a) => { };

        public void PushPage([NotNull] Type newPage)
        {
            this._PagesStack.Push(newPage);
            CreatePage(this, new CreatePageEventArgs(_PagesStack.Peek()));
        }

        public void PopPage()
        {
            // MainPage, at the bottom, is never popped, so going back from it shows it again.
            if (this._PagesStack.Count > 1)
                this._PagesStack.Pop();
            CreatePage(this, new CreatePageEventArgs(_PagesStack.Peek()));
        }

        /// <summary>
        /// The page shown here is not recorded, so a later PopPage or GoBackWithoutPop returns to
        /// whatever page is on top now.
        /// </summary>
        public void CreatePageWithoutPushing(Type newPage)
        {
            CreatePage(this, new CreatePageEventArgs(newPage));
        }

        public void GoBackWithoutPop()
        {
            CreatePage(this, new CreatePageEventArgs(_PagesStack.Peek()));
        }
    }

    public class CreatePageEventArgs
    {
        public CreatePageEventArgs(Type pageType)
        {
            PageType = pageType;
        }

        public Type PageType { get; private set; }
    }
}
