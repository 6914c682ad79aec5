/*
 * Three modes for the bottom-border entry: Edit, Read and Lock.
 */
namespace Zalvadex.Mobile.Client.View.Controls.BottomBorderEntry
{
    public enum EntryMode
    {
        Edit,
        Read,
        Lock,
    }
}
