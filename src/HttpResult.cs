/*
 * What a parsed web reply gives its caller: whether it succeeded, and its object (the reply's
 * body, a typed result such as a room list, or the error text to show).
 */
public class HttpResult
{
    public enum ResultType
    {
        Sucess,
        /// <summary>The server answered with an error; resultObject is its text.</summary>
        Failed,
        /// <summary>No usable answer (network error or not the expected form); resultObject is a text.</summary>
        ConnectError
    }

    public ResultType resultType;
    public object resultObject;

    public HttpResult(ResultType resultType, object resultObject)
    {
        this.resultType = resultType;
        this.resultObject = resultObject;
    }
}
