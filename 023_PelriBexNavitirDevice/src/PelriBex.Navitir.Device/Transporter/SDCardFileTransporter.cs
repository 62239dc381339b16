/*
 * Copies files between local folders and a mounted card with plain file operations, creating
 * destination folders as needed and overwriting existing files. A batch stops with false at the
 * first missing source and leaves earlier copies in place, while exceptions from the file system
 * reach the caller. Relase sets an abort flag that is checked before each file, and an aborted
 * batch returns true.
 */
using PelriBex.Navitir.Device.Model;
using PelriBex.XCloud.Infrastructure.Drives.DTO;
using System.Collections.Generic;
using System.IO;

namespace PelriBex.Navitir.Device.Transporter
{
    using File = System.IO.File;
    public class SDCardFileTransporter : IFileTransporter
    {
        public SDCardFileTransporter()
        {
        }

        /// <summary>
        /// Cleared at the start of each batch, so only a Relase during a running batch stops it.
        /// </summary>
        private bool abort;

        public bool Download(List<FileItem> fileItemList)
        {
            abort = false;
            if (fileItemList != null && fileItemList.Count > 0)
            {
                for (int i = 0; i < fileItemList.Count; i++)
                {
                    if (abort)
                        break;

                    var fileItem = fileItemList[i];

                    // A missing source on the card ends the batch with false; files already copied
                    // are kept.
                    if(File.Exists(fileItem.SrcFilePath))
                    {
                        if(!Directory.Exists(Path.GetDirectoryName(fileItem.DstFilePath)))
                        {
                            Directory.CreateDirectory(Path.GetDirectoryName(fileItem.DstFilePath));
                        }

                        // Overwrite is on, so a second download replaces the local copy instead of
                        // throwing.
                        File.Copy(fileItem.SrcFilePath, fileItem.DstFilePath, true);
                    }
                    else
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        public bool Upload(List<FileItem> fileItemList)
        {
            abort = false;
            if (fileItemList != null && fileItemList.Count > 0)
            {
                for (int i = 0; i < fileItemList.Count; i++)
                {
                    if (abort)
                        break;

                    var fileItem = fileItemList[i];
                    // The source is checked before the destination folder is created, so a failed
                    // item leaves no empty folder.
                    if (!File.Exists(fileItem.SrcFilePath))
                        return false;

                    if (!Directory.Exists(Path.GetDirectoryName(fileItem.DstFilePath)))
                    {
                        Directory.CreateDirectory(Path.GetDirectoryName(fileItem.DstFilePath));
                    }

                    File.Copy(fileItem.SrcFilePath, fileItem.DstFilePath, true);
                }
            }

            return true;
        }

        public void Relase()
        {
            abort = true;
        }

        public bool Upload(FileItem fileItem)
        {
            return Upload(new List<FileItem>(){fileItem });
        }

        /// <summary>
        /// A null item returns false before the abort flag is touched.
        /// </summary>
        public bool Download(FileItem fileItem)
        {
            if (fileItem == null)
                return false;
            abort = false;
            if (!abort)
            {
                if (File.Exists(fileItem.SrcFilePath))
                {
                    if (!Directory.Exists(Path.GetDirectoryName(fileItem.DstFilePath)))
                    {
                        Directory.CreateDirectory(Path.GetDirectoryName(fileItem.DstFilePath));
                    }

                    File.Copy(fileItem.SrcFilePath, fileItem.DstFilePath, true);
                }
                else
                {
                    return false;
                }
            }

            return true;
        }
    }
}
