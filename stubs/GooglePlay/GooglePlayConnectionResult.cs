// Stand-in for the Google Play plug-in: the result of a connection attempt.
public enum GP_ConnectionResultCode
{
    SUCCESS,
    SERVICE_MISSING,
    NETWORK_ERROR,
    SIGN_IN_REQUIRED,
    CANCELED,
}

public class GooglePlayConnectionResult
{
    public GP_ConnectionResultCode code;

    public bool IsSuccess => code == GP_ConnectionResultCode.SUCCESS;
}
