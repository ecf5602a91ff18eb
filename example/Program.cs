using System;

namespace TalviNo
{
    /// <summary>
    /// NorsatiaFTP 的示例：example SAVEPATH URL FILENAME [SAVENAME]
    /// </summary>
    class Program
    {
        /// <summary>
        /// 按参数调用对应的 GetFile，并打印其结果
        /// </summary>
        static void Main(string[] args)
        {
            NorsatiaFTP ftp = new NorsatiaFTP();
            bool ok = args.Length > 3 ? ftp.GetFile(args[0], args[1], args[2], args[3]) : ftp.GetFile(args[0], args[1], args[2]);
            Console.WriteLine(ok);
        }
    }
}
