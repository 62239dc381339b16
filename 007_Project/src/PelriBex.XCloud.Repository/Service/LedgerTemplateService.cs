/*
 * Loads and saves a point template stored as a JSON file at the path given to the constructor.
 * Inside the file, the DC, IR and ORB paths are bare file names. Loading turns them into paths in
 * the file's folder; saving returns them as paths in the caller's DC image folder. Target sizes in
 * the file are one pixel larger than in memory: loading subtracts 1 from each inspection target,
 * and saving adds 1 to each detection target. SaveTemplateFile copies the images into place,
 * builds a model from the scaled target rectangles, and then writes the JSON through SaveTemplate.
 */
#region using

using System.IO;
using System.Drawing;
using Newtonsoft.Json;
using NORVAVAN.PdmIR.Domain.Ledger.Entity;
using NORVAVAN.PdmIR.Domain.Ledger.ValObject;
using PelriBex.XCloud.Repository.Converter;
using PelriBex.XCloud.Repository.File.Model;
using PelriBex.Navitir.ObjMatcher.Model;
using PelriBex.Navitir.ObjMatcher.Service;
using System.Collections.Generic;
#endregion

namespace PelriBex.XCloud.Repository.Service
{
    /// <summary>
    /// 台账模板数据仓库实现类
    /// </summary>
    public class LedgerTemplateService
    {
        // 模板数据文件路径
        private string datPath;

        /// <summary>
        /// 设置模板文件对象路径
        /// </summary>
        /// <param name="datPath">模板文件路径</param>
        public LedgerTemplateService(string datPath)
        {
            // Every method reads or writes this single path, and GetTemplate uses its folder as
            // the base for the stored file names.
            this.datPath = datPath;
        }

        /// <summary>
        /// 获取模板
        /// </summary>
        /// <returns></returns>
        public PointTemplate GetTemplate()
        {
            //获取模板模型
            PointTemplateModel pointTemplateModel = GetTemplateModel();

            // A missing file yields null, not an empty template.
            if (pointTemplateModel == null)
            {
                return null;
            }

            PointTemplate pointTemplate = PointTemplateConverter.ToPointTemplate(pointTemplateModel);

            // Stored names are joined to datPath's folder. For example, datPath C:\t\a.dat and a
            // stored IRPath x.jpg give C:\t\x.jpg. A stored path that is already rooted comes back
            // unchanged from Path.Combine.
            pointTemplate.DCPath = Path.Combine(Path.GetDirectoryName(datPath), pointTemplate.DCPath);
            pointTemplate.IRPath = Path.Combine(Path.GetDirectoryName(datPath), pointTemplate.IRPath);
            pointTemplate.ORBPath = Path.Combine(Path.GetDirectoryName(datPath), pointTemplate.ORBPath);

            if (pointTemplate.InspectionTargetList != null)
            {
                foreach (var item in pointTemplate.InspectionTargetList)
                {
                    // Undoes SaveTemplate's +1. For example, a target saved with width 10 is
                    // stored as 11 and loaded back as 10.
                    item.Width = item.Width - 1;
                    item.Height = item.Height - 1;
                }
            }

            return pointTemplate;
        }


        /// <summary>
        /// 获取模板数据对象模型
        /// </summary>
        /// <returns></returns>
        public PointTemplateModel GetTemplateModel()
        {
            //如果文件存在
            if (System.IO.File.Exists(datPath))
            {
                using (FileStream fs = System.IO.File.OpenRead(datPath))
                {
                    using (StreamReader sr = new StreamReader(fs))
                    {
                        string jsonText = sr.ReadToEnd();
                        // Parse errors propagate to the caller rather than yielding null.
                        return JsonConvert.DeserializeObject<PointTemplateModel>(jsonText);
                    }
                }
            }
            return null;
        }


        /// <summary>
        /// 保存模型数据
        /// </summary>
        /// <param name="pointTemplate"></param>
        /// <returns></returns>
        public PointTemplate SaveTemplate(PointTemplateModel pointTemplate)
        {
            //获取绝对路径
            var oldpath = System.IO.Path.GetDirectoryName(pointTemplate.DCPath);
            //获取相对路径
            pointTemplate.DCPath = Path.GetFileName(pointTemplate.DCPath);
            // Only file names are written. The returned paths below are rebuilt from the DC
            // image's folder, so all three files are expected to sit beside it.
            pointTemplate.IRPath = Path.GetFileName(pointTemplate.IRPath);
            pointTemplate.ORBPath = Path.GetFileName(pointTemplate.ORBPath);

            // The argument is changed in place: after the call, its paths are bare names and its
            // detection targets are one pixel larger.
            if (pointTemplate.DetectionTargetList != null)
            {
                foreach (var item in pointTemplate.DetectionTargetList)
                {
                    item.Width = item.Width + 1;
                    item.Height = item.Height + 1;
                }
            }
            // Null properties are omitted, dates use a fixed format with no time zone, and the
            // whole file is overwritten.
            string jsonText = JsonConvert.SerializeObject(pointTemplate, Formatting.None, new JsonSerializerSettings
            {
                DateFormatString = "yyyy-MM-dd HH:mm:ss",
                NullValueHandling = NullValueHandling.Ignore
            });
            System.IO.File.WriteAllText(datPath, jsonText);

            //获取绝对路径
            PointTemplate ret = PointTemplateConverter.ToPointTemplate(pointTemplate);
            // The returned entity gets absolute paths rebuilt from the DC image's original folder,
            // not from datPath's folder.
            ret.DCPath = Path.Combine(oldpath, ret.DCPath);
            ret.IRPath = Path.Combine(oldpath, ret.IRPath);
            ret.ORBPath = Path.Combine(oldpath, ret.ORBPath);

            return ret;
        }


        /// <summary>
        /// 保存文件模型数据
        /// </summary>
        /// <param name="pointTemplate"></param>
        /// <param name="pointTemplateParams"></param>
        /// <returns></returns>
        public PointTemplate SaveTemplateFile(PointTemplateModel pointTemplate, PointTemplateParams pointTemplateParams)
        {

            //获取绝对路径
            var path = System.IO.Path.GetDirectoryName(pointTemplate.DCPath);
            // The DC destination's folder is created if it does not yet exist.
            if (!Directory.Exists(path))
                Directory.CreateDirectory(path);

            // A copy runs only when the source and destination paths differ, which prevents
            // copying a file onto itself; an existing destination file is overwritten.
            if (pointTemplateParams.DCFilePath != pointTemplate.DCPath)
                System.IO.File.Copy(pointTemplateParams.DCFilePath, pointTemplate.DCPath, true);
            if (pointTemplateParams.IRFilePath != pointTemplate.IRPath)
            {
                //避免特殊情况下红外文件不存在
                if (System.IO.File.Exists(pointTemplate.IRPath))
                {
                    // Setting the attributes to Normal clears a read-only flag that would
                    // otherwise make File.Delete fail.
                    System.IO.File.SetAttributes(pointTemplate.IRPath, FileAttributes.Normal);
                    System.IO.File.Delete(pointTemplate.IRPath);
                }

                System.IO.File.Copy(pointTemplateParams.IRFilePath, pointTemplate.IRPath, true);
            }

            // The DC image is loaded from its destination path so that targets given in IR
            // coordinates can be scaled to its size.
            Image img = Image.FromFile(pointTemplate.DCPath);
            // Factors map IR pixel coordinates onto the DC image. For example, a 640-pixel DC
            // width over a 160-pixel IR width gives 4, so a target at X 10 lands at X 40.
            float imgWidthScale = img.Width / (float)pointTemplateParams.IRSize.Width;
            float imgHeightScale = img.Height / (float)pointTemplateParams.IRSize.Height;

            List<TargetModel> points = new List<TargetModel>();
            foreach (var item in pointTemplate.DetectionTargetList)
            {
                // Deleted targets are skipped. Each remaining Id must parse as an integer, or
                // int.Parse throws.
                if (!item.IsDeleted)
                {
                    TargetModel tm = new TargetModel();
                    tm.ID = int.Parse(item.Id);
                    tm.Name = item.Name;
                    tm.Area = 0;
                    // Each scaled rectangle, truncated to whole pixels, becomes four corners in
                    // the order top-left, top-right, bottom-right, bottom-left.
                    Rectangle rect = new Rectangle((int)(item.X * imgWidthScale), (int)(item.Y * imgHeightScale), (int)(item.Width * imgWidthScale), (int)(item.Height * imgHeightScale));
                    tm.Points = new List<Point>
                    { new Point { X = rect.X, Y = rect.Y},
                      new Point { X = rect.X + rect.Width, Y = rect.Y},
                      new Point { X = rect.X + rect.Width, Y = rect.Y + rect.Height },
                      new Point { X = rect.X, Y = rect.Y + rect.Height} };
                    points.Add(tm);
                }
            }

            ModelingService modeling = new ModelingService();
            // ModelingService receives the DC image, the target points and the ORB path. The image
            // is disposed only after the call returns.
            modeling.Modeling(new ModeingData(img, points, pointTemplate.ORBPath));
            img.Dispose();

            // The points above were built from the sizes before SaveTemplate adds its extra pixel.
            return SaveTemplate(pointTemplate);
        }
    }
}
