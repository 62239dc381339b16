/*
 * A list of TaskPartRecordVO that also carries the task's name.
 */
using System.Collections.Generic;

namespace PelriBex.Navitir.Controller.VO.Main
{
    public class TaskPartRecordListVO : List<TaskPartRecordVO>
    {
        public string TaskName { get; set; }
    }
}
