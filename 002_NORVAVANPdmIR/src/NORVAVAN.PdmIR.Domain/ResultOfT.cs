/*
 * Adds a Data payload to Result for calls that return a value.
 */
namespace NORVAVAN.PdmIR.Domain
{
    public class Result<T> : Result
    {
        public T Data { get; set; }

        public Result(bool success)
            : base(success)
        {

        }
    }

}
