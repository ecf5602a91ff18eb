using System.IO;
using System.Net;

namespace TalviNo
{
    /// <summary>
    /// FTP 操作的工具
    /// </summary>
    public class NorsatiaFTP
    {
        /// <summary>
        /// 将FTP某个目录下的文件，下载到本地某个目录
        /// </summary>
        /// <param name="SavePath">保存本地的路径(不能为空)</param>
        /// <param name="Url">下载路径(相对路径，绝对路径：ftp://192.168.1.1)</param>
        /// <param name="FileName">下载文件名称</param>
        /// <returns>true或false</returns>
        public bool GetFile(string SavePath, string Url, string FileName)
        {
            // Any failure, whether network, server or local file, is reported only as false, and
            // the exception is dropped.
            try
            {
                FtpWebRequest reqFTP = (FtpWebRequest)WebRequest.Create(Url + "/" + FileName);
                reqFTP.Method = WebRequestMethods.Ftp.DownloadFile;
                FtpWebResponse response = (FtpWebResponse)reqFTP.GetResponse();
                Stream ftpStream = response.GetResponseStream();//从ftp获得数据流
                //定义缓冲区
                byte[] buffer = new byte[2048];
                int i = 0;
                // FileMode.Create replaces an existing file of the same name. Path.Combine joins
                // SavePath and FileName with the system's separator, so "C:\dl" gives "C:\dl\a.txt".
                // The response and its stream are closed too, also when the file or the copy throws.
                using (response)
                using (ftpStream)
                using (FileStream fs = new FileStream(Path.Combine(SavePath, FileName), FileMode.Create))
                {
                    // Read returns 0 only at the end of the stream, which ends the copy.
                    while ((i = ftpStream.Read(buffer, 0, buffer.Length)) > 0)//如果没有读取完，则写入另一个流，直到完成
                    {
                        // Write only i bytes, because a read may fill less than the 2048-byte
                        // buffer.
                        fs.Write(buffer, 0, i);
                    }
                    ftpStream.Close();
                }
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// 将FTP某个目录下的文件，下载到本地某个目录
        /// </summary>
        /// <param name="SavePath">保存本地的路径(不能为空)</param>
        /// <param name="Url">下载路径(相对路径，绝对路径：ftp://192.168.1.1)</param>
        /// <param name="FileName">下载文件的名称</param>
        /// <param name="SaveName">本地保存时另存名称(可不填)</param>
        /// <returns></returns>
        public bool GetFile(string SavePath, string Url, string FileName, string SaveName = null)
        {
            try
            {
                FtpWebRequest reqFTP = (FtpWebRequest)WebRequest.Create(Url + "/" + FileName);
                reqFTP.Method = WebRequestMethods.Ftp.DownloadFile;
                FtpWebResponse response = (FtpWebResponse)reqFTP.GetResponse();
                Stream ftpStream = response.GetResponseStream();//从ftp获得数据流
                //定义缓冲区
                byte[] buffer = new byte[2048];
                int i = 0;
                // A null or empty SaveName falls back to the remote FileName.
                using (response)
                using (ftpStream)
                using (FileStream fs = new FileStream(Path.Combine(SavePath, string.IsNullOrEmpty(SaveName) ? FileName : SaveName), FileMode.Create))
                {
                    while ((i = ftpStream.Read(buffer, 0, buffer.Length)) > 0)//如果没有读取完，则写入另一个流，直到完成
                    {
                        fs.Write(buffer, 0, i);
                    }
                    ftpStream.Close();
                }
                return true;
            }
            catch
            {
                return false;
            }
        }


    }
}
