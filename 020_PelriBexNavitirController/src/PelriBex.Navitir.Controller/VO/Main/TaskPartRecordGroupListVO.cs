/*
 * Groups TaskPartRecordVO lists by deriving from a list of lists, adding no members.
 */
using System.Collections.Generic;

namespace PelriBex.Navitir.Controller.VO.Main
{
    public class TaskPartRecordGroupListVO : List<List<TaskPartRecordVO>>
    {
    }
}
