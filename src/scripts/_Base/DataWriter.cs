/*
 * Creates the target folder, then creates or overwrites the file and lets the save delegate write
 * into it. The writer is closed even if save throws.
 */
using System.IO;

namespace dradevan.Data
{
    /// <summary>
    /// 编辑器把关卡、物件组存成二进制数据(.btb)，由DataReader读回
    /// </summary>
    public class DataWriter
    {
        public delegate void SaveStream(BinaryWriter w);

        public static void Save(string path, SaveStream save)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            using (BinaryWriter w = new BinaryWriter(File.Create(path)))
            {
                save(w);
            }
        }
    }
}
