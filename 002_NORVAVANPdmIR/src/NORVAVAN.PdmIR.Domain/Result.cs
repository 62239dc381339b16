/*
 * Outcome of a domain call. The success flag is fixed at construction, while the code and message
 * are set by the caller.
 */
namespace NORVAVAN.PdmIR.Domain
{
    public class Result
    {
        public int Code { get; set; }

        public bool IsSuccess { get; private set; }

        public string Message { get; set; }

        public Result(bool success)
        {
            IsSuccess = success;
        }

        public static Result SuccessResult()
        {
            return new Result(true);
        }
    }
}
