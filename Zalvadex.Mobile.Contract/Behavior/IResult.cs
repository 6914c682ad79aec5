namespace Zalvadex.Mobile.Contract.Behavior
{
    /// <summary>
    /// The result part of a server response envelope.
    /// </summary>
    public interface IResult
    {
    }
}
