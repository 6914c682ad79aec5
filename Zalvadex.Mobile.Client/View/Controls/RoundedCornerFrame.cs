/*
 * Subclasses Frame and declares only an empty constructor, so Frame defaults apply.
 */
using Xamarin.Forms;

namespace Zalvadex.Mobile.Client.View.Controls
{
    public class RoundedCornerFrame : Frame
    {
        public RoundedCornerFrame()
        {
           
        }
    }
}
