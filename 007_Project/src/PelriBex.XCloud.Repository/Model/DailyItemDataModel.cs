/*
 * Bundles one daily record with its target records and an attachment list. Attachments start empty
 * and, unlike the other two properties, can be replaced from outside.
 */
using System.Collections.Generic;
using PelriBex.XCloud.Repository.DataBase.Model;

namespace PelriBex.XCloud.Repository.Model
{
    public class DailyItemDataModel
    {
        public DailyModel DailyModel { get; private set; }
        public List<TaskItemRoiModel> TargetModels { get; private set; }

        public List<TaskItemExModel> AttachmentModels { get; set; }

        public DailyItemDataModel(DailyModel dailyModel, List<TaskItemRoiModel> targetModels)
        {
            this.DailyModel = dailyModel;
            this.TargetModels = targetModels;
            AttachmentModels = new List<TaskItemExModel>();
        }

    }
}
