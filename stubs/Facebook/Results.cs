// Stand-in for the Facebook SDK's result types (Facebook.Unity.IResult and kin, FacebookDelegate).
namespace Facebook.Unity
{
    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public delegate void InitDelegate();

    public interface IResult
    {
        string Error { get; }
        bool Cancelled { get; }
        string RawResult { get; }
    }

    public interface ILoginResult : IResult
    {
        AccessToken AccessToken { get; }
    }

    public interface IAccessTokenRefreshResult : IResult
    {
    }

    /// <summary>
    /// The SDK's IShareResult exposes PostId; this one does not.
    /// </summary>
    public interface IShareResult : IResult
    {
    }

    internal class Result : ILoginResult, IAccessTokenRefreshResult, IShareResult
    {
        public string Error { get; set; }
        public bool Cancelled { get; set; }
        public string RawResult { get; set; }
        public AccessToken AccessToken { get; set; }
        public string PostId { get; set; }
    }
}
