/*
 * Loads a device's ledgers from data stores chosen by device model and builds each one with its
 * inspection points, point templates, target regions and diagnosis rules. Built ledgers are cached
 * under the ledger ID, tagged with the device ID. QueryList runs every ledger row through
 * GetLedger, so lists use the same cache and assembly logic as single lookups. Template lookup
 * checks the device cache manager before downloading. Download, sync, query and upload work goes
 * to a service object created on each call. The cache provider given to the constructor is shared
 * by direct ledger caching and by the DeviceCacheManager built around it.
 */
using PelriBex.Navitir.Device.Base;
using PelriBex.Navitir.Device.Cache;
using PelriBex.Navitir.Device.Converter;
using PelriBex.Navitir.Device.Model;
using PelriBex.Navitir.Device.Service;
using PelriBex.Navitir.Types;
using PelriBex.NaviT.DataBase.Device.Model;
using NORVAVAN.PdmIR.Domain;
using NORVAVAN.PdmIR.Domain.Cache;
using NORVAVAN.PdmIR.Domain.Device.Repository;
using NORVAVAN.PdmIR.Domain.Ledger.Entity;
using NORVAVAN.PdmIR.Domain.Storage;
using NORVAVAN.PdmIR.Domain.Task.Entity;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace PelriBex.Navitir.Device.Repository
{
    public class DeviceLedgerRepositoryImpl : IDeviceLedgerRepository
    {
        ICacheProvider cacheProvider;
        /// <summary>
        /// Wraps the same cache provider as cacheProvider. It is used for point template lookups
        /// and additions here, and is passed to the download service so that service can record
        /// templates too.
        /// </summary>
        DeviceCacheManager deviceCacheManager;
        private readonly IEphemeralStorageProvider ephemeralStorageProvider;

        public DeviceLedgerRepositoryImpl(ICacheProvider cacheProvider, IEphemeralStorageProvider ephemeralStorageProvider)
        {
            this.cacheProvider = cacheProvider;
            this.ephemeralStorageProvider = ephemeralStorageProvider;
            // Built here from the injected provider rather than injected itself, so ledger caching
            // and template caching work against one cache instance.
            deviceCacheManager = new DeviceCacheManager(cacheProvider);
        }

        /// <summary>
        /// 查询指定设备台账
        /// </summary>
        /// <param name="deviceID"></param>
        /// <returns></returns>
        public Result<List<NORVAVAN.PdmIR.Domain.Ledger.Entity.Ledger>> QueryList(DeviceID deviceID)
        {

            // The device model must be resolved first because every DAO is created for a device
            // model. If it fails, the result is failed, carries the model lookup's message and has
            // no data.
            Result<Model.DeviceModel> getDeviceModelResult = DeviceModelManager.GetDeviceModel(deviceID);
            if (!getDeviceModelResult.IsSuccess) { return new Result<List<NORVAVAN.PdmIR.Domain.Ledger.Entity.Ledger>>(false) { Message=getDeviceModelResult.Message}; }

            IDAOBase<LedgerModel> ledgerDAO = DAOFactory<LedgerModel>.CreateDAO(getDeviceModelResult.Data);

            List<NORVAVAN.PdmIR.Domain.Ledger.Entity.Ledger> ledgerList = new List<NORVAVAN.PdmIR.Domain.Ledger.Entity.Ledger>();

           // Rows are queried by device ID. If the DAO returns null, the null-conditional ForEach
           // skips the loop and an empty, successful list is returned.
           List<LedgerModel> devicelegderList= ledgerDAO.QueryList(deviceID.ID);
            devicelegderList?.ForEach((deviceLedger) =>
            {
                // Each row is reloaded through GetLedger, which resolves the device model again
                // and may return a cached ledger. Ledgers that fail to assemble are dropped
                // without any message.
                Result<NORVAVAN.PdmIR.Domain.Ledger.Entity.Ledger> getResult = GetLedger(new LedgerID(deviceLedger.ID), deviceID);
                if (getResult.IsSuccess)
                {
                    ledgerList.Add(getResult.Data);
                }
            });

            // Newest modification first. OrderByDescending is a stable sort, so ledgers with equal
            // ModifiedDate keep the order the DAO returned them in.
            return new Result<List<NORVAVAN.PdmIR.Domain.Ledger.Entity.Ledger>>(true) {Data= ledgerList.OrderByDescending(a=>a.ModifiedDate).ToList() } ;
        }

        public Result<NORVAVAN.PdmIR.Domain.Ledger.Entity.Ledger> GetLedger(LedgerID ledgerID, DeviceID deviceID)
        {
            Result<Model.DeviceModel> getDeviceModelResult = DeviceModelManager.GetDeviceModel(deviceID);
            if (!getDeviceModelResult.IsSuccess) { return new Result<NORVAVAN.PdmIR.Domain.Ledger.Entity.Ledger>(false) { Message = getDeviceModelResult.Message }; }

            // All five DAOs are created before the cache check, so they are built even when the
            // cache answers.
            IDAOBase<LedgerModel> ledgerDAO = DAOFactory<LedgerModel>.CreateDAO(getDeviceModelResult.Data);
            IDAOBase<LedgerItemModel> ledgerItemDAO = DAOFactory<LedgerItemModel>.CreateDAO(getDeviceModelResult.Data);
            IDAOBase<LedgerItemDataModel> ledgerItemDataDAO = DAOFactory<LedgerItemDataModel>.CreateDAO(getDeviceModelResult.Data);
            IDAOBase<LedgerItemROIModel> ledgerItemROIDAO = DAOFactory<LedgerItemROIModel>.CreateDAO(getDeviceModelResult.Data);
            IDAOBase<RuleModel> ruleDAO = DAOFactory<RuleModel>.CreateDAO(getDeviceModelResult.Data);


            // The cache is read only when the ID's ChacheEnable flag is set. A null from the cache
            // counts as a miss and falls through to the database.
            if (ledgerID.ChacheEnable)
            {
                NORVAVAN.PdmIR.Domain.Ledger.Entity.Ledger ledger = cacheProvider.Get<NORVAVAN.PdmIR.Domain.Ledger.Entity.Ledger>(new CacheDataKey(ledgerID.ID, new CacheTag(deviceID.ID)));
                if (ledger != null)
                {
                    return new Result<NORVAVAN.PdmIR.Domain.Ledger.Entity.Ledger>(true) { Data = ledger };
                }
            }

           LedgerModel ledgerModel= ledgerDAO.GetByKey(ledgerID.ID,deviceID.ID);
            // Only enabled items (enable=1) of this ledger are loaded. The @ledgerID parameter is
            // bound from the ledgerID property of the LedgerItemModel passed in.
            List<LedgerItemModel> ledgerItemList=ledgerItemDAO.QueryList( "where ledgerID=@ledgerID and enable=1", new LedgerItemModel() { ledgerID = ledgerID.ID },deviceID.ID);

            if (ledgerModel != null && ledgerItemList!=null) {

                // The converter builds the ledger and its inspection points from the ledger row
                // and item rows. Those points are then filled in from their item data below.
                NORVAVAN.PdmIR.Domain.Ledger.Entity.Ledger ledger = LedgerConverter.ToLedger(ledgerModel, ledgerItemList, deviceID,ephemeralStorageProvider);

                ledger.InspectionPointList?.ForEach((point) => {

                 // Item data is looked up by point ID. A point with no item data row keeps no
                 // DatFilePath, UpdateTicks or Template.
                 LedgerItemDataModel ledgerItemData= ledgerItemDataDAO.GetByKey(point.ID, deviceID.ID);

                    if (ledgerItemData != null)
                    {
                        // Every file path joins the ledger's DataDirectory with a file name
                        // produced by the item data row. The DC, IR and ORB paths below follow the
                        // same pattern.
                        point.DatFilePath= Path.Combine( ledger.DataDirectory, ledgerItemData.GetDatFileName());
                        point.UpdateTicks = ledgerItemData.UpdateTicks;
                        List<LedgerItemROIModel> ledgerItemROIList = ledgerItemROIDAO.QueryList("where ItemDataId=@ItemDataId", new LedgerItemROIModel() { ItemDataId = ledgerItemData.ID },deviceID.ID);
                        PointTemplate pointTemplate = new PointTemplate() {
                              DCPath= Path.Combine(ledger.DataDirectory, ledgerItemData.GetDCFileName())
                            , IRPath= Path.Combine(ledger.DataDirectory, ledgerItemData.GetIRFileName())
                            , ORBPath= Path.Combine(ledger.DataDirectory, ledgerItemData.GetORBFileName())
                            ,UpdateTicks=ledgerItemData.UpdateTicks
                            ,InspectionTargetList=new List<InspectionTarget>()
                        };

                        // A stored state of 2 maps to BatchTemplate. Any other value, including 0,
                        // maps to Template.
                        if (ledgerItemData.TemplateState == 2)
                        {
                            pointTemplate.State = TemplateState.BatchTemplate;
                        }
                        else {
                            pointTemplate.State = TemplateState.Template;
                        }
                        if (ledgerItemROIList!=null) {


                            ledgerItemROIList.ForEach((roi) => {

                                // Emissivity is stored as text and parsed with float.Parse under
                                // the current culture. A value that does not parse throws out of
                                // GetLedger. Independent counts as enabled only when greater than
                                // zero, while any nonzero IsDeleted marks the target deleted.
                                InspectionTarget detectionTarget = new InspectionTarget()
                                {
                                    Id = roi.RoiID.ToString()
                                ,
                                    Emissivity = float.Parse(roi.Emissivity)
                                ,
                                    IndependentEnable = roi.Independent > 0
                                ,
                                    Name = roi.Name
                                ,
                                    X = (float)roi.X
                                ,
                                    Y = (float)roi.Y
                                ,
                                    Height = (float)roi.Height
                                ,
                                    Width = (float)roi.Width
                                ,
                                    IsDeleted = ( roi.IsDeleted==0?false:true)
                             ,DefectRuleList=new List<DiagnosisRule>()
                                };


                                // Rules are matched on the ROI row's ID, not on its RoiID. A null
                                // query result adds no rules and leaves the list empty.
                                ruleDAO.QueryList("where itemROIId=@itemROIId", new RuleModel() { itemROIId = roi.ID },deviceID.ID) ?.ForEach((rule) => {

                                    detectionTarget.DefectRuleList.Add(new DiagnosisRule() { Description=rule.description
                                    ,Enable=rule.enable>0
                                    ,Level=rule.level
                                    ,Rule=rule.rule});

                                });


                                pointTemplate.InspectionTargetList.Add(detectionTarget);
                            });
                        }

                        point.Template = pointTemplate;
                    }
                    
                });

                // The built ledger is cached under the same key the read above uses, so the next
                // call with caching enabled skips the database.
                if (ledgerID.ChacheEnable)
                {
                    cacheProvider.Add<NORVAVAN.PdmIR.Domain.Ledger.Entity.Ledger>(ledger, new CacheDataKey(ledgerID.ID, new CacheTag(deviceID.ID)));
                }
                return new Result<NORVAVAN.PdmIR.Domain.Ledger.Entity.Ledger>(true) { Data = ledger };
            }
            // Reached when the ledger row is missing or the item query returned null. The failed
            // result has no message.
            return new Result<NORVAVAN.PdmIR.Domain.Ledger.Entity.Ledger>(false) {Data=null};
        }


        public Result<PointTemplate> GetPointTemplate(NORVAVAN.PdmIR.Domain.Ledger.Entity.Ledger ledger, NORVAVAN.PdmIR.Domain.Ledger.Entity.InspectionPoint inspectionPoint, DeviceID deviceID)
        {
            // A cached template is returned directly. Only a miss leads to a download from the
            // device.
            PointTemplate pointTemplate = deviceCacheManager.GetPointTemplate(ledger, inspectionPoint);
            if (pointTemplate==null)
            {
               
             DownloadTemplateService downloadTemplateService=new DownloadTemplateService();
            Result< PointTemplate>  downloadResult=  downloadTemplateService.Download(ledger,  inspectionPoint,deviceID);
                if (downloadResult.IsSuccess)
                {
                    pointTemplate = downloadResult.Data;
                    // Only a non-null template that reports IsValid is recorded with the cache
                    // manager. An invalid or null template is still returned as a success.
                    if (pointTemplate != null && pointTemplate.IsValid)
                    {
                        deviceCacheManager.AddPointTemplate(ledger, inspectionPoint);
                    }
                    return new Result<PointTemplate>(true) { Data = pointTemplate };
                }


                // A failed download passes its Code and Message through unchanged.
                return new Result<PointTemplate>(false) {Code= downloadResult.Code,Message=downloadResult.Message };
            }

            return new Result<PointTemplate>(true) { Data = pointTemplate };
        }

        public Result DownloadTemplate(NORVAVAN.PdmIR.Domain.Ledger.Entity.Ledger ledger, List<NORVAVAN.PdmIR.Domain.Ledger.Entity.InspectionPoint> inspectionPointList, DeviceID deviceID)
        {

            DownloadTemplateService downLoadService = new DownloadTemplateService();
           // The shared deviceCacheManager is handed over so the batch download works against the
           // same template cache as GetPointTemplate.
           return downLoadService.DownloadTemplate(ledger, inspectionPointList, deviceID,deviceCacheManager);
        }



        public Result SynTemplateToLocal(NORVAVAN.PdmIR.Domain.Ledger.Entity.Ledger deviceLedger, NORVAVAN.PdmIR.Domain.Ledger.Entity.Ledger saveLedger, List<NORVAVAN.PdmIR.Domain.Ledger.Entity.InspectionPoint> inspectionPointList, DeviceID deviceID, ISynDeviceLedgerListener synDeviceLedgerListener)
        {
            // A new service is created for each call. Its result, and the listener that receives
            // its updates, are passed straight through.
            Service.SynDeviceTemplateMultithreadService synDeviceTemplateMultithreadService=new SynDeviceTemplateMultithreadService();
            return synDeviceTemplateMultithreadService.SynToLocal(deviceLedger, saveLedger, inspectionPointList, deviceID, synDeviceLedgerListener);
        }

        public Result<List<NORVAVAN.PdmIR.Domain.Ledger.Entity.InspectionPoint>> GetNeedSynInspectTemplatePoints(NORVAVAN.PdmIR.Domain.Ledger.Entity.Ledger ledger, DeviceID deviceID)
        {
            // Deciding which points need syncing is left entirely to the service, and its result
            // is returned as is.
            QueryNeedSynInspectPointService queryNeedSynInspectPointService = new QueryNeedSynInspectPointService();
          return  queryNeedSynInspectPointService.GetNeedSynInspectTemplatePoints(ledger, deviceID);
        }

        public Result Upload(NORVAVAN.PdmIR.Domain.Ledger.Entity.Ledger ledger, DeviceID deviceID)
        {
            // Upload is a straight hand-off to a new service; its result comes back unchanged.
            UploadLedgerService uploadLedgerService=new UploadLedgerService();
            return uploadLedgerService.Upload(ledger,deviceID);
        }

        public void SynTemplateToDevice(NORVAVAN.PdmIR.Domain.Ledger.Entity.Ledger localLedger, List<NORVAVAN.PdmIR.Domain.Ledger.Entity.InspectionPoint> inspectionPoints, DeviceID deviceID, ISynDeviceLedgerListener synDeviceLedgerListener)
        {
            // This method has no return value, so nothing about the outcome comes back from it.
            // The listener is passed on to the service.
            SynTemplateToDeviceMultithreadService synTemplateToDeviceMultithreadService = new SynTemplateToDeviceMultithreadService();
            synTemplateToDeviceMultithreadService.SynToDevice(localLedger,inspectionPoints,deviceID,synDeviceLedgerListener);
        }
    }
}
