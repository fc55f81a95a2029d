// Stand-in for the PlayFab SDK's PlayFab.PlayFabError.
namespace PlayFab
{
    public class PlayFabError
    {
        public string Error;
        public string ErrorMessage;

        public string GenerateErrorReport()
        {
            return Error + ": " + ErrorMessage;
        }
    }
}
