/*
 * Outcome wrapper whose success flag is fixed at construction, with settable status code and
 * message; the generic subclass adds a Data payload for calls that return a value.
 */
namespace PelriBex.OTA.Base
{
    public class Result
    {
        public int Code { get; set; }

        public bool IsSuccess { get; private set; }

        public string Message { get; set; }

        public Result(bool success)
        {
            this.IsSuccess = success;
        }
        public static Result SuccessResult()
        {
            return new Result(true);
        }
    }

    public class Result<T> : Result
    {
        public T Data { get; set; }

        public Result(bool success) : base(success)
        {

        }
    }
}
