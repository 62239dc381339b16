/*
 * Packs a ledger into a zip file with a trailer appended, and reverses that on import. ToFZipFile
 * writes the zip through LedgerZipFileConverter with a fresh GUID password, then appends the GUID
 * text and then a digest, so the file ends with 36 password bytes followed by 32 digest bytes.
 * ToLedger checks the trailing digest with CheckValid and reads the password back with
 * GetFilePassword. It then unzips into a timestamp-named folder under the import storage and
 * deserializes ledger.dat from JSON for LedgerConverter. Failures are returned as unsuccessful
 * Results with localized messages.
 */
using System;
using System.IO;
using System.Text;
using PelriBex.LanguageUtils;
using PelriBex.Utils;
using PelriBex.XCloud.Infrastructure.Helper;
using PelriBex.XCloud.Infrastructure.Log;
using PelriBex.XCloud.Infrastructure.Utils;
using NORVAVAN.PdmIR.Domain;
using NORVAVAN.PdmIR.Domain.Ledger.Entity;
using NORVAVAN.PdmIR.Domain.Ledger.ValObject;
using NORVAVAN.PdmIR.Domain.Storage;
using PelriBex.XCloud.Repository.File.Model;


namespace PelriBex.XCloud.Repository.Converter
{
	/// <summary>
	/// 台账文件转换进
	/// </summary>
	public class LedgerFZipFileConverter
	{
		public static Result<Ledger> ToLedger(string zipFilePath)
		{
			// A missing file reports the format-error text with the path put in place of {0}.
			if (!System.IO.File.Exists(zipFilePath))
			{
				return new Result<Ledger>(success: false)
				{
					Message = LanguageUtil.GetLanguageStr("ResFileFormatError").Replace("{0}", zipFilePath),
				};
			}
			if (CheckValid(zipFilePath))
			{
				IEphemeralStorageProvider provider = IoCHelper.GetInstance<IEphemeralStorageProvider>();
				//解压到临时文件夹
				string fileUnZipName = DateTime.Now.ToString("yyyyMMddHHmmss");
				var importEphemeralStorage_sz = Path.Combine(provider.GetImportEphemeralStorage(), fileUnZipName); //isz:解压文本目录路径
				// Any leftover folder of that name is cleared so its stale files don't mix with
				// this archive's contents.
				if (System.IO.Directory.Exists(importEphemeralStorage_sz))
				{
					System.IO.Directory.Delete(importEphemeralStorage_sz, recursive: true);
				}
				System.IO.Directory.CreateDirectory(importEphemeralStorage_sz);

				if (ZipHelper.UnZip(zipFilePath, importEphemeralStorage_sz, true, "", GetFilePassword(zipFilePath)))
				{
					// ledger.dat must sit at the root of the extracted folder.
					string datFilePath = Path.Combine(importEphemeralStorage_sz, "ledger.dat");
					LedgerDatFileModel ledgerDatFileModel = new LedgerDatFileModel();
					using (FileStream fs = System.IO.File.OpenRead(datFilePath))
					using (StreamReader sr= new StreamReader(fs))
					{
						ledgerDatFileModel = Newtonsoft.Json.JsonConvert.DeserializeObject<LedgerDatFileModel>(sr.ReadToEnd());
					}
					Ledger ledger = LedgerConverter.ToLedger(ledgerDatFileModel, importEphemeralStorage_sz, DataSourceType.FZIP);

					return new Result<Ledger>(success: true)
					{
						Data = ledger,
					};
				}
				return new Result<Ledger>(success: false)
				{
					Message = LanguageUtil.GetLanguageStr("ResUnCompressionError"),
				};
			}
			return new Result<Ledger>(success: false)
			{
				Message = LanguageUtil.GetLanguageStr("ResFileFormatError"),
			};
		}

		public static Result ToFZipFile(Ledger ledger, ZipFilePath zipFilePath)
		{
			// A Guid's default string is 36 characters long, which is the length GetFilePassword
			// reads back.
			string temporaryPwd = Guid.NewGuid().ToString();//临时的密码，压缩文件后面添加的密码，用于去上次的文件密码
			var result = LedgerZipFileConverter.ToZipFile(ledger, zipFilePath, temporaryPwd);
			if (result.IsSuccess)
			{
				if (!AppendString(temporaryPwd, zipFilePath.FilePath))
				{
					return new Result(success: false)
					{
						Message = LanguageUtil.GetLanguageStr("ResZipAddPswError"),
					};
				}
				// The digest is appended last because CheckValid expects it in the final 32 bytes.
				if (!AppendString(Md5Util.GetMD5ByHashAlgorithm(zipFilePath.FilePath), zipFilePath.FilePath))
				{
					return new Result(success: false)
					{
						Message = LanguageUtil.GetLanguageStr("ResZipMD5Error"),
					};
				}
			}
			return result;
		}

		/// <summary>
		/// Encodes the text with Encoding.Default and appends it byte by byte. Any exception is
		/// logged and gives false, and the stream is closed in both cases.
		/// </summary>
		private static bool AppendString(string value, string zipFilePath)
		{
			bool result = false;
			System.IO.FileStream file = null;
			try
			{
				byte[] sDataArray = Encoding.Default.GetBytes(value);
				file = new System.IO.FileStream(zipFilePath, System.IO.FileMode.Append);

				foreach (byte b in sDataArray)
				{
					file.WriteByte(b);
				}
				result = true;
			}
			catch (Exception ex)
			{
				Logger.Error(ex.ToString());
			}
			finally
			{
				if (file != null)
				{
					file.Close();
				}
			}
			return result;
		}

		private static bool CheckValid(string zipFilePath)
		{
			string md5 = null;
			try
			{
				using (System.IO.FileStream fs = new System.IO.FileStream(zipFilePath, System.IO.FileMode.Open))
				{
					// A file shorter than 32 bytes gives a negative position, which throws, and
					// the catch then makes the check return false.
					fs.Position = fs.Length - 32;
					byte[] newMd5 = new byte[32];
					fs.Read(newMd5, 0, newMd5.Length);
					md5 = Encoding.Default.GetString(newMd5);
				}
				if (!string.IsNullOrEmpty(md5))
				{
					// The stored text must match Md5Util's result exactly, case included.
					return string.Equals(Md5Util.GetMD5ByHashAlgorithm(zipFilePath, 32, SeekOrigin.End), md5);
				}
			}
			catch (System.Exception)
			{
			}
			return false;
		}

		private static string GetFilePassword(string zipFilePath)
		{
			string value = null;
			try
			{
				using (System.IO.FileStream fs = new System.IO.FileStream(zipFilePath, System.IO.FileMode.Open))
				{
					// This skips the 32-byte digest and reads the 36 bytes before it. For example,
					// a 1000-byte file is read from byte 932 to byte 967.
					fs.Position = fs.Length - 32 - 36;
					byte[] newMd5 = new byte[36];
					fs.Read(newMd5, 0, newMd5.Length);
					value = Encoding.Default.GetString(newMd5);
				}
			}
			catch
			{
			}
			// Stays null when the file can't be opened or positioned.
			return value;
		}
	}
}
