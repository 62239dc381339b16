/*
 * Row of PM_TaskItemEx identified by TaskItemUUID plus ID together, holding IR and DC image paths
 * and a text ShotDate.
 */
using PelriBex.XCloud.Repository.Base;
using System;

namespace PelriBex.XCloud.Repository.DataBase.Model
{
    public class TaskItemExModel : BaseModel
    {
        public String TaskItemUUID { get; set; }

        public Int32 ID { get; set; }

        public String IRPath { get; set; }

        public String DCPath { get; set; }

        public String ShotDate { get; set; }
    }
}
