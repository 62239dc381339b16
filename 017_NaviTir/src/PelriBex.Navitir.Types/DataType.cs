/*
 * Two data kinds, Task and Daily; Task is 0 and so is the default value.
 */
using System.Threading.Tasks;

namespace PelriBex.Navitir.Types
{
    public enum DataType
    {
        Task,
        Daily
    }
}
