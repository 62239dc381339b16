/*
 * Outcome of an application-service call: a success flag fixed at construction, an optional
 * message, and in the generic subclass a data payload. Both constructors are protected, so
 * instances come only from the static Successed and Failed factories. Failed sets Message, while
 * Successed leaves it null.
 */
namespace NORVAVAN.PdmIR.Application
{
    public class AppServiceResult
    {
        public bool IsSuccess
        {
            get;
            private set;
        }

        public string Message
        {
            get;
            set;
        }

        protected AppServiceResult(bool success)
        {
            this.IsSuccess = success;
        }

        public static AppServiceResult Successed()
        {
            return new AppServiceResult(true);
        }

        public static AppServiceResult Failed(string message)
        {
            return new AppServiceResult(false) { Message = message };
        }
    }

    public class AppServiceResult<T> : AppServiceResult
    {
        public T Data
        {
            get;
            set;
        }

        protected AppServiceResult(bool success)
            : base(success)
        {
        }

        public static AppServiceResult<T> Successed(T data)
        {
            return new AppServiceResult<T>(true) { Data = data };
        }

        /// <summary>
        /// The new modifier hides the base Failed, so callers on the generic type get a typed
        /// result whose Data stays at its default.
        /// </summary>
        public static new AppServiceResult<T> Failed(string message)
        {
            return new AppServiceResult<T>(false) { Message = message };
        }
    }
}
