/*
 * Moves files between a device and the local machine through the file transporter registered for
 * the device's ID. Downloads return a bool and count as done only when each destination file
 * exists and is non-empty. Uploads return a Result whose message tells a missing transporter
 * (device disconnected) apart from a failed transfer.
 */
using Dapper;
using PelriBex.XCloud.Infrastructure.Log;
using PelriBex.Navitir.Device.Model;
using PelriBex.Navitir.Device.Service;
using PelriBex.Navitir.Device.Transporter;
using PelriBex.Navitir.Types;
using NORVAVAN.PdmIR.Domain;
using NORVAVAN.PdmIR.Domain.Ledger.Entity;
using NORVAVAN.PdmIR.Domain.Ledger.Repository;
using NORVAVAN.PdmIR.Domain.Storage;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using PelriBex.LanguageUtils;
using PelriBex.Navitir.Device.Detector;

namespace PelriBex.Navitir.Device.Service
{
    using File = System.IO.File;
    class SynFileService
    {
        /// <summary>
        /// Succeeds only if the transporter reports success and every item's destination file
        /// exists with a length above zero. Zero-length files are deleted. With 3 items where one
        /// arrives empty and one is missing, fileCount is 1, so the call returns false; the empty
        /// file is removed and the good file stays.
        /// </summary>
        public bool SynToLocal(DeviceModel deviceModel, List<FileItem> fileItemList)
        {
            IFileTransporter fileTransporter = FileTransportManager.Get(deviceModel.ID);
            if (fileTransporter == null)
            {
                return false;
            }
            if (fileTransporter.Download(fileItemList))
            {
                int fileCount = 0;
                fileItemList.ForEach(a =>
                {
                    if (File.Exists(a.DstFilePath))
                    {
                        FileInfo info = new FileInfo(a.DstFilePath);
                        if (info.Length <= 0)
                        {
                            File.Delete(a.DstFilePath);
                        }
                        else
                        {
                            fileCount++;
                        }
                    }
                });
                if (fileCount == fileItemList.Count)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Single-file form of the same check. A zero-length download is deleted and reported as
        /// false, and a missing destination also gives false.
        /// </summary>
        public bool SynToLocal(DeviceModel deviceModel, FileItem fileItem)
        {
            IFileTransporter fileTransporter = FileTransportManager.Get(deviceModel.ID);
            if (fileTransporter == null)
            {
                return false;
            }
            if (fileTransporter.Download(fileItem))
            {
                if (File.Exists(fileItem.DstFilePath))
                {
                    FileInfo info = new FileInfo(fileItem.DstFilePath);
                    if (info.Length <= 0)
                    {
                        File.Delete(fileItem.DstFilePath);
                        return false;
                    }
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Relies only on the transporter's return value, with no check on the device side after
        /// the upload.
        /// </summary>
        public Result SynToDevice(DeviceModel deviceModel, List<FileItem> fileItemList)
        {
            IFileTransporter fileTransporter = FileTransportManager.Get(deviceModel.ID);
            if (fileTransporter == null)
            {
                return new Result(false) { Message = LanguageUtil.GetLanguageStr("ResDeviceDisconnected") };
            }
            if (fileTransporter.Upload(fileItemList))
            {
                return new Result(true);
            }
            else
            {
                return new Result(false) { Message = LanguageUtil.GetLanguageStr("ResSynFailed") };
            }
        }

        /// <summary>
        /// Same outcomes as the list upload, for one file.
        /// </summary>
        public Result SynToDevice(DeviceModel deviceModel, FileItem fileItem)
        {
            IFileTransporter fileTransporter = FileTransportManager.Get(deviceModel.ID);
            if (fileTransporter == null)
            {
                return new Result(false) { Message = LanguageUtil.GetLanguageStr("ResDeviceDisconnected") };
            }
            if (fileTransporter.Upload(fileItem))
            {
                return new Result(true);
            }
            else
            {
                return new Result(false) { Message = LanguageUtil.GetLanguageStr("ResSynFailed") };
            }
        }
    }
}
