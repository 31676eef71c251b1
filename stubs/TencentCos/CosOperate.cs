// Stand-in for TencentCos.CosOperate, the Tencent COS cloud-store client: "uploads" by copying into a local folder.
using System;
using System.Collections.Generic;
using System.IO;

namespace TencentCos
{
    public class CosOperate
    {
        //存储桶名
        public string Bucket;

        public CosOperate(string bucket)
        {
            Bucket = bucket;
        }

        //本地存储根目录：环境变量GUIDB_COS_DIR，缺省为系统临时目录下的GuiDB_Cos
        public static string RootDir
        {
            get
            {
                string dir = Environment.GetEnvironmentVariable("GUIDB_COS_DIR");
                return string.IsNullOrEmpty(dir) ? Path.Combine(Path.GetTempPath(), "GuiDB_Cos") : dir;
            }
        }

        //对象名：计算目录、工程目录、软件目录下的文件保留其相对路径，其余取文件名
        static string ObjectKey(string file, string calPath, string stylePath, string softPath)
        {
            string[] prefixes = { "cal", "pro", "soft" };
            string[] roots = { calPath, stylePath, softPath };
            string full = Path.GetFullPath(file);
            for (int i = 0; i < roots.Length; i++)
            {
                if (string.IsNullOrEmpty(roots[i])) continue;
                string root = Path.GetFullPath(roots[i]).TrimEnd('\\', '/') + Path.DirectorySeparatorChar;
                if (full.StartsWith(root, StringComparison.OrdinalIgnoreCase))
                {
                    return Path.Combine(prefixes[i], full.Substring(root.Length));
                }
            }
            return Path.GetFileName(full);
        }

        //上传文件：复制到 根目录\存储桶\用户\时间 下，并写入说明note.txt；返回是否全部上传
        public bool ObjectUpload(string userID, List<string> files, string note, string calPath, string stylePath, string softPath)
        {
            string dir = Path.Combine(RootDir, Bucket, userID, DateTime.Now.ToString("yyyyMMdd_HHmmss_fff"));
            Directory.CreateDirectory(dir);
            bool ok = true;
            foreach (string file in files)
            {
                if (!File.Exists(file))
                {
                    ok = false;
                    continue;
                }
                string target = Path.Combine(dir, ObjectKey(file, calPath, stylePath, softPath));
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                File.Copy(file, target, true);
            }
            File.WriteAllLines(Path.Combine(dir, "note.txt"), new[] { note, calPath, stylePath, softPath });
            return ok;
        }
    }
}
