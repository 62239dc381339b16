/*
 * Stores ledgers and their inspection points in two database tables: one site row per ledger, and
 * point rows linked to it through EquipmentSiteUUID. GetLedger reads the site row and may return a
 * cached Ledger. Otherwise it builds the ledger with LedgerConverter, reads each valid point's
 * template from its dat file, and may cache the result. Save compares the incoming points with the
 * stored rows and sorts them into delete, insert and update sets. SavePointTemplate and
 * CopyPointTemplate write template files through LedgerTemplateService, then patch DatPath,
 * UpdateTicks and ModifiedDate on the point row. Changing methods remove the ledger's cache entry
 * under the conditions each checks, so a later cached read rebuilds it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using PelriBex.LanguageUtils;

using PelriBex.Utils;
using PelriBex.XCloud.Infrastructure.Utils;

using NORVAVAN.PdmIR.Domain.Ledger.Repository;
using NORVAVAN.PdmIR.Domain.Ledger.Entity;
using NORVAVAN.PdmIR.Domain.Cache;
using NORVAVAN.PdmIR.Domain.Storage;
using PelriBex.Navitir.Types;
using NORVAVAN.PdmIR.Domain.Ledger.ValObject;
using PelriBex.XCloud.Repository.DataBase.Model;
using PelriBex.XCloud.Repository.Converter;
using PelriBex.XCloud.Repository.File.Model;
using PelriBex.XCloud.Repository.Service;
using NORVAVAN.PdmIR.Domain;
using PelriBex.XCloud.Repository.DataBase;
using PelriBex.XCloud.Repository.Base;

namespace PelriBex.XCloud.Repository.Repository
{
    /// <summary>
    /// Each instance creates its own pair of DAOs in the constructor. Read and write paths share
    /// them, together with the cache and storage providers passed in.
    /// </summary>
    public class LedgerRepositoryImpl:ILedgerRepository
    {
        /// <summary>
        /// 台账数据访问对象
        /// </summary>
        IDAOBase<EquipmentSiteModel> equipmentSiteDAO;
        /// <summary>
        /// 测试点数据访问对象 
        /// </summary>
        IDAOBase<EquipmentLedgerModel> equipmentLedgerDAO;

        /// <summary>
        /// 工作单元
        /// </summary>
        readonly NORVAVAN.PdmIR.Domain.Helper.IUnitOfWork unitOfWork;

        /// <summary>
        /// Holds built Ledger objects keyed by a CacheDataKey of the ledger ID. GetLedger reads and
        /// fills it, and the changing methods remove entries from it.
        /// </summary>
        ICacheProvider cacheProvider;

        /// <summary>
        /// Supplies a ledger's storage directory when DataDirectory is empty. It is also handed to
        /// LedgerConverter when Save builds the site row.
        /// </summary>
        IStorageProvider storageProvider;

        public LedgerRepositoryImpl(ICacheProvider cacheProvider, IStorageProvider storageProvider)
        {
            this.cacheProvider = cacheProvider;
            this.storageProvider = storageProvider;
            // The unit of work comes from the IoC container rather than from a constructor
            // parameter.
            this.unitOfWork = IoCHelper.GetInstance<NORVAVAN.PdmIR.Domain.Helper.IUnitOfWork>();

            equipmentSiteDAO = DAOFactory<EquipmentSiteModel>.CreateDAO();
            equipmentLedgerDAO = DAOFactory<EquipmentLedgerModel>.CreateDAO();
        }

        /// <summary>
        /// 查询所有台账
        /// </summary>
        /// <returns>台账列表</returns>
        public List<Ledger> QueryList()
        {
            List<Ledger> ledgerList = new List<Ledger>();
            
            // Each site row is rebuilt through GetLedger. Whether that hits the cache depends on
            // the ChacheEnable value of a freshly created LedgerID.
            var list = equipmentSiteDAO.QueryList();
            foreach (var item in list)
            {
                var ledger = GetLedger(new LedgerID(item.UUID));
                // GetLedger returns null when no site row matches or when the point query yields
                // null, so such ledgers are left out of the list.
                if (ledger != null)
                {
                    ledgerList.Add(ledger);
                }
            }

            // Newest first. OrderByDescending is stable, so ledgers with equal ModifiedDate keep
            // their database order.
            return ledgerList.OrderByDescending(a => a.ModifiedDate).ToList();
        }

        /// <summary>
        /// 根据台账ID获取台账
        /// </summary>
        /// <param name="ledgerID">台账ID</param>
        /// <returns>台账</returns>
        public Ledger GetLedger(LedgerID ledgerID)
        {
            // Matches either the exact UUID or any row whose CID contains the ID as a substring.
            // Which row comes back when several match is up to the DAO's Get.
            EquipmentSiteModel model = equipmentSiteDAO.Get("UUID=@UUID OR CID like @CID", new EquipmentSiteModel { UUID = ledgerID.ID, CID = "%" + ledgerID.ID + "%" });

            if (model == null)
            {
                return null;
            }

            //测试 监测点从缓存加载
            if (ledgerID.ChacheEnable)
            {
                // The lookup is keyed by the UUID of the matched row, so an ID that matched
                // through CID still finds its ledger's entry.
                Ledger cacheLedger = cacheProvider.Get<Ledger>(new CacheDataKey(model.UUID));
                if (cacheLedger != null)
                {
                    return cacheLedger; ;
                }
            }

            // Point rows are queried only after the cache is skipped or misses.
            var pointList = equipmentLedgerDAO.QueryList("where EquipmentSiteUUID=@EquipmentSiteUUID", new EquipmentLedgerModel { EquipmentSiteUUID = model.UUID });

            if (model != null && pointList != null)
            {
                Ledger ledger = LedgerConverter.ToLedger(model, pointList);

                // Templates are read only for points whose IsTemplateValid is true; other points
                // keep the Template the converter gave them.
                ledger.InspectionPointList?.ForEach(
                    point =>
                    {
                        if (point.IsTemplateValid)
                        {
                            // Reads the template from the point's DatFilePath, so loading a ledger
                            // costs one template read per valid point.
                            point.Template = new LedgerTemplateService(point.DatFilePath).GetTemplate();                           
                        }
                    });

                //加载并缓存监测点模板文件
                if (ledgerID.ChacheEnable)
                {
                    // The built ledger is stored under the ID exactly as the caller passed it.
                    cacheProvider.Add<Ledger>(ledger, new CacheDataKey(ledgerID.ID));
                }

                return ledger;
            }

            return null;
        }


        /// <summary>
        /// 读取测试点文件模板
        /// </summary>
        /// <param name="pointTemplateInfo">测试点文件</param>
        /// <returns>测试点文件信息</returns>
        public PointTemplate GetPointTemplate(TemplatePath pointTemplateInfo)
        {
            // The stored DatPath is a bare file name, because the writing methods keep only
            // Path.GetFileName. It is joined with the directory the caller supplies: DatDir
            // "data\L1" and DatPath "x.dat" give "data\L1\x.dat".
            var pointData = equipmentLedgerDAO.GetByKey(pointTemplateInfo.ID);

            string fileName = Path.Combine(pointTemplateInfo.DatDir, pointData.DatPath);

            return new LedgerTemplateService(fileName).GetTemplate();
        }

        /// <summary>
        /// 获取测试点model
        /// </summary>
        /// <param name="point">测试点</param>
        /// <param name="ledger">台账</param>
        /// <returns>测试点model</returns>
        EquipmentLedgerModel GetEquipmentModel(InspectionPoint point, Ledger ledger)
        {
            // Resolves the point's location and device in the ledger. Their names fill the Bay and
            // Equipment columns, and their positions form OrderID.
            Location location = ledger.LocationList.Find(a => string.Equals(a.ID, point.LocationID));
            Device device = ledger.DeviceList.Find(a => string.Equals(a.ID, point.DeviceID));

            // The device index counts only devices in the same location, and the point index
            // counts only points on the same device. So OrderID sorts by location, then device,
            // then point. Example: location 2, device 0, point 5 gives "002" + "000" + "0005" =
            // "0020000005".
            int locationIndex = ledger.LocationList.IndexOf(location);
            int deviceIndex = ledger.DeviceList.FindAll(d => string.Equals(d.LocationID, point.LocationID)).IndexOf(device);
            int pointIndex = ledger.InspectionPointList.FindAll(p => string.Equals(p.DeviceID, device.ID)).IndexOf(point);

            // 测试点索引
            string orderID = string.Format("{0:D3}{1:D3}{2:D4}", locationIndex, deviceIndex, pointIndex); 

            // ID and ParentID are set to 0 and the descriptive columns to empty strings. Type
            // marks the row as a test point, and IsEnabled is stored as 1 or 0.
            return new EquipmentLedgerModel
            {
                EquipmentSiteUUID = ledger.ID,

                UUID = point.ID,
                Bay = location.Name,
                Equipment = device.Name,
                EquipmentNo = device.DeviceNo,
                Part = point.Part,
                Phase = point.Phase,
                ModifiedDate = point.UpdateDate,
                UpdateTicks = point.UpdateTicks,
                CID = JsonUtil.ToJson(point.RelationIDList),
                DatPath = String.IsNullOrEmpty(point.DatFilePath)?point.DatFilePath:Path.GetFileName(point.DatFilePath),

                OrderID = orderID,
                IsEnabled = point.IsEnabled?1:0,

                ID = 0,
                ParentID = 0,
                Type = EquipmentLedgerItemType.TestPoint,

                EquipmentType = "",
                EquipmentModel = "",
                Producer = "",

                UserName = ""
            };
        }

        /// <summary>
        /// 保存台账
        /// </summary>
        /// <param name="ledger">台账</param>
        /// <returns>保存结果</returns>
        public Result<SaveResult> Save(Ledger ledger)
        {
            //先删除台账，在新建
            equipmentSiteDAO.Delete("where UUID=@UUID", new EquipmentSiteModel { UUID = ledger.ID });
            // The site row is replaced by a delete followed by an insert. If the insert fails, the
            // old row is already gone and the method returns an error before any point row is
            // touched.
            EquipmentSiteModel ledgerModel = LedgerConverter.ToEquipmentSiteModel(ledger, storageProvider);
            if (!equipmentSiteDAO.Insert(ledgerModel))
            {
                // Every failure in Save returns the same localized ResSaveError message, whichever
                // step failed.
                return new Result<SaveResult>(false) { Message = LanguageUtil.GetLanguageStr("ResSaveError") };
            }

            //同个台账已存储的测试点
            List<EquipmentLedgerModel> localPointList =  equipmentLedgerDAO.QueryList("where EquipmentSiteUUID=@EquipmentSiteUUID", new EquipmentLedgerModel { EquipmentSiteUUID = ledger.ID });

            //台账需要删除的测试点
            List<EquipmentLedgerModel> deletePoint = new List<EquipmentLedgerModel>();
            // A stored point counts as removed when no incoming point has its UUID. This compares
            // IDs only, not field values.
            localPointList.ForEach(a =>
            {
                if (!ledger.InspectionPointList.Exists(p => string.Equals(p.ID, a.UUID)))
                {
                    deletePoint.Add(a);
                }
            });

            //删除数据库台账测试点
            foreach (var item in deletePoint)
            {
                // Deletions stop at the first failure. Rows deleted before it stay deleted,
                // because no transaction is opened here.
                if (!equipmentLedgerDAO.Delete(item))
                {
                    return new Result<SaveResult>(false) { Message = LanguageUtil.GetLanguageStr("ResSaveError") };
                }
            }


            //台账新增的测试点
            List<EquipmentLedgerModel> addPoint = new List<EquipmentLedgerModel>();
            // New points are those whose ID has no stored row. localPointList was read before the
            // deletions, and these only removed rows absent from the incoming list, so the check
            // is unaffected.
            ledger.InspectionPointList.ForEach(a =>
            {
                if (!localPointList.Exists(p => string.Equals(p.UUID, a.ID)))
                {
                    // The full row, including OrderID and the file-name-only DatPath, is built by
                    // GetEquipmentModel.
                    addPoint.Add(GetEquipmentModel(a, ledger));
                }
            });

            //插入数据库新增的测试点
            foreach (var item in addPoint)
            {
                if (!equipmentLedgerDAO.Insert(item))
                {
                    return new Result<SaveResult>(false) { Message = LanguageUtil.GetLanguageStr("ResSaveError") };
                }
            }

            //台账需要更新的测试点
            List<EquipmentLedgerModel> updatePoint = new List<EquipmentLedgerModel>();
            // Each point that already has a row is compared field by field against the values
            // GetEquipmentModel would write. These values are recomputed here the same way.
            ledger.InspectionPointList.ForEach(point =>
            {
                EquipmentLedgerModel localPoint = localPointList.Find(p => string.Equals(p.UUID, point.ID));

                if (localPoint != null)
                {
                    Location location = ledger.LocationList.Find(a => string.Equals(a.ID, point.LocationID));
                    Device device = ledger.DeviceList.Find(a => string.Equals(a.ID, point.DeviceID));

                    int locationIndex = ledger.LocationList.IndexOf(location);
                    int deviceIndex = ledger.DeviceList.FindAll(d => string.Equals(d.LocationID, point.LocationID)).IndexOf(device);
                    int pointIndex = ledger.InspectionPointList.FindAll(p => string.Equals(p.DeviceID, device.ID)).IndexOf(point);

                    // 测试点索引
                    string orderID = string.Format("{0:D3}{1:D3}{2:D4}", locationIndex, deviceIndex, pointIndex);

                    //启用状态
                    int isEnabled = point.IsEnabled ? 1 : 0;

                    //更新指定字段
                    string cid = JsonUtil.ToJson(point.RelationIDList);
                    string datpath = String.IsNullOrEmpty(point.DatFilePath) ? point.DatFilePath : Path.GetFileName(point.DatFilePath);

                    // OrderID is part of the comparison, so deleting a point shifts its siblings.
                    // For example, removing the first of three points on a device moves the other
                    // two from index 1 and 2 to 0 and 1, and both get rewritten even if nothing
                    // else changed.
                    if (!string.Equals(location.Name, localPoint.Bay) ||
                        !string.Equals(device.Name, localPoint.Equipment) ||
                        !string.Equals(device.DeviceNo, localPoint.EquipmentNo) ||
                        !string.Equals(point.Phase, localPoint.Phase) ||
                        !string.Equals(point.Part, localPoint.Part) ||
                        !object.Equals(point.UpdateTicks, localPoint.UpdateTicks) ||
                        !string.Equals(point.UpdateDate, localPoint.ModifiedDate) ||                       
                        !string.Equals(orderID, localPoint.OrderID) ||
                         !object.Equals(isEnabled, localPoint.IsEnabled) ||
                        !string.Equals(cid, localPoint.CID)||
                        !string.Equals(datpath,localPoint.DatPath)
                        )
                    {
                        // The update writes a whole new model, not just the changed fields.
                        updatePoint.Add(GetEquipmentModel(point, ledger));
                    }
                }
            });

            //更新数据库的测试点
            foreach (var item in updatePoint)
            {
                if (!equipmentLedgerDAO.Update(item))
                {
                    return new Result<SaveResult>(false) { Message = LanguageUtil.GetLanguageStr("ResSaveError") };
                }
            }

            // The cache entry is removed only for local data sources; other sources keep the
            // cached ledger.
            if (ledger.DataSourceType == DataSourceType.LOCAL)
            {
                //清除掉缓存的台账
                cacheProvider.Remove<Ledger>(new CacheDataKey(ledger.ID));
            }
            // Makes sure the folder FilePath/UUID from the new site row exists, and returns its
            // path in SaveResult.
            string path = Path.Combine(ledgerModel.FilePath, ledgerModel.UUID);
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
            SaveResult result = new SaveResult(path);
            return new Result<SaveResult>(true) { Data = result };

        }

        /// <summary>
        /// 删除台账
        /// </summary>
        /// <param name="ledger">台账</param>
        /// <returns>是否成功</returns>
        public Result Delete(Ledger ledger)
        {
            //删除台账及其测试点
            if (equipmentSiteDAO.Delete("where UUID=@UUID", new EquipmentSiteModel { UUID = ledger.ID }))
            {
                // Point rows are removed only after the site delete reports success. If the point
                // delete fails, the site row is already gone, the cache entry stays, and the
                // failure message is returned.
                if (equipmentLedgerDAO.Delete("where EquipmentSiteUUID=@EquipmentSiteUUID", new EquipmentLedgerModel { EquipmentSiteUUID = ledger.ID }))
                {
                    //清除掉缓存的台账
                    cacheProvider.Remove<Ledger>(new CacheDataKey(ledger.ID));
                    return new Result(true);
                }
            }

            return new Result(false) { Message = "删除失败" };
        }

        /// <summary>
        /// 删除台账文件
        /// </summary>
        /// <param name="ledger">台账</param>
        /// <param name="inspectionPoint">测试点</param>
        /// <returns>是否成功</returns>
        public bool DeleteFile(Ledger ledger, InspectionPoint inspectionPoint)
        {
            // Files are deleted only when the point has both a dat path and a loaded Template. Any
            // exception from the deletes turns into false, possibly after some files were already
            // removed.
            try
            {
                var dataDir = ledger.DataDirectory;
                //删除模板文件
                if (!String.IsNullOrEmpty(inspectionPoint.DatFilePath) && inspectionPoint.Template != null)
                {
                    System.IO.File.Delete(inspectionPoint.Template.DCPath);
                    System.IO.File.Delete(inspectionPoint.Template.IRPath);
                    System.IO.File.Delete(inspectionPoint.Template.ORBPath);

                    System.IO.File.Delete(inspectionPoint.DatFilePath);
                }
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// 获取指定测试点的台账ID
        /// </summary>
        public LedgerID GetLedgerID(PointID pointID) {
            // Looks up the point row by a model that carries only UUID, and returns the owning
            // ledger's UUID from its EquipmentSiteUUID.
            EquipmentLedgerModel equipmentLedgerModel = equipmentLedgerDAO.GetByKey(new EquipmentLedgerModel() { UUID = pointID.ID });
            return new LedgerID(equipmentLedgerModel.EquipmentSiteUUID);
        }

        /// <summary>
        /// 保存测试点文件模板
        /// </summary>
        /// <param name="inspectionPoint">测试点</param>
        /// <param name="pointTemplateParams">测试点文件参数</param>
        public bool SavePointTemplate(Ledger ledger,InspectionPoint inspectionPoint, PointTemplateParams pointTemplateParams)
        {
            // Stamps the point with the current local time to the second. The same string later
            // becomes the tick value and the ModifiedDate column.
            inspectionPoint.UpdateDate = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

            //找到关联的间隔
            Location location = ledger.LocationList.Find(p => p.ID == inspectionPoint.LocationID);

            //找到关联的设备
            Device device = ledger.DeviceList.Find(p => p.ID == inspectionPoint.DeviceID);



            //数据文件路径
            string datFilePath = string.Empty;

            //文件名
            string fileName = GetTemplateFileName(ledger.Name,location.Name,device.Name, inspectionPoint.Part,inspectionPoint.Phase);

            //模板model
            PointTemplateModel pointTemplateModel = new PointTemplateModel();           
            // The template model carries the same UpdateDate string as the point.
            pointTemplateModel.UpdateDate = inspectionPoint.UpdateDate;

            //测试点已经存在 则覆盖模板   
            bool isTemplateValid = !string.IsNullOrEmpty(inspectionPoint.DatFilePath) && inspectionPoint.Template != null;
            // An existing dat path together with a loaded template means the same files are
            // overwritten. Otherwise new paths are built from a generated file name in the
            // ledger's data directory.
            if (isTemplateValid )
            {
                pointTemplateModel.DCPath = inspectionPoint.Template.DCPath;
                pointTemplateModel.IRPath = inspectionPoint.Template.IRPath;
                pointTemplateModel.ORBPath = inspectionPoint.Template.ORBPath;
                datFilePath = inspectionPoint.DatFilePath;
            }
            else //测试点不存在 新建模办
            {

                if (string.IsNullOrEmpty(ledger.DataDirectory))
                {
                    // The directory is written back onto the ledger object, so later calls with
                    // the same ledger reuse it.
                    ledger.DataDirectory = storageProvider.GetLedgerStorage(new LedgerID(ledger.ID));
                }

                // With file name F the four files are F-IMG.jpg, F-IR.jpg, F.orb and F.dat, all in
                // the same directory.
                pointTemplateModel.DCPath = Path.Combine(ledger.DataDirectory, fileName + "-IMG.jpg");
                pointTemplateModel.IRPath = Path.Combine(ledger.DataDirectory, fileName + "-IR.jpg");
                pointTemplateModel.ORBPath = Path.Combine(ledger.DataDirectory, fileName + ".orb");

                datFilePath = Path.Combine(ledger.DataDirectory, fileName + ".dat");
            }


            LedgerTemplateService ledgerTemplateService = new LedgerTemplateService(datFilePath);
            // Reads whatever template content already sits at datFilePath. The merge below needs
            // this model to be non-null.
            PointTemplateModel currentModel = ledgerTemplateService.GetTemplateModel();

            //不是新模板，则合并不良点
            if (!String.IsNullOrEmpty(datFilePath) && currentModel!=null && pointTemplateParams.TemplateState==TemplateState.Template)
            {
                if (currentModel != null)
                {
                    // Old targets are kept but flagged as deleted. New targets are appended with
                    // their numeric IDs shifted past the largest old ID: old IDs 1, 2, 7 and new
                    // IDs 1, 2 give new IDs 8, 9. An empty old list shifts by 0, and a non-numeric
                    // ID makes int.Parse throw.
                    currentModel.DetectionTargetList.ForEach(p => { p.IsDeleted = true; });

                    int maxId = currentModel.DetectionTargetList.Select(P => int.Parse(P.Id)).DefaultIfEmpty(0).Max();

                    // This changes the caller's InspectionTargetList objects in place.
                    pointTemplateParams.InspectionTargetList.ForEach(p => { p.Id = (int.Parse(p.Id) + maxId).ToString(); });                   

                    pointTemplateModel.DetectionTargetList = new List<DetectionTargetModel>();                   
                    pointTemplateModel.DetectionTargetList.AddRange(currentModel.DetectionTargetList);
                    pointTemplateModel.DetectionTargetList.AddRange(PointTemplateConverter.ToPointTemplateTarget(pointTemplateParams.InspectionTargetList));
                }
            }
            else //新模板，则不合并不良点
            {               
                // When no merge happens, the new targets replace the old ones entirely.
                pointTemplateModel.DetectionTargetList = PointTemplateConverter.ToPointTemplateTarget(pointTemplateParams.InspectionTargetList);
            }

            pointTemplateModel.TemplateState =(int) pointTemplateParams.TemplateState;

            // Writes the model to the dat file and returns the template that is assigned to the
            // point below.
            var pointTemplate = ledgerTemplateService.SaveTemplateFile(pointTemplateModel, pointTemplateParams);

           
            // Milliseconds since the Unix epoch in UTC, parsed back from the UpdateDate string, so
            // the value is always a whole number of seconds. For example, a local time equal to
            // 1970-01-01 00:00:01 UTC gives 1000.
            long ticks = (long)(Convert.ToDateTime(inspectionPoint.UpdateDate).ToUniversalTime() - new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc)).TotalMilliseconds;
            pointTemplate.UpdateTicks = ticks;
            inspectionPoint.Template = pointTemplate;
            inspectionPoint.DatFilePath = datFilePath;
            inspectionPoint.UpdateTicks = ticks;
            


            //修改数据库表中的测试点
            //修改测试点表中的datpath和UpdateTicks
            EquipmentLedgerModel equipmentLedgerModel = equipmentLedgerDAO.FirstOrDefault("where UUID=@UUID", new EquipmentLedgerModel { UUID = inspectionPoint.ID });
            // The database and cache are touched only when the point row exists. Without a row,
            // the files and the point object are still updated and true is returned.
            if (equipmentLedgerModel != null)
            {
                // DatPath is rewritten only for a newly created template, because an overwritten
                // template keeps the same file name.
                if(!isTemplateValid) //新增测试点的时候更新
                    equipmentLedgerModel.DatPath = Path.GetFileName(inspectionPoint.DatFilePath);

                equipmentLedgerModel.UpdateTicks = inspectionPoint.UpdateTicks;
                equipmentLedgerModel.ModifiedDate = inspectionPoint.UpdateDate;    //技术台账文件创建日期，用来判断是否需要重新加载台账文件        

                equipmentLedgerDAO.Update(equipmentLedgerModel);

                // Removing the entry forces the next cached GetLedger to rebuild from the database
                // instead of re-saving the in-memory ledger.
                if (ledger.DataSourceType == DataSourceType.LOCAL)
                {
                    //清除掉缓存的台账 不改内存台账，但是删掉缓存的台账，缓存中的台账有些字段为空，再存会造成下次保存的时候不正确
                    cacheProvider.Remove<Ledger>(new CacheDataKey(ledger.ID));
                }
            }

            return true;
        }


        /// <summary>
        /// 获取模板文件名
        /// </summary>
        string GetTemplateFileName(string ledgerName, string locationName,string deviceName,string part,string phase)
        {
            StringBuilder sb = new StringBuilder();
            // The timestamp prefix keeps names distinct across seconds. Ledger A, location B,
            // device C, phase P and part Q give "<timestamp>-220kV-A-220kV-B-220kV-C-P-Q". Phase
            // comes before part, even though the parameters take part first.
            sb.Append(DateTime.Now.ToString("yyyyMMddHHmmss"));
            sb.Append("-220kV-");
            sb.Append(ledgerName);
            sb.Append("-220kV-");
            sb.Append(locationName);
            sb.Append("-220kV-");
            sb.Append(deviceName);
            sb.Append("-");
            sb.Append(phase);
            sb.Append("-");
            sb.Append(part);
            // Characters that are invalid in file names are filtered out of the whole string,
            // timestamp and separators included.
            return PathUtil.FilterInvalidFileNameChars(sb.ToString());
        }

       

        /// <summary>
        /// 复制测试点文件模板文件
        /// </summary>
        /// <param name="sourcePoint">原始测试点</param>
        /// <param name="destLedger">目标台账</param>
        public bool CopyPointTemplate(InspectionPoint sourcePoint,  Ledger destLedger)
        {
            // Copies the source template onto every point of the destination ledger, not onto a
            // single point.
            foreach(var inspectionPoint in destLedger.InspectionPointList)
            {
                //找到关联的间隔
                Location location = destLedger.LocationList.Find(p => p.ID == inspectionPoint.LocationID);

                //找到关联的设备
                Device device = destLedger.DeviceList.Find(p => p.ID == inspectionPoint.DeviceID);

                //数据文件路径
                string datFilePath = string.Empty;

                // Ticks come straight from the current time, so unlike in SavePointTemplate they
                // keep milliseconds.
                long ticks = (long)(DateTime.Now.ToUniversalTime() - new DateTime(1970, 1, 1,0,0,0,DateTimeKind.Utc)).TotalMilliseconds;

                //文件名
                string fileName = GetTemplateFileName(destLedger.Name, location.Name, device.Name, inspectionPoint.Part, inspectionPoint.Phase);

                //模板model 新建模办
                PointTemplateModel pointTemplateModel = new PointTemplateModel();
                if (!string.IsNullOrEmpty(inspectionPoint.DatFilePath) && inspectionPoint.Template != null) //测试点已经存在 则覆盖模板
                {
                    pointTemplateModel.DCPath = inspectionPoint.Template.DCPath;
                    pointTemplateModel.IRPath = inspectionPoint.Template.IRPath;
                    pointTemplateModel.ORBPath = inspectionPoint.Template.ORBPath;
                    datFilePath = inspectionPoint.DatFilePath;
                }
                else //测试点不存在 新建模办
                {

                    if (string.IsNullOrEmpty(destLedger.DataDirectory))
                    {
                        destLedger.DataDirectory = storageProvider.GetLedgerStorage(new LedgerID(destLedger.ID));

                        // The directory is created only here, when DataDirectory has just been
                        // assigned. A directory already set on the ledger is not checked.
                        if (!Directory.Exists(destLedger.DataDirectory))
                        {
                            Directory.CreateDirectory(destLedger.DataDirectory);
                        }
                    }

                    pointTemplateModel.DCPath = Path.Combine(destLedger.DataDirectory, fileName + "-IMG.jpg");
                    pointTemplateModel.IRPath = Path.Combine(destLedger.DataDirectory, fileName + "-IR.jpg");
                    pointTemplateModel.ORBPath = Path.Combine(destLedger.DataDirectory, fileName + ".orb");

                    datFilePath = Path.Combine(destLedger.DataDirectory, fileName + ".dat");
                }

                // Targets are taken from the source template as they are. Existing targets are
                // replaced, not merged, and no IDs are shifted.
                pointTemplateModel.DetectionTargetList = PointTemplateConverter.ToPointTemplateTarget(sourcePoint.Template.InspectionTargetList);

                // With overwrite set to true, points that reuse existing paths get their images
                // replaced. A missing source file throws out of the loop, and points handled
                // earlier keep their changes.
                System.IO.File.Copy(sourcePoint.Template.DCPath, pointTemplateModel.DCPath, true);
                System.IO.File.Copy(sourcePoint.Template.IRPath, pointTemplateModel.IRPath, true);
                System.IO.File.Copy(sourcePoint.Template.ORBPath, pointTemplateModel.ORBPath, true);

                LedgerTemplateService ledgerTemplateService = new LedgerTemplateService(datFilePath);

                // Uses SaveTemplate, which takes no parameters object, unlike the SaveTemplateFile
                // call in SavePointTemplate.
                var pointTemplate = ledgerTemplateService.SaveTemplate(pointTemplateModel);

                pointTemplate.UpdateTicks = ticks;
                inspectionPoint.Template = pointTemplate;
                inspectionPoint.DatFilePath = datFilePath;
                inspectionPoint.UpdateTicks = ticks;
                // UpdateDate comes from a second clock read, so it can differ slightly from the
                // ticks computed above.
                inspectionPoint.UpdateDate= DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");


                //修改数据库表中的测试点
                //修改测试点表中的datpath和UpdateTicks
                EquipmentLedgerModel equipmentLedgerModel = equipmentLedgerDAO.FirstOrDefault("where UUID=@UUID", new EquipmentLedgerModel { UUID = inspectionPoint.ID });
                if (equipmentLedgerModel != null)
                {
                    // DatPath is always rewritten here, because every point may have received a
                    // new file name.
                    equipmentLedgerModel.DatPath = Path.GetFileName(inspectionPoint.DatFilePath);
                    equipmentLedgerModel.UpdateTicks = inspectionPoint.UpdateTicks;
                    equipmentLedgerModel.ModifiedDate = inspectionPoint.UpdateDate;

                    equipmentLedgerDAO.Update(equipmentLedgerModel);
                }
            }

            // The cache entry is removed once after the loop, and only for local data sources.
            if (destLedger.DataSourceType == DataSourceType.LOCAL)
            {
                //清除掉缓存的台账
                cacheProvider.Remove<Ledger>(new CacheDataKey(destLedger.ID));
            }

            return true;
        }


        /// <summary>
        /// 更新测试点的DatTicks
        /// </summary>
        /// <param name="ledgerID">台账ID</param>
        /// <param name="inspectionPoint">测试点</param>
        /// <returns>测试点</returns>
        public Result UpadtePointDatTicks(LedgerID ledgerID, InspectionPoint inspectionPoint)
        {
           // Only UpdateTicks is copied, plus the dat file name when a path is given. Every other
           // column keeps its stored value.
           EquipmentLedgerModel localPoint =  equipmentLedgerDAO.GetByKey(inspectionPoint.ID);

            localPoint.UpdateTicks = inspectionPoint.UpdateTicks;
            if (!String.IsNullOrEmpty(inspectionPoint.DatFilePath))
            {
                localPoint.DatPath = Path.GetFileName(inspectionPoint.DatFilePath);
            }

            // The localized message reports whether the DAO update succeeded.
            if (equipmentLedgerDAO.Update(localPoint))
            {
                return new Result(true) { Message = LanguageUtil.GetLanguageStr("ResSaveSuccess")};
            }

            return new Result(false) { Message = LanguageUtil.GetLanguageStr("ResSaveError") };

        }

    }
}
