/*
 * Lists drives that are ready and are either reported as removable or mounted under /media/ or
 * /run/media/, and returns each drive's name and root path.
 */
using System;
using System.Collections.Generic;
using System.IO;
using PelriBex.XCloud.Infrastructure.Drives.DTO;

namespace PelriBex.XCloud.Infrastructure.Drives
{
    /// <summary>
    /// 可移动磁盘探测器：系统中已就绪的可移动磁盘（Linux下为挂载在/media、/run/media下的介质）
    /// </summary>
    public class RemovableDriveDetector
    {
        private static readonly string[] MediaRoots = { "/media/", "/run/media/" };

        /// <summary>
        /// 检测可移动磁盘
        /// </summary>
        /// <returns>可移动磁盘列表</returns>
        public List<RemovableDriveDTO> Detect()
        {
            List<RemovableDriveDTO> list = new List<RemovableDriveDTO>();
            foreach (DriveInfo drive in DriveInfo.GetDrives())
            {
                try
                {
                    // DriveType and the mount path decide whether a drive qualifies; IsReady then
                    // drops media that cannot be read yet.
                    if ((drive.DriveType == DriveType.Removable || IsMountedMedia(drive.Name)) && drive.IsReady)
                    {
                        list.Add(new RemovableDriveDTO() { Name = drive.Name, RootDirectory = drive.RootDirectory.FullName });
                    }
                }
                catch (IOException)
                {
                }
            }
            // An IOException on one drive skips only that drive, so detection goes on with the
            // others.
            return list;
        }

        private static bool IsMountedMedia(string name)
        {
            // An ordinal prefix match: "/media/usb" matches, but "/media" without the trailing
            // slash does not.
            return Array.Exists(MediaRoots, root => name.StartsWith(root, StringComparison.Ordinal));
        }
    }
}
